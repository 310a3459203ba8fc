/*
 * Finds the database file, creating its folder and an empty AdultSlicer.db when they are missing,
 * and wraps the path in a connection string. The three helpers format a value followed by a comma,
 * or wrap text in double quotes.
 */
using System;
using System.IO;

namespace AdultSlicer.Models {
	public sealed class DB {
		string DB実数カンマ(double 文字列) {
			return 文字列.ToString() + ",";
		}

		string DB整数カンマ(int 文字列) {
			return 文字列.ToString() + ",";
		}

		string DB文字だけ(string 文字列) {
			return "\"" + 文字列 + "\"";
		}

		public string GetConnectionString() {
			return "Data Source=" + GetFilePath();
		}

		string GetFilePath() {
			string filePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\UsakoDX\AdultSlicer\Database\";

			Directory.CreateDirectory(filePath);
			filePath += "AdultSlicer.db";

			if (!File.Exists(filePath)) {
				using (File.Create(filePath)) {
				}
			}
			return filePath;
		}
	}
}
