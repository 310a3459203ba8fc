using System;
using System.Drawing;
using System.IO;
using FFMpegCore;
using FFMpegCore.Exceptions;
using Microsoft.VisualBasic.FileIO;

namespace AdultSlicer.Models
{
    /// <summary>
    /// Thumbnails and lengths through ffprobe and ffmpeg, and the recycle bin.
    /// </summary>
    public static class サブルーチン集
    {
        /// <summary>
        /// Writes count JPEG snapshots, width pixels wide, taken at i * duration / count. Returns
        /// null for a file with no video stream or one that ffprobe cannot read.
        /// </summary>
        public static MyLineImages? GetItemImages(string filePath, int width, int count)
        {
            IMediaAnalysis analysis;
            try
            {
                analysis = FFProbe.Analyse(filePath);
            }
            catch (FFMpegException)
            {
                return null;
            }

            var video = analysis.PrimaryVideoStream;
            if (video == null)
            {
                return null;
            }

            // Beside the Database folder, built the same way as in DB.cs.
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\UsakoDX\AdultSlicer\Thumbnails\";
            Directory.CreateDirectory(folder);

            // One id per video, so files of the same name in other folders keep their own thumbnails.
            string id = Guid.NewGuid().ToString("N");
            var paths = new string[count];
            for (int i = 0; i < count; i++)
            {
                paths[i] = folder + id + "_" + i + ".jpg";
                FFMpeg.Snapshot(analysis, paths[i], new Size(width, -1), analysis.Duration * i / count).ProcessSynchronously();
            }

            return new MyLineImages
            {
                FilePath = filePath,
                Img0_Path = paths[0],
                Img1_Path = paths[1],
                Img2_Path = paths[2],
                Img3_Path = paths[3],
                Img4_Path = paths[4],
                Img5_Path = paths[5],
                Img6_Path = paths[6],
                Img7_Path = paths[7],
                Width = video.Width ?? 0,
                Height = video.Height ?? 0,
            };
        }

        public static TimeSpan GetDuration(string filePath)
        {
            return FFProbe.Analyse(filePath).Duration;
        }

        public static void GoToRecycleBin(string path)
        {
            FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
        }
    }
}
