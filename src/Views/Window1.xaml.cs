/*
 * Runs the main navigation window, which holds the two pages as fields created once and reused.
 * The constructor marks every TblFilesList row as effective, applies the Language setting to the
 * thread's UI culture and to the page's language menu check marks, redraws the main page, and then
 * shows it. The public methods let other code switch pages or forward calls to the content page.
 */
using System.Windows;
using AdultSlicer.Models;

namespace AdultSlicer.Views {
	/// <summary>
	/// Window1.xaml の相互作用ロジック
	/// </summary>
	public partial class Window1 : System.Windows.Navigation.NavigationWindow {

		public PageMain pageMain = new PageMain { Title = "Main Page" };
		public PageContent pageContent = new PageContent { Title = "List Page" };

		public Window1() {
			InitializeComponent();
			Title = "AdultSlicer 1.3.0";

			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			WindowState = WindowState.Maximized;

			// Runs at every window creation, so any rows left unchecked in TblFilesList start out
			// checked again.
			new DBOperation().AllDataCheckTrue();

			string language = Properties.Settings.Default.Language;

			// Same rule as the splash window: only "en-US" selects English, and every other value
			// falls back to Japanese.
			if (language == "en-US") {
				// 辞書を明示的に指定する
				pageContent.Menu英語.IsChecked = true;
				pageContent.Menu日本語.IsChecked = false;
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
				pageMain.再描画();
			}
			else if (language == "ja-JP") {
				// 辞書を明示的に指定する
				pageContent.Menu英語.IsChecked = false;
				pageContent.Menu日本語.IsChecked = true;

				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP");
				pageMain.再描画();
			}
			else {
				// 辞書を明示的に指定する

				pageContent.Menu英語.IsChecked = false;
				pageContent.Menu日本語.IsChecked = true;

				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP");
				pageMain.再描画();
			}

			this.Navigate(pageMain);
		}

		public void メインページに切り替える() {
			this.Navigate(pageMain);
		}

		public void 全てチェック表示にする() {
			pageContent.全てチェック表示にする();
		}

		/// <summary>
		/// Refreshes the language check marks before the page is shown, so they match the current
		/// setting.
		/// </summary>
		public void GotoSettingPage() {
			pageContent.言語のチェック表示();
			this.Navigate(pageContent);
		}
		private void Window_Loaded(object sender, RoutedEventArgs e) {
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
		}

		private void NavigationWindow_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e) {
		}

		public void ファイルリストの書き込み() {
			pageContent?.DisplayPageContent();
		}
	}
}
