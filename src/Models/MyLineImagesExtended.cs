/*
 * Wraps one video's thumbnail record with what a list row shows: check and favorite state, titles,
 * eight loaded thumbnail bitmaps, file dates, size, length and play count. The parameterless
 * constructor leaves every property at its default for the caller to fill. The other copies a
 * MyLineImages, such as the one GetItemImages returns, then loads each thumbnail that still exists
 * and reads size and dates from the video file itself.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace AdultSlicer.Models
{
    /// <summary>
    /// One video row of TblMovieListFlash, as the main page shows it.
    /// </summary>
    public class MyLineImagesExtended : MyLineImages
    {
        public bool Effective { get; set; }
        public string tEffective { get; set; }
        public int Favorite { get; set; }
        public string DS_Favorite { get; set; }
        public string Title { get; set; }
        public string TitleExtended { get; set; }

        public BitmapImage? Img0 { get; set; }
        public BitmapImage? Img1 { get; set; }
        public BitmapImage? Img2 { get; set; }
        public BitmapImage? Img3 { get; set; }
        public BitmapImage? Img4 { get; set; }
        public BitmapImage? Img5 { get; set; }
        public BitmapImage? Img6 { get; set; }
        public BitmapImage? Img7 { get; set; }

        public DateTime DT_更新年月日 { get; set; }
        public DateTime DT_作成年月日 { get; set; }
        public DateTime DT_再生年月日 { get; set; }
        public long L_サイズ { get; set; }
        public TimeSpan TS_収録時間 { get; set; }
        public long DI_再生回数 { get; set; }

        /// <summary>
        /// Strings stay null and dates stay at DateTime.MinValue until the caller sets them.
        /// </summary>
        public MyLineImagesExtended()
        {
        }

        /// <summary>
        /// A file seen for the first time: its thumbnails, name, size and dates.
        /// </summary>
        public MyLineImagesExtended(MyLineImages line)
        {
            FilePath = line.FilePath;
            Img0_Path = line.Img0_Path;
            Img1_Path = line.Img1_Path;
            Img2_Path = line.Img2_Path;
            Img3_Path = line.Img3_Path;
            Img4_Path = line.Img4_Path;
            Img5_Path = line.Img5_Path;
            Img6_Path = line.Img6_Path;
            Img7_Path = line.Img7_Path;
            Width = line.Width;
            Height = line.Height;

            // Only the file name with its extension is kept, so a FilePath ending in clip.mp4
            // gives the Title clip.mp4.
            Title = Path.GetFileName(line.FilePath);
            // Empty text goes with Favorite's default of 0.
            DS_Favorite = string.Empty;

            // A thumbnail file that is gone yields a null image, so the row is still built.
            Img0 = 画像(Img0_Path);
            Img1 = 画像(Img1_Path);
            Img2 = 画像(Img2_Path);
            Img3 = 画像(Img3_Path);
            Img4 = 画像(Img4_Path);
            Img5 = 画像(Img5_Path);
            Img6 = 画像(Img6_Path);
            Img7 = 画像(Img7_Path);

            // FileInfo.Length throws FileNotFoundException if the video itself no longer exists,
            // so the constructor fails then.
            var info = new FileInfo(line.FilePath);
            L_サイズ = info.Length;
            // Both dates are in local time.
            DT_作成年月日 = info.CreationTime;
            DT_更新年月日 = info.LastWriteTime;
        }

        private static BitmapImage? 画像(string path)
        {
            // File.Exists is false for a null or empty path, so an unset thumbnail path gives
            // null; a relative path that exists would make new Uri throw, since it needs an
            // absolute path.
            return File.Exists(path) ? new BitmapImage(new Uri(path)) : null;
        }
    }
}
