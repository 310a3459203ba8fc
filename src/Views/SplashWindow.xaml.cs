/*
 * Builds the splash window and, during construction, sets the thread's UI culture from the saved
 * Language setting before filling the two message text blocks from the localized String resources.
 * "en-US" selects English; "ja-JP", or any other value including the setting's default, selects
 * Japanese.
 */
using System.Windows;
using AdultSlicer.Properties;

namespace AdultSlicer.Views {

	/// <summary>
	/// SplashWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class SplashWindow : Window {

		public SplashWindow() {
			InitializeComponent();

			言語のチェックと表示();
		}

		public void 言語のチェックと表示() {
			/*-----------------------------------------------------------------------------------------
             * 言語のチェック
             ------------------------------------------------------------------------------------------*/

			string language = Settings.Default.Language;

			// The culture must be set before String.Loading is read, so that the resource lookup
			// returns the text for that language.
			if (language == "en-US") {
				// 辞書を明示的に指定する
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");

				MsgLoading.Text = " " + String.Loading;
				MsgWait.Text = " " + String.WaitAMoment;
			}
			else if (language == "ja-JP") {
				// 辞書を明示的に指定する
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP");

				MsgLoading.Text = " " + String.Loading;
				MsgWait.Text = " " + String.WaitAMoment;
			}
			else {
				// 辞書を明示的に指定する
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP");

				MsgLoading.Text = " " + String.Loading;
				MsgWait.Text = " " + String.WaitAMoment;
			}
		}
	}
}
