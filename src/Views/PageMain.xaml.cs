/*
 * Lists video files as rows of eight thumbnails, keeps their favorites, play counts and titles in
 * step with the database, and starts an external player at the time of the clicked thumbnail.
 * G_AllImages holds every row loaded so far, and G_ImgDisplayItems holds the rows now shown in
 * LVImgDisplay. Search, folder filtering, deletion and the sort buttons rebuild the shown list,
 * and Recover copies G_AllImages back into it. Rows come from DisplayItemsByFolderPath, which
 * reads a stored row or builds thumbnails for each file and appends it to the shown list. It runs
 * first for every folder saved in the database and later for each dropped folder. Most changes
 * detach ItemsSource, edit the collection and reattach it so the list view redraws.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using AdultSlicer.Models;
using AdultSlicer.Properties;

namespace AdultSlicer.Views
{
	/// <summary>
	/// PageMain.xaml の相互作用ロジック
	/// </summary>
	public partial class PageMain : Page
	{
		/// <summary>
		/// The last player process started by a double-click. It begins as an empty Process whose
		/// StartInfo.FileName is empty, so the first double-click finds no match and kills nothing.
		/// </summary>
		Process G_Process = new Process();

		/// <summary>
		/// Every row loaded so far, whether it is shown or hidden by a search or folder filter;
		/// Recover and AlterPage take rows from here. It holds the same row objects that were added
		/// to G_ImgDisplayItems, so a property set on a row is seen through both lists.
		/// </summary>
		ObservableCollection<MyLineImagesExtended> G_AllImages = new ObservableCollection<MyLineImagesExtended>();
		/// <summary>
		/// The rows bound to LVImgDisplay. DisplayItemsByFolderPath appends here as it scans, and
		/// callers then copy the new rows into G_AllImages.
		/// </summary>
		ObservableCollection<MyLineImagesExtended> G_ImgDisplayItems = new ObservableCollection<MyLineImagesExtended>();

		/// <summary>
		/// Thumbnails per row. The value is passed to GetItemImages when thumbnails are made.
		/// LVImgDisplay_MouseDoubleClick also uses it to split a row into click columns and the
		/// running time into equal parts, so both uses must agree.
		/// </summary>
		int G_NumberOfImages = 8;
		/// <summary>
		/// Width passed to GetItemImages. Only files without a stored row are affected by a change
		/// here, because stored rows are read back without new thumbnails.
		/// </summary>
		int G_TileWidth = 172;

		public PageMain()
		{
			InitializeComponent();

			//LVImgDisplayのITEMSOURCEにすでにObservableCollectionが与えられていても、
			//一旦空っぽのObservableCollectionにして、要素を別途加えても反映されないので
			//RefreshListViewのメソッドで直接LVImgDisplayのItemsを変更している。
			LVImgDisplay.ItemsSource = G_ImgDisplayItems;

			// Fills G_ImgDisplayItems from every folder saved in the database. It must run before
			// the loop below, which copies those rows into G_AllImages so that Recover can restore
			// them later.
			this.DisplayPageMain();

			foreach (var zdata in G_ImgDisplayItems)
			{
                ////■■■　最初のG_ImgDisplayItemsをG_AllImagesに登録しておく
                G_AllImages.Add(zdata);
            }
        }

        /// <summary>
        /// Rebuilds the shown list from the folder records returned by GetFilesData. Records are
        /// taken in title order, and those with no FilePath are dropped. Each folder is then
        /// scanned by DisplayItemsByFolderPath, which appends its new rows to G_ImgDisplayItems as
        /// a side effect. A file already listed, for example under a parent folder scanned earlier,
        /// is skipped, so each path appears once.
        /// </summary>
        public void DisplayPageMain()
        {
            List<MyLineImagesExtended> allImageLists = new List<MyLineImagesExtended>();// ImagesとTimevalueの組み合わせのリスト

            var dataList = new DBOperation().GetFilesData().OrderBy(data => data?.Title).ToList().Where(data => data?.FilePath != null).ToList();

            // Cleared first, because every row found below is appended to this collection.
            this.G_ImgDisplayItems.Clear();

            // Detached during the scan and reattached at the end, so the list view shows the rows
            // together once loading is done.
            this.LVImgDisplay.ItemsSource = null;

            foreach (var data in dataList)
            {
                var folderPath = data?.FilePath;

                if (folderPath != null)
                {
                    // Null comes back when the folder gave no new rows, hence the check.
                    var answer = DisplayItemsByFolderPath(folderPath);

                    if (answer != null)
                    {
                        allImageLists.AddRange(answer);
                    }
                }
            }

            allImageLists = allImageLists.Where(item => item != null).ToList();
            allImageLists = allImageLists.OrderBy(item => item.Title).ToList();

            // Setting null and then the collection again makes the list view rebuild its items
            // from G_ImgDisplayItems.
            this.LVImgDisplay.ItemsSource = null;
            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Copies the heart values returned by the database update onto the row with the same file
        /// path. The shown list and G_AllImages are searched separately, taking the first match in
        /// each, so the change holds after a later search or Recover. The rebind at the end redraws
        /// the hearts.
        /// </summary>
        public void RefreshHeart(MyContextMenu tag)
        {
            MyLineImagesExtended? temp = null;

            foreach (var zData in G_ImgDisplayItems)
            {
                if (zData != null)
                {
                    if (!string.IsNullOrWhiteSpace(zData.FilePath))
                    {
                        if (zData.FilePath == tag.FilePath)
                        {
                            temp = zData;
                            break;
                        }
                    }
                }
            }

            if (temp != null)
            {
                temp.Favorite = tag.Favorite;
                temp.DS_Favorite = tag.DS_Favorite;
            }

            foreach (var zData in G_AllImages)
            {
                if (zData != null)
                {
                    if (!string.IsNullOrWhiteSpace(zData.FilePath))
                    {
                        if (zData.FilePath == tag.FilePath)
                        {
                            temp = zData;
                            break;
                        }
                    }
                }
            }

            if (temp != null)
            {
                temp.Favorite = tag.Favorite;
                temp.DS_Favorite = tag.DS_Favorite;
            }

            this.LVImgDisplay.ItemsSource = null;
            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Exposes the shown collection itself, not a copy. Setting it replaces the field only;
        /// LVImgDisplay keeps the old collection until one of the methods here reassigns
        /// ItemsSource.
        /// </summary>
        public ObservableCollection<MyLineImagesExtended> ImgDisplayItems
        {
            get
            {
                return this.G_ImgDisplayItems;
            }

            set
            {
                this.G_ImgDisplayItems = value;
            }
        }

        /// <summary>
        /// Drops from G_AllImages the rows now shown whose path starts with filePath, so a removed
        /// folder cannot come back through Recover or AlterPage. The match is a plain prefix: D:\V
        /// also matches D:\Videos\a.mp4. Rows hidden at the time of the call stay in G_AllImages.
        /// </summary>
        public void 表示項目のAllImagesからの削除(string filePath)
        {
            var temp = G_ImgDisplayItems.Where(item => item != null && item.FilePath != null && item.FilePath.StartsWith(filePath)).ToList();

            foreach (var item in temp)
            {
                this.G_AllImages.Remove(item);
            }
        }

        public void AlterPageAndDelete(bool isChecked, string filePath)
        {
            this.AlterPage(isChecked, filePath);
        }

        /// <summary>
        /// Shows or hides a folder's rows. Unchecked removes from the shown list every row whose
        /// path starts with filePath, then rebinds. Checked appends the matching rows from
        /// G_AllImages at the end, in G_AllImages order, and Add updates the bound view through the
        /// collection's change events.
        /// </summary>
        public void AlterPage(bool isChecked, string filePath)
        {
            if (!isChecked)
            {
                // ToList takes a snapshot first, because removing from G_ImgDisplayItems while a
                // query over it is being enumerated would throw.
                var temp = this.G_ImgDisplayItems.Where(item => item != null && item.FilePath != null && item.FilePath.StartsWith(filePath)).ToList();

                foreach (var item in temp)
                {
                    this.G_ImgDisplayItems.Remove(item);
                }

                this.LVImgDisplay.ItemsSource = null;
                this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
            }
            else
            {
                var temp = this.G_AllImages.Where(item => item != null && item.FilePath != null && item.FilePath.StartsWith(filePath)).ToList();

                foreach (var item in temp)
                {
                    this.G_ImgDisplayItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Reports whether a row with exactly this path is already loaded; DisplayItemsByFolderPath
        /// uses it to skip files. The comparison is ordinal and case-sensitive, so a path spelled
        /// with other letter case counts as new.
        /// </summary>
        private bool リストに存在(string filePath)
        {
            var answer = false;

            // The shown list is searched too, as G_AllImages is still empty during the first scan.
            foreach (var item in G_AllImages.Concat(G_ImgDisplayItems))
            {
                if (item != null)
                {
                    if (item.FilePath == filePath)
                    {
                        answer = true;
                        break;
                    }
                }
            }

            return answer;
        }

        /// <summary>
        /// Scans folderPath and all its subfolders and returns the rows that were new, or null when
        /// there were none. Files ending in .ini, .db, .ico or .icon are left out by a
        /// case-sensitive suffix test, and every other file is passed on in path order. Each new
        /// row is also appended to G_ImgDisplayItems at once, with DoEvents after it. G_AllImages
        /// is left to the caller.
        /// </summary>
        private List<MyLineImagesExtended>? DisplayItemsByFolderPath(string folderPath)
        {
            var answer = new List<MyLineImagesExtended>();

            var fileList = Directory
                    .GetFiles(folderPath, "*.*", SearchOption.AllDirectories)
                    .Where(s => s.EndsWith(".ini") is false)
                    .Where(s => s.EndsWith(".db") is false)
                    .Where(s => s.EndsWith(".ico") is false)
                    .Where(s => s.EndsWith(".icon") is false)
                    .OrderBy(s => s).ToList();

            fileList.ForEach(filePath =>
            {
                MyLineImages? imgLine = null;// FilePathとファイル冒頭サムネイル作成の情報
                MyLineImagesExtended? toAdd = null;// ImagesとTimevalueの組み合わせ ＝1行

                // A file already in G_AllImages or the shown list is skipped. This stops a folder
                // dropped again, or a subfolder saved beside its parent, from adding files twice.
                if (!this.リストに存在(filePath))
                {
                    // A file with a stored row is read back as it is, with no new thumbnails or
                    // duration probe. Only files without a stored row go through thumbnail
                    // creation and are then stored.
                    if (DBOperationFlash.IsExistDB(filePath))
                    {
                        toAdd = DBOperationFlash.GetLineFromDB(filePath);// DBに保存した情報から
                    }
                    else
                    {
                        // A null result, or one with a null FilePath, leaves toAdd null, and the
                        // file is skipped.
                        imgLine = サブルーチン集.GetItemImages(filePath, G_TileWidth, G_NumberOfImages);// 新規のサムネイルを作成

                        if (imgLine != null)
                        {
                            if (imgLine.FilePath != null)
                            {
                                toAdd = new MyLineImagesExtended(imgLine);

                                // The duration feeds TS_収録時間, which is used for the length sort
                                // and for the start time on double-click, and also the title text.
                                var ts = サブルーチン集.GetDuration(filePath);
                                // Colons are escaped because a custom TimeSpan format treats them
                                // as literals only when escaped; 2400 seconds gives 00:40:00.
                                var durationString = ts.ToString("hh\\:mm\\:ss");
                                var title = toAdd.Title;
                                var counter = toAdd.DI_再生回数;

                                if (toAdd != null)
                                {
                                    toAdd.Img0_Path = imgLine.Img0_Path;
                                    toAdd.Img1_Path = imgLine.Img1_Path;
                                    toAdd.Img2_Path = imgLine.Img2_Path;
                                    toAdd.Img3_Path = imgLine.Img3_Path;
                                    toAdd.Img4_Path = imgLine.Img4_Path;
                                    toAdd.Img5_Path = imgLine.Img5_Path;
                                    toAdd.Img6_Path = imgLine.Img6_Path;
                                    toAdd.Img7_Path = imgLine.Img7_Path;

                                    toAdd.TS_収録時間 = ts;
                                    // For title Clip, a length of 2400 seconds and count n, this
                                    // gives "Clip [00:40:00][n]".
                                    toAdd.TitleExtended = title + " [" + durationString + "][" + counter.ToString() + "]";
                                }

                                // Stored so the next scan of this file takes the IsExistDB branch
                                // above.
                                DBOperationFlash.SetLineToDB(toAdd);
                            }
                        }
                    }

                    if (toAdd != null)
                    {
                        answer.Add(toAdd);

                        // Appended to the shown list at once, in path order rather than the title
                        // order that callers sort into later.
                        this.G_ImgDisplayItems.Add(toAdd);

                        // Lets the dispatcher redraw and handle input between files, so a long
                        // scan keeps the window responding. Other event handlers can run before
                        // the scan ends.
                        this.DoEvents();
                    }
                }
            });

            // Null rather than an empty list signals that nothing new was found; both callers
            // check for it.
            if (answer.Count > 0)
            {
                return answer;
            }

            return null;
        }

        /// <summary>
        /// Runs a nested dispatcher loop until the callback queued below at Background priority
        /// runs. Pending work of higher priority, such as rendering and input, runs first. The
        /// callback sets Continue to false, which ends the frame so PushFrame returns. Exceptions
        /// raised while the frame runs are caught and ignored.
        /// </summary>
        private void DoEvents()
        {
            var frame = new DispatcherFrame();

            DispatcherOperationCallback callback = new((object obj) =>
            {
                ((DispatcherFrame)obj).Continue = false;
                return null;
            });

            // メッセージ処理開始
            try
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, callback, frame);
                Dispatcher.PushFrame(frame);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Accepts a dropped folder, scans it, adds its new rows to G_AllImages in title order and
        /// stores the folder as a record so DisplayPageMain scans it on the next start. The new
        /// rows already sit at the end of the shown list, put there by the scan. When the folder
        /// gives no new rows, nothing is stored. The cursor stays on Wait for the whole scan and is
        /// reset on both exits.
        /// </summary>
        public void LVImgDisplay_Drop(object sender, DragEventArgs e)
        {
            base.Cursor = Cursors.Wait;

            //======================================================================
            // フォルダとファイルだったら、真
            //======================================================================

            var isFolder = false;

            // A drop with no file list gives an empty array, so isFolder stays false and the
            // warning below is shown.
            var dragData = e.Data.GetData(DataFormats.FileDrop) as string[] ?? Array.Empty<string>();
            // Only the first path dropped decides whether the drop counts, as it is the one
            // scanned below. A folder followed by a file is accepted, and a file followed by a
            // folder is rejected.
            foreach (var obj in dragData.Take(1))
            {
                if (Directory.Exists(obj))
                {
                    isFolder = true;

                    Console.WriteLine("フォルダ: " + obj);
                }
                else if (File.Exists(obj))
                {
                    isFolder = false;

                    Console.WriteLine("ファイル: " + obj);
                }
            }

            // Also reached when the first path exists neither as a folder nor as a file.
            if (isFolder is false)
            {
                MessageBox.Show("Please drop folder.", "AdultSlicer", MessageBoxButton.OK, MessageBoxImage.Warning);

                base.Cursor = Cursors.Arrow;
                return;
            }

            //======================================================================
            //リストにアイテムを登録
            //======================================================================
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // The same first path that passed the folder test above.
                string firstPath = (e.Data.GetData(DataFormats.FileDrop) as string[])?.FirstOrDefault() ?? string.Empty;// ドロップされたフォルダのフルパス
                List<MyLineImagesExtended> allImageLists = new List<MyLineImagesExtended>();// ImagesとTimevalueの組み合わせのリスト

                if (firstPath != null)
                {
                    var answer = this.DisplayItemsByFolderPath(firstPath);

                    if (answer != null)
                    {
                        allImageLists = answer.Where(item => item != null).ToList();
                        // Keeps the first row for each path.
                        allImageLists = allImageLists.DistinctBy(item => item.FilePath).ToList();
                        allImageLists = allImageLists.OrderBy(item => item.Title).ToList();

                        if (allImageLists.Count > 0)
                        {
                            foreach (var item in allImageLists)
                            {
                                // Only G_AllImages needs the rows here; the scan already put them
                                // in the shown list.
                                this.G_AllImages.Add(item);
                            }

                            //==============================================
                            // サムネ集のフォルダーパスの書き込み
                            //==============================================

                            var data = new MyReadData()
                            {
                                Length = allImageLists.Count,
                                FilePath = firstPath,
                                Title = GetTitle(firstPath),
                                Effective = true,
                                Favorite = 0,
                                Memo = string.Empty,
                            };

                            var dbOpe = new DBOperation();
                            dbOpe.InsertFileData(data);
                        }
                    }
                }
            }

            base.Cursor = Cursors.Arrow;

            // The host window is told to update its file list after the record is stored. This is
            // skipped when the page is not hosted in a Window1.
            var window = Window.GetWindow(this) as Window1;
            if (window != null)
            {
                window.ファイルリストの書き込み();
            }
        }

        /// <summary>
        /// Returns the text after the last backslash; for example, C:\Videos\Set gives Set. With no
        /// backslash, LastIndexOf gives -1 and the whole path is returned, and a trailing backslash
        /// gives an empty title.
        /// </summary>
        private string GetTitle(string firstPath)
        {
            var index = firstPath.LastIndexOf('\\');
            return firstPath.Substring(index + 1);
        }

        private void Btn設定_Click(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this) as Window1;
            if (window != null)
            {
                window.GotoSettingPage();
            }
        }

        /// <summary>
        /// Undoes a search or folder filter by refilling the shown list from G_AllImages in its
        /// stored order. The host window's 全てチェック表示にする is then called so that its state matches the
        /// full list.
        /// </summary>
        public void Recover()
        {
            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var zdata in G_AllImages)
            {
                G_ImgDisplayItems.Add(zdata);
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;

            var window = Window.GetWindow(this) as Window1;
            if (window != null)
            {
                window.全てチェック表示にする();
            }
        }

        //==================================================================================
        //　以下のイベントもビューに直接付けないとだめです。
        //　ドラッグ中
        //==================================================================================
        private void LVImgDisplay_DragEnter(object sender, DragEventArgs e)
        {
            // Shows a hand while dragging; LVImgDisplay_Drop sets Arrow when it finishes.
            base.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Builds one heart menu item. The tag carries the header, the heart count in Number and
        /// the file path, and ハートの設定 reads it back to update that file.
        /// </summary>
        private MenuItem メニュー(string header, int number, string filePath)
        {
            var result = new MenuItem();
            result.Header = header;
            result.Width = 240;
            result.Height = 24;
            result.FontSize = 18;
            result.Icon = null;
            result.Tag = new MyContextMenu() { Title = header, Number = number, FilePath = filePath };

            return result;
        }

        /// <summary>
        /// Built anew on each selection change, so every item carries the path of the row selected
        /// at that moment. Items run from five hearts down to an empty header for zero, followed by
        /// the recycle-bin item. That item's tag is the bare path string rather than a
        /// MyContextMenu.
        /// </summary>
        private ContextMenu リストの時のコンテキストメニュー(string filePath)
        {
            var result = new ContextMenu();

            var miHeart5 = メニュー("❤❤❤❤❤", 5, filePath);
            miHeart5.Click += new RoutedEventHandler(ハートの設定);

            var miHeart4 = メニュー("❤❤❤❤", 4, filePath);
            miHeart4.Click += new RoutedEventHandler(ハートの設定);

            var miHeart3 = メニュー("❤❤❤", 3, filePath);
            miHeart3.Click += new RoutedEventHandler(ハートの設定);

            var miHeart2 = メニュー("❤❤", 2, filePath);
            miHeart2.Click += new RoutedEventHandler(ハートの設定);

            var miHeart1 = メニュー("❤", 1, filePath);
            miHeart1.Click += new RoutedEventHandler(ハートの設定);

            var miHeart0 = メニュー("", 0, filePath);
            miHeart0.Click += new RoutedEventHandler(ハートの設定);

            var miDelete = new MenuItem();
            miDelete.Header = "GoTo RecycleBin";
            miDelete.Tag = filePath;
            miDelete.Click += new RoutedEventHandler(ごみ箱に捨てる);

            result.Items.Add(miHeart5);
            result.Items.Add(miHeart4);
            result.Items.Add(miHeart3);
            result.Items.Add(miHeart2);
            result.Items.Add(miHeart1);
            result.Items.Add(miHeart0);
            result.Items.Add(miDelete);

            return result;
        }

        /// <summary>
        /// Sends the clicked item's tag to 値を変化_MovieList. When a value comes back, RefreshHeart
        /// copies it onto the matching rows; a null result leaves the rows unchanged.
        /// </summary>
        private void ハートの設定(object sender, RoutedEventArgs e)
        {
            var miHeart = sender as MenuItem;

            // Used only when sender is not a MenuItem, in which case an empty MyContextMenu is
            // sent.
            var tag = new MyContextMenu();

            if (miHeart != null)
            {
                tag = (MyContextMenu)miHeart.Tag;
            }

            var dbOp = new DBOperationFlash();

            var temp = dbOp.値を変化_MovieList(tag);

            if (temp != null)
            {
                this.RefreshHeart(temp);
            }
        }

        /// <summary>
        /// The tag is the path set in リストの時のコンテキストメニュー. An empty path still reaches イメージを削除する,
        /// which asks for confirmation.
        /// </summary>
        private void ごみ箱に捨てる(object sender, RoutedEventArgs e)
        {
            var mi = sender as MenuItem;

            string? tag = mi is MenuItem ? mi.Tag.ToString() : null;

            if (tag != null)
            {
                this.イメージを削除する(tag);
            }
        }

        /// <summary>
        /// Replaces the list's context menu so it acts on the newly selected row; with nothing
        /// selected, the items carry an empty path.
        /// </summary>
        private void LVImgDisplay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = this.LVImgDisplay.SelectedItem as MyLineImagesExtended;
            string filePath = item?.FilePath ?? string.Empty;

            this.LVImgDisplay.ContextMenu = this.リストの時のコンテキストメニュー(filePath);
        }

        /// <summary>
        /// This rebuilds both lists without the chosen file. Items hidden by a search or a filter
        /// stay in G_AllImages. The file goes to the recycle bin only after the lists are updated.
        /// </summary>
        private void イメージを削除する(string apath)
        {
            var temp = new ObservableCollection<MyLineImagesExtended>();

            if (MessageBox.Show("Are you sure?", "AdultSlicer", MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            // The shown list is filtered into a copy before it is cleared, because the collection
            // being cleared cannot also be the source of the refill.
            foreach (var item in G_ImgDisplayItems)
            {
                if (item != null)
                {
                    if (item.FilePath != apath)
                    {
                        temp.Add(item);
                    }
                }
            }

            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var item in temp)
            {
                if (item != null)
                {
                    this.G_ImgDisplayItems.Add(item);
                }
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;

            // G_AllImages is filtered the same way, so the row cannot come back through Recover.
            var all = this.G_AllImages.Where(item => item?.FilePath != apath).ToList();
            this.G_AllImages.Clear();
            foreach (var item in all)
            {
                if (item != null)
                {
                    this.G_AllImages.Add(item);
                }
            }

            // An empty path, from a menu opened with nothing selected, removes nothing and sends
            // nothing to the recycle bin.
            if (string.IsNullOrEmpty(apath) is false)
            {
                サブルーチン集.GoToRecycleBin(apath);
            }
        }

        /// <summary>
        /// Reloads the play date and count for one file from its stored row, after 再生関係の登録 has
        /// updated it, and rewrites the title text of matching shown rows. Without a stored row,
        /// the date falls back to DateTime's default and the count to 0. For title Clip, 2400
        /// seconds and count 3, the text becomes Clip[00:40:00][3]. Only the shown list is walked,
        /// but a row object shared with G_AllImages changes there too.
        /// </summary>
        private void アイテムの書き換え(string filePath)
        {
            if (filePath == null || filePath == string.Empty)
            {
                return;
            }
            var temp = DBOperationFlash.GetLineFromDB(filePath);

            DateTime DT_再生年月日 = temp?.DT_再生年月日 ?? new DateTime();
            long DI_再生回数 = temp?.DI_再生回数 ?? 0;

            // Non-null rows are copied out first, so clearing G_ImgDisplayItems below does not
            // empty the list used to refill it.
            var list = new List<MyLineImagesExtended>();

            //////■■■G_ImgDisplayItemsの0個の場合のnullへの対処
            foreach (var d in G_ImgDisplayItems)
            {
                if (d != null)
                {
                    list.Add(d);
                }
            }

            foreach (var t in list)
            {
                if (t != null)
                {
                    if (t.FilePath == filePath)
                    {
                        t.DT_再生年月日 = DT_再生年月日;
                        t.DI_再生回数 = DI_再生回数;
                        t.TitleExtended = t.Title + "[" + t.TS_収録時間.ToString("hh\\:mm\\:ss") + "][" + DI_再生回数.ToString() + "]";
                    }
                }
            }

            // Rebinding makes the list view show the new title text.
            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var item in list)
            {
                this.G_ImgDisplayItems.Add(item);
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Maps the click's x position to a thumbnail column by subtracting a fixed left offset of
        /// 116 and dividing by 139 per column. For example, x = 400 gives (400 - 116) / 139 = 2.04,
        /// which is column 2. The int cast truncates toward zero, so x = 50 gives -0.47 and column
        /// 0 even before the range check.
        /// </summary>
        private int 選択された番号の取得(object sender, MouseButtonEventArgs e)
        {
            var listView = sender as ListView;

            Point p = e.GetPosition(listView);

            var num = (int)((p.X - 96 - 10 - 5 - 5) / 139);

            // A click left of the first thumbnail or right of the last is sent to column 0, so
            // the player starts at the beginning.
            if (num < 0 || num >= G_NumberOfImages)
            {
                num = 0;
            }

            return num;
        }

        /// <summary>
        /// Starts the player chosen by Settings.Default.UseApplication on the selected row's file,
        /// at the time of the clicked thumbnail. The values 0, 1 and 2 each pick a fixed executable
        /// path, and any other value does nothing. Each branch checks that the executable and the
        /// video exist, and ends the previous player if it used the same executable. It then starts
        /// the new player, records the play in the database and refreshes the row's title.
        /// </summary>
        private void LVImgDisplay_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            int iNum = this.選択された番号の取得(sender, e);
            // A selection that is not a row gives zero length, so every column then starts at 0
            // seconds.
            TimeSpan ts = this.LVImgDisplay.SelectedItem is MyLineImagesExtended mli ? mli.TS_収録時間 : TimeSpan.Zero;
            // Each thumbnail stands for one eighth of the running time. For a 40-minute video
            // (2400 s), column 2 starts at 2 * 300 = 600 seconds.
            int iSeconds = (int)(iNum * (ts.TotalSeconds / G_NumberOfImages));

            if (Settings.Default.UseApplication == 0)
            {
                string path = "C:\\Program Files\\VideoMaru\\VideoMaru.exe";

                if (!File.Exists(path))
                {
                    MessageBox.Show("VideoMaru not found.", "AdultSlicer", MessageBoxButton.OK, MessageBoxImage.Warning);

                    return;
                }

                var listView = sender as ListView;
                if (listView != null)
                {
                    if (listView.SelectedItem is MyLineImagesExtended item)
                    {
                        if (File.Exists(item.FilePath))
                        {
                            try
                            {
                                // Only a previous process started from this same executable is
                                // killed, and any exception from Kill is ignored.
                                if (G_Process.StartInfo.FileName == path)
                                {
                                    G_Process.Kill();
                                }
                            }
                            catch
                            {
                            }

                            var data = item.FilePath;
                            Process TempProcess = new();
                            TempProcess.StartInfo.FileName = path;

                            // With this setting off, only the quoted file path is passed and
                            // iSeconds is not used.
                            if (Settings.Default.UseNewVideomaru)
                            {
                                // The path is quoted so that spaces in it stay within one
                                // argument, giving for example "D:\v\a.mp4" --start-time=600.
                                TempProcess.StartInfo.Arguments = $"\"{data}\" --start-time={iSeconds}";
                            }
                            else
                            {
                                TempProcess.StartInfo.Arguments = $"\"{data}\"";
                            }
                            TempProcess.Start();

                            // Kept so the next double-click can end this process.
                            this.G_Process = TempProcess;

                            var dbOp = new DBOperationFlash();
                            // The play is recorded before アイテムの書き換え, which reads the updated date
                            // and count back from the database.
                            dbOp.再生関係の登録(data);

                            this.アイテムの書き換え(data);
                        }
                    }
                }
            }
            else if (Settings.Default.UseApplication == 1)
            {
                string path = "C:\\Program Files\\T_Player_MVVM\\T_Player_MVVM.exe";

                if (!File.Exists(path))
                {
                    MessageBox.Show("T_Player_MVVM not found.", "AdultSlicer", MessageBoxButton.OK, MessageBoxImage.Warning);

                    return;
                }

                var listView = sender as ListView;
                if (listView != null)
                {
                    if (listView.SelectedItem is MyLineImagesExtended item)
                    {
                        if (File.Exists(item.FilePath))
                        {
                            try
                            {
                                if (G_Process.StartInfo.FileName == path)
                                {
                                    G_Process.Kill();
                                }
                            }
                            catch
                            {
                            }

                            var data = item.FilePath;
                            Process TempProcess = new();
                            TempProcess.StartInfo.FileName = path;
                            // In this branch the start time is always passed.
                            TempProcess.StartInfo.Arguments = $"\"{data}\" --start-time={iSeconds}";
                            TempProcess.Start();

                            this.G_Process = TempProcess;

                            var dbOp = new DBOperationFlash();
                            dbOp.再生関係の登録(data);

                            this.アイテムの書き換え(data);
                        }
                    }
                }
            }
            else if (Settings.Default.UseApplication == 2)
            {
                string path = "C:\\Program Files\\OpenHeartPlayer\\OpenHeartPlayer.exe";

                if (!File.Exists(path))
                {
                    MessageBox.Show("OpenHeartPlayer not found.", "AdultSlicer", MessageBoxButton.OK, MessageBoxImage.Warning);

                    return;
                }

                var listView = sender as ListView;
                if (listView != null)
                {
                    if (listView.SelectedItem is MyLineImagesExtended item)
                    {
                        if (File.Exists(item.FilePath))
                        {
                            try
                            {
                                if (G_Process.StartInfo.FileName == path)
                                {
                                    G_Process.Kill();
                                }
                            }
                            catch
                            {
                            }

                            var data = item.FilePath;
                            Process TempProcess = new();
                            TempProcess.StartInfo.FileName = path;
                            // This branch also always passes the start time.
                            TempProcess.StartInfo.Arguments = $"\"{data}\" --start-time={iSeconds}";
                            TempProcess.Start();

                            this.G_Process = TempProcess;

                            var dbOp = new DBOperationFlash();
                            dbOp.再生関係の登録(data);

                            this.アイテムの書き換え(data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sorts the shown rows with the newest DT_作成年月日 first. Rows are copied out and duplicates
        /// by path are dropped, keeping the first. They are then ordered and written back while
        /// ItemsSource is detached. Rows hidden by a search stay hidden.
        /// </summary>
        private void RegisterTimeDesc_Click(object sender, RoutedEventArgs e)
        {
            var temp = new List<MyLineImagesExtended>();

            foreach (var item in G_ImgDisplayItems)
            {
                temp.Add(item);
            }

            temp = temp.DistinctBy(a => a.FilePath).ToList();
            temp = temp.OrderByDescending(b => b.DT_作成年月日).ToList();

            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var item in temp)
            {
                this.G_ImgDisplayItems.Add(item);
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Oldest DT_作成年月日 first. OrderBy is stable, so rows with equal dates keep the order from
        /// the previous sort.
        /// </summary>
        private void RegisterTimeAsc_Click(object sender, RoutedEventArgs e)
        {
            var temp = new List<MyLineImagesExtended>();

            foreach (var item in G_ImgDisplayItems)
            {
                temp.Add(item);
            }

            temp = temp.DistinctBy(a => a.FilePath).ToList();
            temp = temp.OrderBy(b => b.DT_作成年月日).ToList();

            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var item in temp)
            {
                this.G_ImgDisplayItems.Add(item);
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Titles from Z to A, using the current culture's string comparison.
        /// </summary>
        private void TitleDesc_Click(object sender, RoutedEventArgs e)
        {
            var temp = new List<MyLineImagesExtended>();

            foreach (var item in G_ImgDisplayItems)
            {
                temp.Add(item);
            }

            temp = temp.DistinctBy(a => a.FilePath).ToList();
            temp = temp.OrderByDescending(b => b.Title).ToList();

            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var item in temp)
            {
                this.G_ImgDisplayItems.Add(item);
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Titles from A to Z, the same order that DisplayPageMain and the drop use for their
        /// lists.
        /// </summary>
        private void TitleASC_Click(object sender, RoutedEventArgs e)
        {
            var temp = new List<MyLineImagesExtended>();

            foreach (var item in G_ImgDisplayItems)
            {
                temp.Add(item);
            }

            temp = temp.DistinctBy(a => a.FilePath).ToList();
            temp = temp.OrderBy(b => b.Title).ToList();

            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var item in temp)
            {
                this.G_ImgDisplayItems.Add(item);
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Most recent DT_更新年月日 first.
        /// </summary>
        private void UpdateDesc_Click(object sender, RoutedEventArgs e)
        {
            var temp = new List<MyLineImagesExtended>();

            foreach (var item in G_ImgDisplayItems)
            {
                temp.Add(item);
            }

            temp = temp.DistinctBy(a => a.FilePath).ToList();
            temp = temp.OrderByDescending(b => b.DT_更新年月日).ToList();

            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var item in temp)
            {
                this.G_ImgDisplayItems.Add(item);
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Oldest DT_更新年月日 first.
        /// </summary>
        private void UpdateASC_Click(object sender, RoutedEventArgs e)
        {
            var temp = new List<MyLineImagesExtended>();

            foreach (var item in G_ImgDisplayItems)
            {
                temp.Add(item);
            }

            temp = temp.DistinctBy(a => a.FilePath).ToList();
            temp = temp.OrderBy(b => b.DT_更新年月日).ToList();

            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var item in temp)
            {
                this.G_ImgDisplayItems.Add(item);
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Highest play count first.
        /// </summary>
        private void TimesDesc_Click(object sender, RoutedEventArgs e)
        {
            var temp = new List<MyLineImagesExtended>();

            foreach (var item in G_ImgDisplayItems)
            {
                temp.Add(item);
            }

            temp = temp.DistinctBy(a => a.FilePath).ToList();
            temp = temp.OrderByDescending(b => b.DI_再生回数).ToList();

            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var item in temp)
            {
                this.G_ImgDisplayItems.Add(item);
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Lowest play count first, so rows with count 0 lead.
        /// </summary>
        private void TimesASC_Click(object sender, RoutedEventArgs e)
        {
            var temp = new List<MyLineImagesExtended>();

            foreach (var item in G_ImgDisplayItems)
            {
                temp.Add(item);
            }

            temp = temp.DistinctBy(a => a.FilePath).ToList();
            temp = temp.OrderBy(b => b.DI_再生回数).ToList();

            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var item in temp)
            {
                this.G_ImgDisplayItems.Add(item);
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Most recently played first. Rows whose play date is DateTime's default, as set by
        /// アイテムの書き換え when no row is stored, sink to the end.
        /// </summary>
        private void PlayTimeDesc_Click(object sender, RoutedEventArgs e)
        {
            var temp = new List<MyLineImagesExtended>();

            foreach (var item in G_ImgDisplayItems)
            {
                temp.Add(item);
            }

            temp = temp.DistinctBy(a => a.FilePath).ToList();
            temp = temp.OrderByDescending(b => b.DT_再生年月日).ToList();

            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var item in temp)
            {
                this.G_ImgDisplayItems.Add(item);
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Least recently played first.
        /// </summary>
        private void PlayTimeASC_Click(object sender, RoutedEventArgs e)
        {
            var temp = new List<MyLineImagesExtended>();

            foreach (var item in G_ImgDisplayItems)
            {
                temp.Add(item);
            }

            temp = temp.DistinctBy(a => a.FilePath).ToList();
            temp = temp.OrderBy(b => b.DT_再生年月日).ToList();

            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var item in temp)
            {
                this.G_ImgDisplayItems.Add(item);
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Most hearts first; the page has no ascending counterpart for this sort.
        /// </summary>
        private void FavoriteDesc_Click(object sender, RoutedEventArgs e)
        {
            var temp = new List<MyLineImagesExtended>();

            foreach (var item in G_ImgDisplayItems)
            {
                temp.Add(item);
            }

            temp = temp.DistinctBy(a => a.FilePath).ToList();
            temp = temp.OrderByDescending(b => b.Favorite).ToList();

            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var item in temp)
            {
                this.G_ImgDisplayItems.Add(item);
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Longest TS_収録時間 first.
        /// </summary>
        private void LengthDesc_Click(object sender, RoutedEventArgs e)
        {
            var temp = new List<MyLineImagesExtended>();

            foreach (var item in G_ImgDisplayItems)
            {
                temp.Add(item);
            }

            temp = temp.DistinctBy(a => a.FilePath).ToList();
            temp = temp.OrderByDescending(b => b.TS_収録時間).ToList();

            this.LVImgDisplay.ItemsSource = null;
            this.G_ImgDisplayItems.Clear();

            foreach (var item in temp)
            {
                this.G_ImgDisplayItems.Add(item);
            }

            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
        }

        /// <summary>
        /// Searches when the box has text and otherwise restores everything through Recover. Text
        /// made only of spaces goes to SearchedItems, whose keyword list is then empty, so the view
        /// stays as it is.
        /// </summary>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            var temp = this.TbxSearch.Text;
            if ((temp != null) && (temp != string.Empty))
            {
                this.SearchedItems(temp);
            }
            else
            {
                this.Recover();
            }
        }

        /// <summary>
        /// Splits the query into words after turning full-width spaces into ASCII spaces. Repeated
        /// spaces leave empty words, and an empty word is contained in every title, so it filters
        /// out nothing.
        /// </summary>
        private List<string> キーワードリスト(string キーワード)
        {
            var キーワードリスト = new List<string>();
            if (キーワード.Trim() != string.Empty)
            {
                キーワード = キーワード.Replace('　', ' ');
                キーワードリスト = キーワード.Split(' ').ToList();
            }

            return キーワードリスト;
        }

        /// <summary>
        /// Returns the shown rows whose title contains the word, compared ordinally and
        /// case-sensitively, and whose file still exists on disk. Rows whose file is gone drop out
        /// of the results.
        /// </summary>
        private List<MyLineImagesExtended> GetItemsBySearchStrings(string seachWord)
        {
            var items = new List<MyLineImagesExtended>();

            foreach (var item in G_ImgDisplayItems)
            {
                if (item != null)
                {
                    if (item.Title != null)
                    {
                        if (item.Title.Contains(seachWord))
                        {
                            if (File.Exists(item.FilePath))
                            {
                                items.Add(item);
                            }
                        }
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Keeps the shown rows whose titles contain every word. The first loop gathers rows that
        /// match any word, and the second narrows them to rows that match all; for example, the
        /// words "a b" keep a title "ab" but drop a title "a". Only G_ImgDisplayItems is searched,
        /// so a second search narrows the first; BtnClear or an empty search brings the rest back.
        /// </summary>
        private void SearchedItems(string searchString)
        {
            var lstSeachWords = this.キーワードリスト(searchString);
            if (lstSeachWords.Count() == 0)
            {
                return;
            }

            var temp = new List<MyLineImagesExtended>();

            foreach (var Word in lstSeachWords)
            {
                foreach (var item in this.GetItemsBySearchStrings(Word))
                {
                    if (item != null)
                    {
                        if (item.Title != null)
                        {
                            temp.Add(item);
                        }
                    }
                }
            }

            foreach (var Word in lstSeachWords)
            {
                temp = temp.Where(a => a.Title.Contains(Word)).ToList();
            }

            // Rows found by several words appear once per word and are merged here. DistinctBy on
            // Title then keeps one row per title, so two files with the same title show as one.
            temp = temp.Distinct().ToList();
            temp = temp.DistinctBy(a => a.Title).ToList();
            temp = temp.OrderBy(a => a.Title).ToList();

            this.G_ImgDisplayItems.Clear();
            foreach (MyLineImagesExtended data in temp)
            {
                this.G_ImgDisplayItems.Add(data);
            }

            this.LVImgDisplay.ItemsSource = null;
            this.LVImgDisplay.ItemsSource = this.G_ImgDisplayItems;
            // Brings the first hit into view when there is one.
            if (this.LVImgDisplay.Items.Count > 0)
            {
                this.LVImgDisplay.ScrollIntoView(this.LVImgDisplay.Items[0]);
            }
        }

        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text leads through BtnSearch_Click to Recover.
            this.TbxSearch.Text = "";
            this.BtnSearch_Click(sender, e);
        }

        private void Caltenex_Click(object sender, RoutedEventArgs e)
        {
            var url = "https://www.maker-home.example/goodsindex2.html";
            // UseShellExecute lets the shell open the address in the default browser;
            // Process.Start cannot run a URL directly without it.
            Process.Start(new ProcessStartInfo { UseShellExecute = true, FileName = url });
        }

        /// <summary>
        /// Sets every button caption from the String resource class, so calling this again shows
        /// the current resource values.
        /// </summary>
        public void 再描画()
        {
            this.BtnSearch.Content = String.BtnSearch;
            this.BtnClear.Content = String.BtnClear;

            this.Btn設定.Content = String.Btn設定;

            this.RegisterTimeDesc.Content = String.RegisterTimeDesc;
            this.RegisterTimeAsc.Content = String.RegisterTimeAsc;
            this.TitleDesc.Content = String.TitleDesc;
            this.TitleASC.Content = String.TitleASC;
            this.TimesDesc.Content = String.TimesDesc;
            this.TimesASC.Content = String.TimesASC;
            this.UpdateDesc.Content = String.UpdateDesc;
            this.UpdateASC.Content = String.UpdateASC;
            this.PlayTimeDesc.Content = String.PlayTimeDesc;
            this.PlayTimeASC.Content = String.PlayTimeASC;
            this.FavoriteDesc.Content = String.FavoriteDesc;
            this.LengthDesc.Content = String.LengthDesc;

            this.Caltenex.Content = String.Caltenex;
        }
    }
}
