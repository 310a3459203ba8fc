/*
 * Stores and reads video entries in the SQLite table tblMovieListFlash, matching them by file
 * path. Each method opens its own connection from the DB class's connection string and closes it
 * before returning, so calls share no state and can come in any order. SetLineToDB writes a whole
 * entry, and GetLineFromDB and IsExistDB read it back. The two instance methods rewrite only the
 * play-history or favorite columns of an existing row. Dates are stored as text in the form
 * yyyy/MM/dd HH:mm:ss and are read back through DateTime.TryParse.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Microsoft.Data.Sqlite;

namespace AdultSlicer.Models;

/// <summary>
/// Has no fields; every method works directly against the database, so instances carry no state.
/// </summary>
public sealed class DBOperationFlash//フラッシュ用DB
{
    /// <summary>
    /// Records one playback of filePath: it reads the row through GetLineFromDB, adds one to the
    /// play count, stamps the current local time as last played and rebuilds the extended title
    /// from the title, length and new count. A null or empty path does nothing. Any database error
    /// during the update is swallowed, so the caller gets no sign of failure.
    /// </summary>
    public void 再生関係の登録(string filePath)
    {
        if (filePath == null || filePath == string.Empty)
        {
            return;
        }

        // When no row has this path, GetLineFromDB returns a fresh empty entry rather than null,
        // so the UPDATE below matches no row and changes nothing.
        var tmpLines = GetLineFromDB(filePath);

        if (tmpLines == null)
        {
            return;
        }

        var i = tmpLines.DI_再生回数;
        i++;

        var tss = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        // Example: title abc, length 01:02:03 and a stored count of 4 give abc[01:02:03][5].
        var tst = tmpLines.Title + "[" + tmpLines.TS_収録時間 + "][" + i + "]";

        using (var dbConnection = new SqliteConnection(new DB().GetConnectionString()))
        {
            dbConnection.Open();

            using (var dbCommand = dbConnection.CreateCommand())
            {
                dbCommand.CommandText =
                " UPDATE [tblMovieListFlash] " +
                "SET tPlayTime = @tPlayTime," +
                "iTimes = @iTimes," +
                "tTitleExtended = @tTitleExtended" +
                " WHERE tFilePath = @tFilePath;";
                dbCommand.Parameters.AddWithValue("@tPlayTime", tss);
                dbCommand.Parameters.AddWithValue("@iTimes", i);
                dbCommand.Parameters.AddWithValue("@tTitleExtended", tst);
                dbCommand.Parameters.AddWithValue("@tFilePath", filePath);
                try
                {
                    // ExecuteReader still runs the UPDATE; the returned reader is never read.
                    dbCommand.ExecuteReader();
                }
                catch
                {
                }
            }
        }
    }

    /// <summary>
    /// Sets the favorite rating of tag.FilePath to tag.Number, storing both the number and a string
    /// of that many hearts. It returns a new menu entry holding the rating, the file name as title
    /// and the path. It returns null without touching the database when the path is null or empty.
    /// Unlike 再生関係の登録, database errors here are not caught and reach the caller.
    /// </summary>
    public MyContextMenu? 値を変化_MovieList(MyContextMenu tag)
    {
        if (tag.FilePath == null || tag.FilePath == string.Empty)
        {
            return null;
        }

        var tmpTitle = Path.GetFileName(tag.FilePath);
        var tmpFavoriteS = string.Empty;
        // Example: a Number of 3 gives ❤❤❤; zero or a negative number leaves the string empty.
        for (int i = 0; i < tag.Number; i++)
        {
            tmpFavoriteS += "❤";
        }

        using (var dbConnection = new SqliteConnection(new DB().GetConnectionString()))
        {
            dbConnection.Open();

            using (var dbCommand = dbConnection.CreateCommand())
            {
                dbCommand.CommandText =
                " UPDATE [tblMovieListFlash] " +

                " SET [iFavorite] = @iFavorite," +
                " [tFavorite] = @tFavorite" +

                " WHERE [tFilePath] = @tFilePath";
                dbCommand.Parameters.AddWithValue("@iFavorite", tag.Number);
                dbCommand.Parameters.AddWithValue("@tFavorite", tmpFavoriteS);
                dbCommand.Parameters.AddWithValue("@tFilePath", tag.FilePath);

                dbCommand.ExecuteReader();
            }
        }

        // Setting Favorite also fills DS_Favorite through its setter, so the returned entry
        // carries the same heart string that was written to the row.
        var tmpContextMenu = new MyContextMenu()
        {
            Favorite = tag.Number,
            Title = tmpTitle,
            FilePath = tag.FilePath
        };

        return tmpContextMenu;
    }

    /// <summary>
    /// Writes every column of myLine as one row. With REPLACE, SQLite first deletes any row that
    /// conflicts on a unique or primary key and then inserts, so a clashing entry is overwritten
    /// whole rather than merged. Returns without writing when myLine or its path is null or empty.
    /// </summary>
    public static void SetLineToDB(MyLineImagesExtended myLine)
    {
        if (myLine == null)
        {
            return;
        }

        if (myLine.FilePath == null || myLine.FilePath == string.Empty)
        {
            return;
        }

        // Effective is stored twice: as a boolean in bEffective and as the text True or False in
        // tEffective.
        var tEffective = myLine.Effective ? "True" : "False";
        var i_Favorite = myLine.Favorite;
        var t_Favorite = "";
        for (int i = 0; i < myLine.Favorite; i++)
        {
            t_Favorite += "❤";
        }

        var t_FilePath = myLine.FilePath;
        var t_Title = myLine.Title;
        var t_TitleExtended = myLine.TitleExtended;
        // The memo column is always written empty, so a replaced row's memo is cleared as well.
        var t_Memo = string.Empty;
        var i_Width = myLine.Width;
        var i_Height = myLine.Height;
        var t_Img_0 = myLine.Img0_Path;
        var t_Img_1 = myLine.Img1_Path;
        var t_Img_2 = myLine.Img2_Path;
        var t_Img_3 = myLine.Img3_Path;
        var t_Img_4 = myLine.Img4_Path;
        var t_Img_5 = myLine.Img5_Path;
        var t_Img_6 = myLine.Img6_Path;
        var t_Img_7 = myLine.Img7_Path;
        // Dates use the form yyyy/MM/dd HH:mm:ss, which is the text GetLineFromDB parses back with
        // DateTime.TryParse.
        var t_Update = myLine.DT_更新年月日.ToString("yyyy/MM/dd HH:mm:ss");
        var t_Create = myLine.DT_作成年月日.ToString("yyyy/MM/dd HH:mm:ss");
        var i_Size = myLine.L_サイズ;
        // The hh specifier takes only the hours part, so days are dropped: a length of 1.02:03:04
        // is stored as 02:03:04.
        var t_Length = myLine.TS_収録時間.ToString(@"hh\:mm\:ss");
        var t_Last = myLine.DT_再生年月日.ToString("yyyy/MM/dd HH:mm:ss");
        var i_Times = (int)myLine.DI_再生回数;
        using (var dbConnection = new SqliteConnection(new DB().GetConnectionString()))
        {
            dbConnection.Open();

            using (var dbCommand = dbConnection.CreateCommand())
            {
                dbCommand.CommandText =
                " REPLACE INTO [tblMovieListFlash]" +
                    "(bEffective," +
                    "tEffective," +
                    "iFavorite," +
                    "tFavorite," +
                    "tTitle," +
                    "tTitleExtended," +
                    "tFilePath," +
                    "tMemo," +
                    "iWidth," +
                    "iHeight," +
                    "tImg0," +
                    "tImg1," +
                    "tImg2," +
                    "tImg3," +
                    "tImg4," +
                    "tImg5," +
                    "tImg6," +
                    "tImg7," +
                    "tUpdateDate," +
                    "tCreateDate," +
                    "rSize," +
                    "tLength," +
                    "tPlayTime," +
                    "iTimes)" +
                    "Values(" +
                    "@bEffective," +
                    "@tEffective," +
                    "@iFavorite," +
                    "@tFavorite," +
                    "@tTitle," +
                    "@tTitleExtended," +
                    "@tFilePath," +
                    "@tMemo," +
                    "@iWidth," +
                    "@iHeight," +
                    "@tImg0," +
                    "@tImg1," +
                    "@tImg2," +
                    "@tImg3," +
                    "@tImg4," +
                    "@tImg5," +
                    "@tImg6," +
                    "@tImg7," +
                    "@tUpdateDate," +
                    "@tCreateDate," +
                    "@rSize," +
                    "@tLength," +
                    "@tPlayTime," +
                    "@iTimes" +
                    ");";
                dbCommand.Parameters.AddWithValue("@bEffective", myLine.Effective);
                dbCommand.Parameters.AddWithValue("@tEffective", tEffective);
                dbCommand.Parameters.AddWithValue("@iFavorite", i_Favorite);
                dbCommand.Parameters.AddWithValue("@tFavorite", t_Favorite);
                dbCommand.Parameters.AddWithValue("@tTitle", t_Title);
                dbCommand.Parameters.AddWithValue("@tTitleExtended", t_TitleExtended);
                dbCommand.Parameters.AddWithValue("@tFilePath", t_FilePath);
                dbCommand.Parameters.AddWithValue("@tMemo", t_Memo);
                dbCommand.Parameters.AddWithValue("@iWidth", i_Width);
                dbCommand.Parameters.AddWithValue("@iHeight", i_Height);
                dbCommand.Parameters.AddWithValue("@tImg0", t_Img_0);
                dbCommand.Parameters.AddWithValue("@tImg1", t_Img_1);
                dbCommand.Parameters.AddWithValue("@tImg2", t_Img_2);
                dbCommand.Parameters.AddWithValue("@tImg3", t_Img_3);
                dbCommand.Parameters.AddWithValue("@tImg4", t_Img_4);
                dbCommand.Parameters.AddWithValue("@tImg5", t_Img_5);
                dbCommand.Parameters.AddWithValue("@tImg6", t_Img_6);
                dbCommand.Parameters.AddWithValue("@tImg7", t_Img_7);
                dbCommand.Parameters.AddWithValue("@tUpdateDate", t_Update);
                dbCommand.Parameters.AddWithValue("@tCreateDate", t_Create);
                dbCommand.Parameters.AddWithValue("@rSize", i_Size);
                dbCommand.Parameters.AddWithValue("@tLength", t_Length);
                dbCommand.Parameters.AddWithValue("@tPlayTime", t_Last);
                dbCommand.Parameters.AddWithValue("@iTimes", i_Times);

                try
                {
                    // A failed write only shows a message box with the file path; nothing is
                    // thrown to the caller.
                    dbCommand.ExecuteNonQuery();
                }
                catch
                {
                    MessageBox.Show(t_FilePath);
                }
            }
        }
    }

    /// <summary>
    /// Loads the row whose tFilePath equals filePath into a new MyLineImagesExtended. It parses
    /// text columns back into numbers, dates and a TimeSpan, and loads each existing thumbnail file
    /// as a BitmapImage. If no row matches, the empty entry created first is returned, never null.
    /// If several rows match, the last one read wins because each pass replaces tmpLines.
    /// </summary>
    public static MyLineImagesExtended? GetLineFromDB(string filePath)
    {
        var tmpLines = new MyLineImagesExtended();

        using (var dbConnection = new SqliteConnection(new DB().GetConnectionString()))
        {
            dbConnection.Open();

            using (var dbCommand = dbConnection.CreateCommand())
            {
                dbCommand.CommandText =
                " SELECT * FROM [TblMovieListFlash]" +
                    " WHERE [tFilePath] = @tFilePath";
                dbCommand.Parameters.AddWithValue("@tFilePath", filePath);

                var dbReader = dbCommand.ExecuteReader();
                while (dbReader.Read())
                {
                    var bEffective = dbReader.GetBoolean(dbReader.GetOrdinal("bEffective"));

                    // A NULL column comes back as DBNull rather than null, and its ToString is
                    // empty, so a missing image path ends up as an empty string.
                    var t_Img_0 = dbReader["tImg0"] != null ? dbReader["tImg0"].ToString()! : null;
                    var t_Img_1 = dbReader["tImg1"] != null ? dbReader["tImg1"].ToString()! : null;
                    var t_Img_2 = dbReader["tImg2"] != null ? dbReader["tImg2"].ToString()! : null;
                    var t_Img_3 = dbReader["tImg3"] != null ? dbReader["tImg3"].ToString()! : null;
                    var t_Img_4 = dbReader["tImg4"] != null ? dbReader["tImg4"].ToString()! : null;
                    var t_Img_5 = dbReader["tImg5"] != null ? dbReader["tImg5"].ToString()! : null;
                    var t_Img_6 = dbReader["tImg6"] != null ? dbReader["tImg6"].ToString()! : null;
                    var t_Img_7 = dbReader["tImg7"] != null ? dbReader["tImg7"].ToString()! : null;

                    // Missing or unparsable values fall back to defaults: TimeSpan.Zero for the
                    // length, DateTime.MinValue for the dates and 0 for the numbers below.
                    var t_Length_TimeSpan = TimeSpan.TryParse(dbReader["tLength"]?.ToString(), out var parsedTl) ? parsedTl : TimeSpan.Zero;
                    var dt_Last_DateTime = DateTime.TryParse(dbReader["tPlayTime"].ToString(), out var parsedDls) ? parsedDls : DateTime.MinValue;


                    var t_Update_DateTime = DateTime.TryParse(dbReader["tUpdateDate"].ToString(), out var parsedDu) ? parsedDu : DateTime.MinValue;
                    var t_Create_DateTime = DateTime.TryParse(dbReader["tCreateDate"].ToString(), out var parsedDc) ? parsedDc : DateTime.MinValue;

                    var i_Favo = int.TryParse(dbReader["iFavorite"]?.ToString(), out var parsedIf) ? parsedIf : 0;
                    var i_Width = int.TryParse(dbReader["iWidth"]?.ToString(), out var parsedIw) ? parsedIw : 0;
                    var i_Height = int.TryParse(dbReader["iHeight"]?.ToString(), out var parsedIh) ? parsedIh : 0;
                    var l_Size = long.TryParse(dbReader["rSize"]?.ToString(), out var parsedLs) ? parsedLs : 0;
                    var i_Cnt = int.TryParse(dbReader["iTimes"]?.ToString(), out var parsedIt) ? parsedIt : 0;

                    tmpLines = new MyLineImagesExtended()
                    {
                        Effective = bEffective,
                        tEffective = bEffective ? "True" : "False",

                        Favorite = i_Favo,
                        DS_Favorite = dbReader["tFavorite"].ToString()!,

                        Title = dbReader["tTitle"].ToString()!,
                        TitleExtended = dbReader["tTitleExtended"].ToString()!,
                        FilePath = dbReader["tFilePath"].ToString()!,

                        Width = i_Width,
                        Height = i_Height,

                        Img0 = t_Img_0 != "" && File.Exists(t_Img_0) ? new BitmapImage(new Uri(t_Img_0)) : null,
                        Img1 = t_Img_1 != "" && File.Exists(t_Img_1) ? new BitmapImage(new Uri(t_Img_1)) : null,
                        Img2 = t_Img_2 != "" && File.Exists(t_Img_2) ? new BitmapImage(new Uri(t_Img_2)) : null,
                        Img3 = t_Img_3 != "" && File.Exists(t_Img_3) ? new BitmapImage(new Uri(t_Img_3)) : null,
                        Img4 = t_Img_4 != "" && File.Exists(t_Img_4) ? new BitmapImage(new Uri(t_Img_4)) : null,
                        Img5 = t_Img_5 != "" && File.Exists(t_Img_5) ? new BitmapImage(new Uri(t_Img_5)) : null,
                        Img6 = t_Img_6 != "" && File.Exists(t_Img_6) ? new BitmapImage(new Uri(t_Img_6)) : null,
                        Img7 = t_Img_7 != "" && File.Exists(t_Img_7) ? new BitmapImage(new Uri(t_Img_7)) : null,

                        DT_更新年月日 = t_Update_DateTime,
                        DT_作成年月日 = t_Create_DateTime,
                        L_サイズ = l_Size,

                        TS_収録時間 = t_Length_TimeSpan,

                        DI_再生回数 = i_Cnt,
                        DT_再生年月日 = dt_Last_DateTime
                    };
                }
            }
        }

        return tmpLines;
    }

    /// <summary>
    /// Returns true when at least one row has this file path and false otherwise. The loop reads
    /// every matching row, but only whether one was found matters.
    /// </summary>
    public static bool IsExistDB(string filePath)
    {
        var bl_Exact = false;
        using (var dbConnection = new SqliteConnection(new DB().GetConnectionString()))
        {
            dbConnection.Open();

            using (var dbCommand = dbConnection.CreateCommand())
            {
                dbCommand.CommandText =
                " SELECT * FROM [TblMovieListFlash]" +
                    " WHERE [tFilePath] = @tFilePath";
                dbCommand.Parameters.AddWithValue("@tFilePath", filePath);

                var dbReader = dbCommand.ExecuteReader();
                while (dbReader.Read())
                {
                    bl_Exact = true;
                }
            }
        }

        return bl_Exact;
    }
}
