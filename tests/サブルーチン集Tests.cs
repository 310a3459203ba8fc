/*
 * Runs GetItemImages and GetDuration on a short clip that the ffmpeg command line generates, and
 * GetItemImages on a text file. ffmpeg must be on PATH for MakeVideo to start it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using AdultSlicer.Models;
using FFMpegCore;
using Xunit;

namespace AdultSlicer.Tests
{
    public class サブルーチン集Tests : TempProfile
    {
        private string MakeVideo(string name)
        {
            string path = Path.Combine(Root, name);
            // The lavfi testsrc source makes a 4-second 320x240 clip at 10 frames per second with
            // no input file.
            var ffmpeg = Process.Start("ffmpeg", new[] { "-v", "error", "-f", "lavfi", "-i", "testsrc=duration=4:size=320x240:rate=10", "-pix_fmt", "yuv420p", path })!;
            ffmpeg.WaitForExit();
            Assert.Equal(0, ffmpeg.ExitCode);
            return path;
        }

        [Fact]
        public void GetItemImagesWritesEightSnapshotsAtTheTileWidth()
        {
            string video = MakeVideo("clip.mp4");

            var line = サブルーチン集.GetItemImages(video, 172, 8)!;

            var paths = new[] { line.Img0_Path, line.Img1_Path, line.Img2_Path, line.Img3_Path, line.Img4_Path, line.Img5_Path, line.Img6_Path, line.Img7_Path };
            Assert.Equal(video, line.FilePath);
            Assert.Equal(8, paths.Distinct().Count());
            // Every snapshot must be exactly 172 pixels wide, since GetItemImages passes the width
            // and lets the height follow.
            Assert.All(paths, path => Assert.Equal(172, FFProbe.Analyse(path).PrimaryVideoStream!.Width));
            Assert.Equal((320, 240), (line.Width, line.Height));
            // The last argument compares to one decimal place, so a length near 4.0 seconds
            // passes.
            Assert.Equal(4, サブルーチン集.GetDuration(video).TotalSeconds, 1);
        }

        [Fact]
        public void AFileThatIsNoVideoGivesNull()
        {
            string text = Path.Combine(Root, "notes.txt");
            File.WriteAllText(text, "not a video");

            // ffprobe either fails on the text or finds no video stream, and both cases give null.
            Assert.Null(サブルーチン集.GetItemImages(text, 172, 8));
        }
    }
}
