/*
 * Shows the folders stored through DBOperation in a list bound to lvFileLists, sorted by title,
 * with a recursive file count for each. G_MyReadData is the single collection that the list, the
 * checkbox handlers and the rating menu all work on. Each change is written back to the database
 * and, when a Window1 hosts the page, passed on to its pageMain. The checkbox handlers rewrite the
 * whole stored list, and G_F_Escape silences them while checks are set in bulk. The menus store
 * the language and the player choice in the application settings.
 */
using AdultSlicer.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AdultSlicer.Views
{
    /// <summary>
    /// PageContent.xaml の相互作用ロジック
    /// </summary>
    public partial class PageContent : Page
    {
        /// <summary>
        /// Bound once as the ListView's ItemsSource. It is cleared and refilled in place rather
        /// than replaced, so the binding stays valid.
        /// </summary>
        ObservableCollection<MyReadData> G_MyReadData = new ObservableCollection<MyReadData>();

        public PageContent()
        {
            InitializeComponent();
            lvFileLists.ItemsSource = G_MyReadData;

            // G_MyReadData is still empty here, so only the AllDataCheckTrue database call has an
            // effect, and it runs before DisplayPageContent reads the rows.
            全てチェック表示にする();

            DisplayPageContent();

            新Videmaruかどうかの表示();
        }
        /// <summary>
        /// Mirrors UseApplication onto the four player menu items. A value of 0 checks one of the
        /// two VideMaru items, chosen by UseNewVideomaru; 1 checks MenuTPlayerMVVM; 2 checks
        /// MenuNewOpenHeartPlayer. Any other value leaves every check state as it was.
        /// </summary>
        public void 新Videmaruかどうかの表示()
        {
            if (Properties.Settings.Default.UseApplication == 0)
            {
                MenuTPlayerMVVM.IsChecked = false;
                MenuNewOpenHeartPlayer.IsChecked = false;
                if (Properties.Settings.Default.UseNewVideomaru)
                {
                    MenuNewVideMaru.IsChecked = true;
                    MenuOldVideMaru.IsChecked = false;
                }
                else
                {
                    MenuNewVideMaru.IsChecked = false;
                    MenuOldVideMaru.IsChecked = true;
                }
            }
            else if (Properties.Settings.Default.UseApplication == 1)
            {
                MenuNewVideMaru.IsChecked = false;
                MenuOldVideMaru.IsChecked = false;
                MenuTPlayerMVVM.IsChecked = true;
                MenuNewOpenHeartPlayer.IsChecked = false;
            }
            else if (Properties.Settings.Default.UseApplication == 2)
            {
                MenuNewVideMaru.IsChecked = false;
                MenuOldVideMaru.IsChecked = false;
                MenuTPlayerMVVM.IsChecked = false;
                MenuNewOpenHeartPlayer.IsChecked = true;
            }
        }

        /// <summary>
        /// Only "en-US" checks the English item; "ja-JP" and every other value, including an unset
        /// one, check Japanese.
        /// </summary>
        public void 言語のチェック表示()
        {
            string language = Properties.Settings.Default.Language;

            if (language == "en-US")
            {
                Menu英語.IsChecked = true;
                Menu日本語.IsChecked = false;
            }
            else if (language == "ja-JP")
            {
                Menu英語.IsChecked = false;
                Menu日本語.IsChecked = true;
            }
            else
            {
                Menu英語.IsChecked = false;
                Menu日本語.IsChecked = true;
            }
        }

        public void DisplayPageContent()
        {
            List<MyReadData> myreadlist = new DBOperation().GetFilesData();

            // The null-conditional key lets null entries through the sort, and with the default
            // string comparer a null title sorts before any text. Null entries stay in the list
            // and are added to the collection below.
            myreadlist = myreadlist.OrderBy(data => data?.Title).ToList();

            foreach (MyReadData data in myreadlist)
            {
                if (data != null)
                {
                    // Counts every file under the folder and its subfolders except those whose
                    // names end in .ini, .db, .ico or .icon. The match is case-sensitive, so a
                    // file ending in .INI is counted. For a folder holding a.mp4, b.jpg,
                    // desktop.ini and sub/thumbs.db, the count is 2. If a stored path no longer
                    // exists, Directory.GetFiles throws and the collection stays as it was.
                    long len = Directory.GetFiles(data.FilePath, "*.*", SearchOption.AllDirectories)
                                        .Where(s => s.EndsWith(".ini") == false &&
                                                    s.EndsWith(".db") == false &&
                                                    s.EndsWith(".ico") == false &&
                                                    s.EndsWith(".icon") == false ).ToArray().Length;

                    data.DL_Length = len;
                }
            }

            //既存のデータを消す
            G_MyReadData.Clear();

            //ファイルデータを格納する
            foreach (MyReadData data in myreadlist)
            {
                G_MyReadData.Add(data);
            }
        }

        /// <summary>
        /// 全てチェックを表示にする
        /// </summary>
        public void 全てチェック表示にする()
        {
            // Raised so that the CheckBox_Checked calls caused by re-binding return at once
            // instead of each rewriting the whole table. It is lowered only at the end, after the
            // database call.
            G_F_Escape = true;

            List<MyReadData> tmp = new List<MyReadData>();

            foreach (MyReadData data in G_MyReadData)
            {
                if (data != null)
                {
                    data.Effective = true;
                    data.tEffective = "True";

                    tmp.Add(data);
                }
            }

            //既存のデータを消す
            G_MyReadData.Clear();

            //ファイルデータを格納する
            foreach (MyReadData data in tmp)
            {
                G_MyReadData.Add(data);
            }

            // Setting ItemsSource to null and back makes the ListView rebuild its rows from the
            // current Effective values.
            lvFileLists.ItemsSource = null;
            lvFileLists.ItemsSource = G_MyReadData;

            new DBOperation().AllDataCheckTrue();

            G_F_Escape = false;
        }

        #region メニュー作成

        /// <summary>
        /// Tag carries the label, the rating number and the path, which ハートの設定 reads back when the
        /// item is clicked.
        /// </summary>
        private MenuItem メニュー(string header, int number, string filePath)
        {
            MenuItem mi = new MenuItem();
            mi.Header = header;
            mi.Width = 240;
            mi.Height = 24;
            mi.FontSize = 18;
            mi.Icon = null;
            mi.Tag = new MyContextMenu { Title = header, Number = number, FilePath = filePath };
            return mi;
        }

        /// <summary>
        /// Builds six items, from five hearts down to an empty header that sets the rating to 0.
        /// Each item holds the filePath passed in at build time, which is why the menu is rebuilt
        /// on each selection change.
        /// </summary>
        private ContextMenu リストの時のコンテキストメニュー(string filePath)
        {
            ContextMenu cm = new ContextMenu();

            MenuItem mi5 = メニュー("❤❤❤❤❤", 5, filePath);
            mi5.Click += ハートの設定;

            MenuItem mi4 = メニュー("❤❤❤❤", 4, filePath);
            mi4.Click += ハートの設定;

            MenuItem mi3 = メニュー("❤❤❤", 3, filePath);
            mi3.Click += ハートの設定;

            MenuItem mi2 = メニュー("❤❤", 2, filePath);
            mi2.Click += ハートの設定;

            MenuItem mi1 = メニュー("❤", 1, filePath);
            mi1.Click += ハートの設定;

            MenuItem mi0 = メニュー("", 0, filePath);
            mi0.Click += ハートの設定;


            cm.Items.Add(mi5);
            cm.Items.Add(mi4);
            cm.Items.Add(mi3);
            cm.Items.Add(mi2);
            cm.Items.Add(mi1);
            cm.Items.Add(mi0);

            return cm;
        }

        #endregion

        #region　コンテキストメニューイベント

        /// <summary>
        /// If the sender is not a MenuItem, a freshly constructed MyContextMenu is stored. After
        /// the database update the list is reloaded so the new rating shows.
        /// </summary>
        private void ハートの設定(object sender, RoutedEventArgs e)
        {
            MenuItem? tMenuItem = sender as MenuItem;

            var 値 = new MyContextMenu();
            if (tMenuItem != null)
            {
                値 = (MyContextMenu)(tMenuItem.Tag);
            }

            //DBへ格納
            new DBOperation().値を変化(値);

            //再描画
            DisplayPageContent();
        }

        #endregion

        /// <summary>
        /// 削除ボタンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //削除ボタンを押せなくする
            Button? button = sender as Button;
            // The clicked row's MyReadData arrives as the button's DataContext. The button stays
            // disabled while the path is removed from the main page and the database.
            if (button == null || button.DataContext == null)
            {
                return;
            }
            button.IsEnabled = false;


            //ボタンが押されたらフォルダを削除する
            MyReadData? myReadData = button.DataContext as MyReadData;
            string? myReadDataPath = myReadData?.FilePath;
            if (myReadDataPath == null)
            {
                return;
            }

            if (myReadData == null)
            {
                return;
            }

            //タータブの書き換え
            if (Window.GetWindow(this) is Window1 window1)
            {
                // The true and false calls bracket the removal of the path from pageMain's
                // displayed images, and all of this happens before the database row is deleted.
                window1.pageMain.AlterPageAndDelete(true, myReadDataPath);

                //表示しているパスが一致しなければ表示項目からパスを削除する
                window1.pageMain.表示項目のAllImagesからの削除(myReadDataPath);

                window1.pageMain.AlterPageAndDelete(false, myReadDataPath);
            }


            //DBから削除
            new DBOperation().DB格納リストから削除(myReadDataPath);

            //画面の再描写
            DisplayPageContent();

            //削除ボタンを押せるようにする
            button.IsEnabled = true;
        }

        /// <summary>
        /// ドロップエフェクト
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvFileLists_DragEnter(object sender, DragEventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// ドロップエフェクト
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvFileLists_Drop(object sender, DragEventArgs e)
        {
            // Switches Window1 to its main page first, then hands the same drop event to
            // pageMain's own handler, so a drop on this list is treated like a drop on the main
            // page. This also resets the Hand cursor set on DragEnter.
            Cursor = Cursors.Arrow;

            if (Window.GetWindow(this) is Window1 window1)
            {
                window1.メインページに切り替える();

                window1.pageMain.LVImgDisplay_Drop(sender, e);
            }
        }

        private void lvFileLists_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With nothing selected the menu is still built, with an empty path.
            string tFilePath = (lvFileLists.SelectedItem as MyReadData)?.FilePath ?? string.Empty;
            lvFileLists.ContextMenu = リストの時のコンテキストメニュー(tFilePath);
        }

        /// <summary>
        /// チェックの状態
        /// </summary>
        /// <param name="sender"></param>
        private int GetSelectedIndex(object sender)
        {
            // Reads the row's path from the TextBlock at index 5 of the StackPanel holding the
            // checkbox, so the item template must keep that order. It then returns the position of
            // the first item with that path. With three items and a match on the second, it
            // returns 1; with no match it returns G_MyReadData.Count, which is past the end for
            // the indexer the callers use.
            string? path = null;
            var parent = ((CheckBox)sender).Parent as StackPanel;
            if (parent != null && parent.Children[5] != null)
            {
                var tmp = parent.Children[5] as TextBlock;
                if (tmp != null)
                {
                    path = tmp.Text;
                }
            }
            int ctr = 0;
            foreach (MyReadData data in G_MyReadData)
            {
                if (data.FilePath == path)
                {
                    break;
                }
                ctr++;
            }

            return ctr;
        }

        /// <summary>
        /// Set only by 全てチェック表示にする while it resets checks in bulk; both checkbox handlers return
        /// immediately while it is true.
        /// </summary>
        bool G_F_Escape = false;
        /// <summary>
        /// チェックボックスのチェックを外した時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (G_F_Escape)
            {
                return;
            }


            MyReadData tMyReadData = G_MyReadData[GetSelectedIndex(sender)];
            if (tMyReadData != null)
            {
                tMyReadData.Effective = false;
                tMyReadData.tEffective = "False";

                lvFileLists.ItemsSource = null;
                lvFileLists.ItemsSource = G_MyReadData;

                // ClearData followed by InsertFileData rewrites every stored row from the
                // collection, so the database matches G_MyReadData, including the changed flag.
                // pageMain is then told the new state for this path.
                new DBOperation().ClearData();
                new DBOperation().InsertFileData(G_MyReadData.ToList());


                if (Window.GetWindow(this) is Window1 window1)
                {
                    window1.pageMain.AlterPage(tMyReadData.Effective, tMyReadData.FilePath);
                }

            }
        }

        /// <summary>
        /// チェックボックスのチェックを入れた時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (G_F_Escape)
            {
                return;
            }


            // Mirrors CheckBox_Unchecked with the flag set to true, followed by the same full
            // rewrite of the stored list.
            MyReadData tMyReadData = G_MyReadData[GetSelectedIndex(sender)];
            if (tMyReadData != null)
            {
                tMyReadData.Effective = true;
                tMyReadData.tEffective = "True";

                lvFileLists.ItemsSource = null;
                lvFileLists.ItemsSource = G_MyReadData;

                new DBOperation().ClearData();
                new DBOperation().InsertFileData(G_MyReadData.ToList());

                if (Window.GetWindow(this) is Window1 window1)
                {
                    window1.pageMain.AlterPage(tMyReadData.Effective, tMyReadData.FilePath);
                }

            }
        }

        private void Menu英語_Click(object sender, RoutedEventArgs e)
        {
            Menu英語.IsChecked = true;
            Menu日本語.IsChecked = false;

            Properties.Settings.Default.Language = "en-US";
            Properties.Settings.Default.Save();

            // The culture is set on the current thread only after the setting is saved; 再描画 then
            // asks pageMain to redraw.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            再描画();
        }
        private void Menu日本語_Click(object sender, RoutedEventArgs e)
        {
            Menu英語.IsChecked = false;
            Menu日本語.IsChecked = true;

            Properties.Settings.Default.Language = "ja-JP";
            Properties.Settings.Default.Save();

            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP");
            再描画();
        }

        private void 再描画()
        {
            // Does nothing when Parent is not a Window1.
            var parentWindow = Parent as Window1;
            parentWindow?.pageMain.再描画();
        }

        private void MenuNewVideMaru_Click(object sender, RoutedEventArgs e)
        {
            // UseApplication 0 together with UseNewVideomaru picks between the two VideMaru items.
            // The other player options store 1 or 2 and leave UseNewVideomaru unchanged, so it is
            // kept for a later switch back.
            Properties.Settings.Default.UseApplication = 0;
            MenuTPlayerMVVM.IsChecked = false;
            MenuNewVideMaru.IsChecked = true;
            MenuOldVideMaru.IsChecked = false;
            MenuNewOpenHeartPlayer.IsChecked = false;
            Properties.Settings.Default.UseNewVideomaru = true;
            Properties.Settings.Default.Save();
        }

        private void MenuOldVideMaru_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.UseApplication = 0;
            MenuTPlayerMVVM.IsChecked = false;
            MenuNewVideMaru.IsChecked = false;
            MenuOldVideMaru.IsChecked = true;
            MenuNewOpenHeartPlayer.IsChecked = false;
            Properties.Settings.Default.UseNewVideomaru = false;
            Properties.Settings.Default.Save();
        }
        private void MenuT_Player_MVVM_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.UseApplication = 1;
            MenuTPlayerMVVM.IsChecked = true;
            MenuNewVideMaru.IsChecked = false;
            MenuOldVideMaru.IsChecked = false;
            MenuNewOpenHeartPlayer.IsChecked = false;
            Properties.Settings.Default.Save();
        }

        private void MenuNewOpenHeartPlayer_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.UseApplication = 2;
            MenuTPlayerMVVM.IsChecked = false;
            MenuNewVideMaru.IsChecked = false;
            MenuOldVideMaru.IsChecked = false;
            MenuNewOpenHeartPlayer.IsChecked = true;
            Properties.Settings.Default.Save();
        }

    }
}
