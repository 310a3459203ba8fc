/*
 * Prepares storage and then the windows: the constructor makes sure the database folder under the
 * user's application data and the two tables exist, and OnStartup shows a splash window while
 * Window1 is built and shown.
 */
using AdultSlicer.Models;
using AdultSlicer.Views;
using System.Windows;

namespace AdultSlicer
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        public SplashWindow G_SplashWindow { get; set; }

        public App()
        {
            // Runs in the constructor, before OnStartup opens any window.
            初期設定();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            SplashWindow splash = new SplashWindow();
            splash.Show();

            Window1 window1 = new Window1();
            window1.Show();

            splash.Close();
        }

        #region 初期設定

        private static void 初期設定()
        {
            //DBの置かれるフォルダを作成する
            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            // CreateDirectory makes every missing level and does nothing if the folder already
            // exists, so it is safe to repeat on each start.
            System.IO.Directory.CreateDirectory(folder + @"\UsakoDX\AdultSlicer\Database\");

            //テーブルが存在しない
            new CreateDBFlash().CreateTblFilesList();
            new CreateDBFlash().CreateTblMovieListFlash();
        }

        #endregion
    }
}
