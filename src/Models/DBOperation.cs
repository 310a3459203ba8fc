/*
 * Reads and writes rows in TblMovieList (favorite mark, play time and play count for each file
 * path) and TblFilesList (registered folders) in the file that DB points to. Every method opens
 * its own connection through new DB().GetConnectionString(), so the methods share no state.
 * Updates to movie rows first read the current row through DBから値を取得, then rewrite the whole row
 * with REPLACE INTO keyed on tFilePath. Some queries put the path into the SQL text with single
 * quotes doubled; others bind it as a parameter. GetFilesData also walks each listed folder on
 * disk to count its files.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace AdultSlicer.Models {
	public sealed class DBOperation {

		/// <summary>
		/// Returns a new object rather than null: it stays empty when the path is not an existing
		/// file or no row matches, and otherwise is filled from the matching row (there is at most
		/// one, since tFilePath is the key).
		/// </summary>
		public MyLineImagesExtended DBから値を取得(string filePath) {

			var other = new MyLineImagesExtended() {
			};

			if (!System.IO.File.Exists(filePath))
				return other;

			using (var conex = new SqliteConnection(new DB().GetConnectionString())) {
				conex.Open();
				using (var command = conex.CreateCommand()) {
					// Doubling quotes keeps the literal intact: a path such as C:\v\it's.mp4
					// becomes 'C:\v\it''s.mp4' in the SQL.
					command.CommandText = " SELECT [bEffective],[iFavorite],[tTitle],[tFilePath],[tPlayTime],[iTimes] FROM [TblMovieList]"
										+ " WHERE [tFilePath] = " + "'" + filePath.Replace("'", "''") + "'";

					SqliteDataReader rd = command.ExecuteReader();

					while (rd.Read()) {
						var be = rd.GetBoolean(rd.GetOrdinal("bEffective"));

						// Favorite and play count fall back to 0 when the column cannot be parsed.
						// tPlayTime is read with DateTime.Parse under the current culture, while
						// the writers below store it in the yyyy/MM/dd HH:mm:ss format.
						other = new MyLineImagesExtended() {
							Effective = be
							,
							tEffective = be ? "True" : "False"
							,
							Favorite = int.TryParse(rd["iFavorite"]?.ToString(), out var favorite) ? favorite :0
							,
							FilePath = (string)rd["tFilePath"]
							,
							Title = (string)rd["tTitle"]
							,
							DT_再生年月日 = DateTime.Parse((string)rd["tPlayTime"]),
							DI_再生回数 = int.TryParse(rd["iTimes"]?.ToString(), out var times) ? times: 0,
						};
					}
				}
				conex.Close();
			}

			return other;
		}

		/// <summary>
		/// Records one play of a file: the favorite value is kept, tPlayTime becomes now, and
		/// iTimes goes up by one (a stored count of 2 is written as 3). Paths that are null or
		/// empty are ignored.
		/// </summary>
		public void 再生関係の登録(string filePath) {
			if (filePath == null || filePath == string.Empty)
				return;

			var alreadyPlayed = DBから値を取得(filePath);
			var playCount = alreadyPlayed?.DI_再生回数 ?? 0;
			// Runs a second query for the same row; GetFavorite returns 0 when no row exists.
			var favorite = alreadyPlayed != null ? GetFavorite(filePath) : 0; 

			var fp = filePath;
			// Only the file name is used as the title, so C:\v\it's.mp4 gives it's.mp4, which is
			// then escaped.
			var title = Path.GetFileName(fp).Replace("'", "''");//単一引用符を連続で入れてあげるとエラー防止のためのエスケープになることを利用した処理です。

			fp = fp.Replace("'", "''");

			//SQlite　INSERT INTO OR REPLACE INTO [tblName] (...) VALUES(...)
			using (var conex = new SqliteConnection(new DB().GetConnectionString())) {
				conex.Open();
				using (var command = conex.CreateCommand()) {
					// REPLACE INTO removes any row with the same tFilePath and inserts a new one,
					// so every column is rewritten: bEffective becomes false and tMemo becomes
					// empty. SQLite matches table names without regard to case, so tblMovieList
					// refers to TblMovieList.
					command.CommandText = " REPLACE INTO [tblMovieList]"
										+ "(bEffective,iFavorite,tTitle,tFilePath,tMemo,tPlayTime,iTimes) "
										+ "Values(false,"
										+ favorite.ToString()
										+ ",'" + title + "'"
										+ ",'" + fp + "'"
										+ ",'','" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") +"'"
										+ "," + (playCount+1).ToString() + ");";

					command.ExecuteReader();
				}
				conex.Close();
			}
		}

		/// <summary>
		/// Returns iFavorite from the first matching TblMovieList row, or 0 when there is no row or
		/// the value is not numeric.
		/// </summary>
		public int GetFavorite(string apath) {

			var ret = new List<MyLineImagesExtended>();

			using (var conex = new SqliteConnection(new DB().GetConnectionString())) {
				conex.Open();
				using (var command = conex.CreateCommand()) {
					command.CommandText = " SELECT [bEffective],[iFavorite],[tTitle],[tFilePath]"
										+ " FROM [TblMovieList]"
										+ " WHERE [tFilePath] = " + "'" + apath.Replace("'", "''") + "'";

					SqliteDataReader rd = command.ExecuteReader();

					while (rd.Read()) {
						var be = rd.GetBoolean(rd.GetOrdinal("bEffective"));
						var other = new MyLineImagesExtended() {
							Effective = be
							,
							tEffective = be ? "True" : "False"
							,
							Favorite = int.TryParse(rd["iFavorite"]?.ToString(), out var favorite) ? favorite : 0
							,
							FilePath = (string)rd["tFilePath"]
							,
							Title = (string)rd["tTitle"]
						};

						ret.Add(other);
					}
				}
				conex.Close();
			}

			if (ret.Count > 0)
				return ret[0].Favorite;
			else
				return 0;
		}

		// *===== FavAdd処理 =====*
		public MyContextMenu 値を変化_MovieList(MyContextMenu tag) {
			// Sets the favorite value of a file in TblMovieList to tag.Number while carrying its
			// stored play time and play count over unchanged. Returns null when the path is null
			// or empty.
			if (tag.FilePath == null || tag.FilePath == string.Empty)
				return null;

			var alreadyPlayed = DBから値を取得(tag.FilePath);
			var playCount = alreadyPlayed?.DI_再生回数 ?? 0;
			// A file that has never been played gets DateTime's default value, which is written as
			// 0001/01/01 00:00:00.
			var playedAt = alreadyPlayed?.DT_再生年月日 ?? default;


			var fp = tag.FilePath;
			var titleTmp = Path.GetFileName(fp);
			string title = titleTmp.Replace("'", "''");//単一引用符を連続で入れてあげるとエラー防止のためのエスケープになることを利用した処理です。

			fp = fp.Replace("'", "''");

			//SQlite　INSERT INTO OR REPLACE INTO [tblName] (...) VALUES(...)
			using (var conex = new SqliteConnection(new DB().GetConnectionString())) {
				conex.Open();
				using (var command = conex.CreateCommand()) {
					// Unlike 再生関係の登録, the count is written back as it is, so a stored count of 2
					// stays 2.
					command.CommandText = " REPLACE INTO [tblMovieList]"
										+ "(bEffective,iFavorite,tTitle,tFilePath,tMemo,tPlayTime,iTimes) "
										+ "Values(false,"
										+ tag.Number.ToString()
										+ ",'" + title + "'"
										+ ",'" + fp + "'"
										+ ",'','" + playedAt.ToString("yyyy/MM/dd HH:mm:ss") +"'"+"," + playCount.ToString() + ");";

					command.ExecuteReader();
				}
				conex.Close();
			}

			// The returned object holds the unescaped file name and the original path, not the
			// doubled-quote forms used in the SQL.
			var other = new MyContextMenu() {
				Favorite = tag.Number,
				Title = titleTmp,
				FilePath = tag.FilePath,
			};

			return other;
		}

		//*===== FavDel処理 =====*
		public void 値を変化(MyContextMenu tag) {

			// Updates TblFilesList, not TblMovieList. When no row has this path, the UPDATE
			// changes nothing and raises no error.
			if (tag.FilePath == null || tag.FilePath == string.Empty)
				return;

			var fp = tag.FilePath;
			fp = fp.Replace("'", "''");


			using (var conex = new SqliteConnection(new DB().GetConnectionString())) {
				conex.Open();
				using (var command = conex.CreateCommand()) {
					command.CommandText =
									  " UPDATE TblFilesList"
									+ " SET iFavorite = " + tag.Number.ToString()
									+ " WHERE tFilePath = "
									+ "'" + fp + "'"
									+ ";";

					command.ExecuteReader();
				}
				conex.Close();
			}

		}

		// 同じテーブルからすべて抽出したい場合
		public List<MyReadData> GetFilesData() {
			// Rows come back sorted by title with ASCII case ignored. For each row, the files
			// under the folder in tFilePath are counted recursively, leaving out names that end in
			// .ini, .db, .ico or .icon; EndsWith is case-sensitive here, so a name like X.INI is
			// counted.
			List<MyReadData> others = new List<MyReadData>();
			using (var conex = new SqliteConnection(new DB().GetConnectionString())) {
				conex.Open();
				using (var command = conex.CreateCommand()) {
					command.CommandText = "SELECT [bEffective],[iFavorite],[tTitle],[tFilePath]"
										+ " FROM [TblFilesList]"
										+ " ORDER BY [tTitle] COLLATE NOCASE ASC;";

					var rd = command.ExecuteReader();

					while (rd.Read()) {
						var effective = rd.GetBoolean(rd.GetOrdinal("bEffective"));
						var other = new MyReadData() {
							Effective = effective
							,
							tEffective = effective ? "True" : "False"
							,
							Favorite = int.TryParse(rd["iFavorite"]?.ToString(), out var favorite) ? favorite : 0
							,
							FilePath = (string)rd["tFilePath"]
							,
							Title = (string)rd["tTitle"]
						};

						// Add is inside the try, so a row whose folder cannot be listed (for
						// example, it is missing or access is denied) is left out of the result
						// without an error.
						try {
							other.DL_Length = Directory
									.GetFiles(other.FilePath, "*.*", SearchOption.AllDirectories)
									.Where
									(s =>
										  !( s.EndsWith(".ini")
										  || s.EndsWith(".db")
										  || s.EndsWith(".ico")
										  || s.EndsWith(".icon") )
									)
									.LongCount();

							others.Add(other);
						}
						catch {

						}
					}
				}
				conex.Close();
			}

			return others;
		}

		//*--------- 指定したディレクトリを取得する --------------------------------------------
		public MyReadData GetFileData(string fileName) {

			// Returns null when no row has this path. The path is bound as a parameter, so it
			// needs no quote escaping.
			MyReadData other = null;
			using (var conex = new SqliteConnection(new DB().GetConnectionString())) {
				conex.Open();
				using (var command = conex.CreateCommand()) {
					command.CommandText = "SELECT [bEffective],[iFavorite],[tTitle],[tFilePath]"
											+ " FROM [TblFilesList] WHERE [tFilePath] = @fileName";

					command.Parameters.AddWithValue("@fileName", fileName);

					SqliteDataReader rd = command.ExecuteReader();

					while (rd.Read()) {
						var be = rd.GetBoolean(rd.GetOrdinal("bEffective"));

						other = new MyReadData() {
							FilePath = (string)rd["tFilePath"],
							Effective = be,
							tEffective = be ? "True" : "False",
							Favorite = int.TryParse(rd["iFavorite"]?.ToString(), out var favorite) ? favorite : 0,
							Title = (string)rd["tTitle"],
						};
					}
				}
				conex.Close();
			}

			return other;
		}

		/// <summary>
		/// Null entries are skipped, and an insert that throws (for example, a path that already
		/// exists and breaks the primary key) is ignored, so the remaining items are still
		/// inserted.
		/// </summary>
		public void InsertFileData(List<MyReadData> data) {
			using (var conex = new SqliteConnection(new DB().GetConnectionString())) {
				conex.Open();
				foreach (var dat in data) {
					if (dat != null) {
						try {
							InsertFileData(dat);
						}
						catch {

						}
					}
				}
			}
		}

		/// <summary>
		/// Uses a plain INSERT, so an existing tFilePath makes ExecuteNonQuery throw instead of
		/// replacing the row.
		/// </summary>
		public void InsertFileData(MyReadData data) {
			using (var conex = new SqliteConnection(new DB().GetConnectionString())) {
				conex.Open();
				using (var command = conex.CreateCommand()) {
					command.CommandText = "INSERT INTO [TblFilesList] ([bEffective],[iFavorite],[tTitle],"
										+ "[tFilePath],[tMemo]) VALUES "
										+ "(@effective, @favorite, @title, @filePath, @memo);";

					command.Parameters.AddWithValue("@effective", data.Effective);
					command.Parameters.AddWithValue("@favorite", data.Favorite);
					command.Parameters.AddWithValue("@title", data.Title);
					command.Parameters.AddWithValue("@filePath", data.FilePath);
					command.Parameters.AddWithValue("@memo", data.Memo);

					command.ExecuteNonQuery();
				}
				conex.Close();
			}
		}

		/// <summary>
		/// Deletes every row of TblFilesList; TblMovieList is not touched.
		/// </summary>
		public void ClearData() {
			using (var conex = new SqliteConnection(new DB().GetConnectionString())) {
				conex.Open();
				using (var command = conex.CreateCommand()) {
					command.CommandText = "DELETE FROM [TblFilesList]";

					command.ExecuteNonQuery();
				}
				conex.Close();
			}
		}

		/// <summary>
		/// Sets bEffective to 1 on every TblFilesList row; Window1 calls this each time it is
		/// constructed.
		/// </summary>
		public void AllDataCheckTrue() {
			using (var conex = new SqliteConnection(new DB().GetConnectionString())) {
				conex.Open();
				using (var command = conex.CreateCommand()) {
					command.CommandText = "UPDATE [TblFilesList] SET [bEffective] = 1";

					command.ExecuteNonQuery();
				}
				conex.Close();
			}
		}

		/// <summary>
		/// A null path is turned into an empty string, so it matches only rows whose tFilePath is
		/// empty.
		/// </summary>
		public void DB格納リストから削除(string filePath) {
			using (var conex = new SqliteConnection(new DB().GetConnectionString())) {
				conex.Open();
				using (var command = conex.CreateCommand()) {
					command.CommandText = "DELETE FROM [TblFilesList] WHERE [tFilePath] = @filePath";

					command.Parameters.AddWithValue("@filePath", filePath ?? string.Empty);

					command.ExecuteNonQuery();
				}
				conex.Close();
			}
		}
	}
}
