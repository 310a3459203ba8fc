/*
 * Makes sure the SQLite database file in the user's roaming application-data folder has the tables
 * the program needs, creating each table only when it is missing. The two classes work the same
 * way: each Create method first calls IsTable, which counts matching entries in sqlite_master, and
 * returns early if the table exists; otherwise it opens a new connection and runs CREATE TABLE.
 * CreateDB builds TblFilesList and TblMovieList, and CreateDBFlash builds TblFilesList and the
 * wider TblMovieListFlash. Calling both TblFilesList creators is harmless, because whichever runs
 * second finds the table already there. Every call opens and closes its own connection, so nothing
 * is kept between calls.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace AdultSlicer.Models {
	public sealed class CreateDB {
		/// <summary>
		/// nameof gives "AdultSlicer", so the file is AdultSlicer.db, the same name DB.GetFilePath
		/// uses, and all these classes therefore share one file.
		/// </summary>
		const string WorkDBName = nameof(AdultSlicer);

		/// <summary>
		/// The connection string is rebuilt on each call, and building it also creates the
		/// directory as a side effect of GetFilePath.
		/// </summary>
		public string GetConnectionString() {
			return "Data Source=" + GetFilePath();
		}

		string GetFilePath() {
			// The path is joined with backslash separators. Directory.CreateDirectory does nothing
			// when the folder already exists, so repeated calls are fine.
			string appdataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\UsakoDX\AdultSlicer\Database\";
			Directory.CreateDirectory(appdataPath);

			return appdataPath + WorkDBName + ".db"; // create if not exists
		}

		/// <summary>
		/// Returns true when sqlite_master lists a table with this name, and false when the count
		/// is 0.
		/// </summary>
		bool IsTable(string db_table) {

			bool ret = true;

			using (var conex = new SqliteConnection(GetConnectionString())) {
				conex.Open();
				using (var command = conex.CreateCommand()) {
					command.CommandText = "select count(*) from sqlite_master where type='table' and name='" + db_table + "';";

					using (SqliteDataReader rd = command.ExecuteReader()) {
							// The result of Read is not checked, because an aggregate query
							// without GROUP BY always returns exactly one row, even when nothing
							// matches.
							rd.Read();

							// The column is looked up by the text "count(*)" because the query
							// gives it no alias. The value goes through a string before being
							// converted to int.
							int recordcount = Convert.ToInt32(rd["count(*)"].ToString());
							if (recordcount == 0) {
								ret = false;
							}
							else {
								ret = true;
							}


					}

				}
				conex.Close();
			}
			return ret;
		}


		//*--------- ファイルリストの作成 --------------------------------------------
		public void CreateTblFilesList() {


			string connectionString = GetConnectionString();

			// The early return makes this method idempotent, so calling it at every startup leaves
			// existing rows untouched.
			if (IsTable("TblFilesList"))
				return;

			using (SqliteConnection conectionInstance = new SqliteConnection(connectionString)) {
				conectionInstance.Open();
				using (SqliteCommand command = conectionInstance.CreateCommand()) {
					// The tFilePath primary key allows one row per path: a second plain INSERT for
					// the same path fails, while REPLACE INTO overwrites the row.
					command.CommandText =
									  "CREATE TABLE TblFilesList(" +
									   " bEffective Bool NOT NULL"
									  + ",iFavorite INTEGER NOT NULL"
									  + ",tTitle TEXT NOT NULL"
									  + ",tFilePath TEXT NOT NULL"
									  + ",tMemo TEXT"
									  + ",PRIMARY KEY(tFilePath))";

					command.ExecuteNonQuery();
				}
				conectionInstance.Close();
			}
		}

		public void CreateTblMovieList() {
			string connectionString = GetConnectionString();

			if (IsTable("TblMovieList"))
				return;


			using (SqliteConnection conectionInstance = new SqliteConnection(connectionString)) {
				conectionInstance.Open();
				using (SqliteCommand command = conectionInstance.CreateCommand()) {
					// Same key as TblFilesList, plus the nullable tPlayTime and iTimes columns
					// that DBOperation uses to record play history.
					command.CommandText =
								  "CREATE TABLE TblMovieList(" +
								   " bEffective Bool NOT NULL"
								  + ",iFavorite INTEGER NOT NULL"
								  + ",tTitle TEXT NOT NULL"
								  + ",tFilePath TEXT NOT NULL"
								  + ",tMemo TEXT"
								  + ",tPlayTime TEXT"
								  + ",iTimes INTEGER"
								  + ",PRIMARY KEY(tFilePath))";

					command.ExecuteNonQuery();
				}
				conectionInstance.Close();
			}
		}
	}

	/// <summary>
	/// Uses the same database file, path logic and existence check as CreateDB; only the second
	/// table it creates is different.
	/// </summary>
	public sealed class CreateDBFlash {
		const string WorkDBName = nameof(AdultSlicer);

		public string GetConnectionString() {
			return "Data Source=" + GetFilePath();
		}

		string GetFilePath() {
			string appdataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\UsakoDX\AdultSlicer\Database\";
			Directory.CreateDirectory(appdataPath);

			return appdataPath + WorkDBName + ".db"; // create if not exists
		}

		bool IsTable(string db_table) {

			bool ret = true;

			using (var conectionInstance = new SqliteConnection(GetConnectionString())) {
				conectionInstance.Open();
				using (var command = conectionInstance.CreateCommand()) {
					command.CommandText = "select count(*) from sqlite_master where type='table' and name='" + db_table + "';";

					using (SqliteDataReader rd = command.ExecuteReader()) {
							rd.Read();
							
							int recordcount = Convert.ToInt32(rd["count(*)"].ToString());
							if (recordcount == 0) {
								ret = false;
							}
							else {
								ret = true;
							}
					}

				}
				conectionInstance.Close();
			}
			return ret;
		}
		/// <summary>
		/// Same schema as CreateDB.CreateTblFilesList; whichever runs first creates the table, and
		/// the other then returns at the IsTable check.
		/// </summary>
		public void CreateTblFilesList() {
			string connectionString = GetConnectionString();

			if (IsTable("TblFilesList"))
				return;

			using (SqliteConnection conectionInstance = new SqliteConnection(connectionString)) {
				conectionInstance.Open();
				using (SqliteCommand command = conectionInstance.CreateCommand()) {
					command.CommandText =
									  "CREATE TABLE TblFilesList(" +
									   " bEffective Bool NOT NULL"
									  + ",iFavorite INTEGER NOT NULL"
									  + ",tTitle TEXT NOT NULL"
									  + ",tFilePath TEXT NOT NULL"
									  + ",tMemo TEXT"
									  + ",PRIMARY KEY(tFilePath))";


					command.ExecuteNonQuery();
				}
				conectionInstance.Close();
			}
		}
		public void CreateTblMovieListFlash() {
			string connectionString = GetConnectionString();

			if (IsTable("TblMovieListFlash"))
				return;


			using (SqliteConnection conectionInstance = new SqliteConnection(connectionString)) {
				conectionInstance.Open();
				using (SqliteCommand command = conectionInstance.CreateCommand()) {
					// Every column except tPlayTime is NOT NULL, so an insert into this table must
					// supply all of the others, including the eight image columns tImg0 to tImg7.
					command.CommandText =
								  "CREATE TABLE TblMovieListFlash(" +
								   " bEffective BOOL NOT NULL"
								  + ",tEffective TEXT NOT NULL"
								  + ",iFavorite INTEGER NOT NULL"
								  + ",tFavorite TEXT NOT NULL"
								  + ",tTitle TEXT NOT NULL"
								  + ",tTitleExtended TEXT NOT NULL"
								  + ",tFilePath TEXT NOT NULL"
								  + ",tMemo TEXT NOT NULL"
								  + ",iWidth INTEGER NOT NULL"
								  + ",iHeight INTEGER NOT NULL"
								  + ",tImg0 TEXT NOT NULL"
								  + ",tImg1 TEXT NOT NULL"
								  + ",tImg2 TEXT NOT NULL"
								  + ",tImg3 TEXT NOT NULL"
								  + ",tImg4 TEXT NOT NULL"
								  + ",tImg5 TEXT NOT NULL"
								  + ",tImg6 TEXT NOT NULL"
								  + ",tImg7 TEXT NOT NULL"
								  + ",tUpdateDate TEXT NOT NULL"
								  + ",tCreateDate TEXT NOT NULL"
								  + ",rSize REAL NOT NULL"
								  + ",tLength TEXT NOT NULL"
								  + ",tPlayTime TEXT"
								  + ",iTimes INTEGER NOT NULL"
								  + ",PRIMARY KEY(tFilePath))";

					command.ExecuteNonQuery();
				}
				conectionInstance.Close();
			}

		}
	}
}
