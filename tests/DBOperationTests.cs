/*
 * Checks the folder table and the video tables against the fresh database that TempProfile makes
 * for each test. Folder writes real files and inserts a checked folder row, because the folder
 * list counts videos on disk and drops folders that are gone. InsertVideo and Hearts write and
 * read TblMovieListFlash with raw SQL, so the video tests see exactly what was stored.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AdultSlicer.Models;
using Microsoft.Data.Sqlite;
using Xunit;

namespace AdultSlicer.Tests
{
    public class DBOperationTests : TempProfile
    {
        /// <summary>
        /// Writes a one-character file for each name, making subfolders as needed, then inserts a
        /// checked row titled title and returns it for later calls.
        /// </summary>
        private MyReadData Folder(string title, params string[] files)
        {
            string path = Path.Combine(Root, title);
            foreach (var file in files)
            {
                // The parent of the joined path is created first, so a name such as sub\b.mp4 gets
                // its subfolder.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(path, file))!);
                File.WriteAllText(Path.Combine(path, file), "x");
            }
            var data = new MyReadData { FilePath = path, Title = title, Effective = true };
            new DBOperation().InsertFileData(data);
            return data;
        }

        [Fact]
        public void FolderListIsOrderedByTitleCountsVideosAndLeavesOutMissingFolders()
        {
            // Folder b has two videos, one of them nested, beside four other files; the expected
            // count of 2 means the nested video counts and the other four files do not.
            Folder("b", "a.mp4", Path.Combine("sub", "b.mp4"), "desktop.ini", "x.db", "y.ico", "z.icon");
            Folder("A", "c.mp4");
            // The row stays in the table but its folder is removed, so the list must leave it out.
            Directory.Delete(Folder("gone", "d.mp4").FilePath, true);

            var list = new DBOperation().GetFilesData();

            // A comes before b even though b was inserted first, so the order comes from the
            // title, not from insertion.
            Assert.Equal(new[] { "A", "b" }, list.Select(data => data.Title));
            Assert.Equal(new long[] { 1, 2 }, list.Select(data => data.DL_Length));
        }

        [Fact]
        public void CheckBoxRewriteKeepsEveryFolderWithItsFlag()
        {
            Folder("A", "a.mp4");
            Folder("B", "b.mp4");
            var list = new DBOperation().GetFilesData();
            // After title ordering, index 1 is folder B.
            list[1].Effective = false;

            new DBOperation().ClearData();
            // Clearing and reinserting the whole list is the full rewrite; the result true, false
            // shows that B keeps its unchecked flag.
            new DBOperation().InsertFileData(list);

            Assert.Equal(new[] { true, false }, new DBOperation().GetFilesData().Select(data => data.Effective));
        }

        [Fact]
        public void RemoveDropsOneFolderAndStartChecksTheRest()
        {
            var a = Folder("A", "a.mp4");
            var b = Folder("B", "b.mp4");
            var c = Folder("C", "c.mp4");
            c.Effective = false;
            new DBOperation().ClearData();
            // C is unchecked and the rows go in out of title order, so the assertions also test
            // the ordering and AllDataCheckTrue.
            new DBOperation().InsertFileData(new List<MyReadData> { b, c, a });

            new DBOperation().DB格納リストから削除(a.FilePath);
            new DBOperation().AllDataCheckTrue();

            var list = new DBOperation().GetFilesData();
            Assert.Equal(new[] { "B", "C" }, list.Select(data => data.Title));
            Assert.All(list, data => Assert.True(data.Effective));
        }

        [Fact]
        public void FolderHeartsAreStored()
        {
            var a = Folder("A", "a.mp4");

            // Number carries the heart count, and Favorite should read back as exactly 4.
            new DBOperation().値を変化(new MyContextMenu { FilePath = a.FilePath, Number = 4 });

            Assert.Equal(4, new DBOperation().GetFileData(a.FilePath).Favorite);
        }

        [Fact]
        public void StartMakesBothTablesAndCanRunAgain()
        {
            // TempProfile has already made both tables, so these calls prove that making them
            // again does not throw.
            new CreateDBFlash().CreateTblFilesList();
            new CreateDBFlash().CreateTblMovieListFlash();

            using var connection = new SqliteConnection(new DB().GetConnectionString());
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name IN ('TblFilesList', 'TblMovieListFlash')";
            // Sqlite returns count(*) as a long, hence 2L.
            Assert.Equal(2L, command.ExecuteScalar());
        }

        [Fact]
        public void RatingAPlayedVideoKeepsItsPlayDate()
        {
            new CreateDB().CreateTblMovieList();
            string path = Path.Combine(Root, "v.mp4");
            File.WriteAllText(path, "x");
            using (var connection = new SqliteConnection(new DB().GetConnectionString()))
            {
                connection.Open();
                var command = connection.CreateCommand();
                // Play count 3 and a play date are stored directly, so the test can check that
                // rating the video leaves both untouched.
                command.CommandText = "INSERT INTO TblMovieList VALUES (0, 0, 'v.mp4', @path, '', '2026/01/02 10:00:00', 3)";
                command.Parameters.AddWithValue("@path", path);
                command.ExecuteNonQuery();
            }

            new DBOperation().値を変化_MovieList(new MyContextMenu { FilePath = path, Number = 2 });

            var line = new DBOperation().DBから値を取得(path);
            Assert.Equal((2, 3L, new System.DateTime(2026, 1, 2, 10, 0, 0)), (line.Favorite, line.DI_再生回数, line.DT_再生年月日));
        }

        private static string InsertVideo(string path)
        {
            using var connection = new SqliteConnection(new DB().GetConnectionString());
            connection.Open();
            var command = connection.CreateCommand();
            // The path is bound as a parameter, so a temporary folder name with quotes cannot
            // break the SQL, and the row starts with no hearts.
            command.CommandText = "INSERT INTO TblMovieListFlash VALUES (1, 'True', 0, '', 'v.mp4', 'v.mp4 [00:00:04][0]', @path, '', 320, 240,"
                + " '', '', '', '', '', '', '', '', '2026/01/01 00:00:00', '2026/01/01 00:00:00', 1, '00:00:04', '', 0)";
            command.Parameters.AddWithValue("@path", path);
            command.ExecuteNonQuery();
            return path;
        }

        /// <summary>
        /// Reads the stored number and text of hearts straight from the table, without going
        /// through DBOperationFlash.
        /// </summary>
        private static (long, string) Hearts(string path)
        {
            using var connection = new SqliteConnection(new DB().GetConnectionString());
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = "SELECT iFavorite, tFavorite FROM TblMovieListFlash WHERE tFilePath = @path";
            command.Parameters.AddWithValue("@path", path);
            using var reader = command.ExecuteReader();
            reader.Read();
            return (reader.GetInt64(0), reader.GetString(1));
        }

        [Fact]
        public void VideoHeartsAreStoredAndReturned()
        {
            string path = InsertVideo(Path.Combine(Root, "v.mp4"));

            // Number 3 must come back as three hearts both in the returned row and in the table.
            var result = new DBOperationFlash().値を変化_MovieList(new MyContextMenu { FilePath = path, Number = 3 })!;

            Assert.Equal("❤❤❤", result.DS_Favorite);
            Assert.Equal((3L, "❤❤❤"), Hearts(path));
            // A path that has no row gives null.
            Assert.Null(new DBOperationFlash().値を変化_MovieList(new MyContextMenu { FilePath = "" }));
        }

        [Fact]
        public void IsExistDBTellsAStoredPathFromAnUnknownOne()
        {
            string path = InsertVideo(Path.Combine(Root, "v.mp4"));

            Assert.True(DBOperationFlash.IsExistDB(path));
            // w.mp4 was never inserted.
            Assert.False(DBOperationFlash.IsExistDB(Path.Combine(Root, "w.mp4")));
        }
    }
}
