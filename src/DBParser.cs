/*
 * Converts a MySQL table-creation script into SQLite syntax and splits it into per-table
 * statements. parsingMySqlToSqlLite walks the script line by line, drops MySQL-only lines,
 * rewrites types and comments through StringUtils, and joins the kept lines with "\n\r".
 * getListMakeTableScript cuts that text at each CREATE TABLE and puts a DROP TABLE IF EXISTS
 * before each table script.
 */
using UnityEngine;
using System.Collections.Generic;

public class DBParser {

	private static DBParser root;

	/// <summary>
	/// Each construction replaces the shared instance, so instance returns the most recently built
	/// object.
	/// </summary>
	public DBParser () {
		root = this;
	}
	public static DBParser instance {
		get {
			if (root == null) {
				root = new DBParser ();
			}
			return root;
		}
	}

	/*
	 * change Mysql DataBase MakeScript to SQLiteDataBase MakeScript
	*/
	public string parsingMySqlToSqlLite(TextAsset dbFile){
		string replaceDB = string.Empty;
		string line = string.Empty;

		System.IO.Stream filestream = new System.IO.MemoryStream (dbFile.bytes);
		System.IO.TextReader reader = new System.IO.StreamReader (filestream);

		while( (line = reader.ReadLine() ) != null  ) {
			int start = 0;
			int end = 0;

			// A line containing any of these MySQL-only markers anywhere is blanked, and the empty
			// check below then skips it.
			if (line.IndexOf("SET ") > -1) {
				line = string.Empty;
			} else if (line.IndexOf("-- ") > -1) {
				line = string.Empty;
			} else if (line.IndexOf("DROP TABLE ") > -1) {
				line = string.Empty;
			} else if (line.IndexOf("ENGINE = ") > -1) {
				line = string.Empty;
			} else if (line.IndexOf("CREATE SCHEMA ")  > -1) {
				line = string.Empty;
			} else if (line.IndexOf("USE ")  > -1) {
				line = string.Empty;
			} else if (line.IndexOf("INT NOT NULL AUTO_INCREMENT") > -1) {
				line = StringUtils.instance.replaceText(line, "INT NOT NULL AUTO_INCREMENT", "INTEGER PRIMARY KEY ASC AUTOINCREMENT NOT NULL");
			} else if (line.IndexOf("PRIMARY KEY (`") > -1) {

				// A primary key line closes the table. The output is cut back to before its last
				// comma, which removes the previous column's trailing comma, and a lone ")" is
				// appended instead.
				if( (start = replaceDB.LastIndexOf (",")) > -1 ){
					replaceDB = replaceDB.Substring (0, start);
				}
				line = ")";
			} 

			if( (end = line.IndexOf ("'.'")) > -1 ) {
				start = line.LastIndexOf(" ", end);
				if (start > -1) {
					line = line.Substring (0, start) + " " + line.Substring (end + "'.'".Length);
				}
			}

			// Truncates at COMMENT but keeps a trailing comma, e.g. "`name` VARCHAR(45) COMMENT
			// 'x'," becomes "`name` VARCHAR(45) ,".
			if( (start = line.IndexOf ("COMMENT")) > -1 ) {
				string comma = string.Empty;
				line = line.TrimEnd();
				if (line [line.Length - 1].Equals (',')) {
					comma = ",";
				}

				line = line.Substring (0, start) + comma;
			}

			string[] temp = System.Text.RegularExpressions.Regex.Split(line, "/*");
			for (int i = 0; i < temp.Length; i++) {
				if ((start = line.IndexOf ("/*")) > -1) {
					end = line.IndexOf ("*/", start);
					if (end > -1) {
						line = line.Substring (0, start) + line.Substring (end + "*/".Length);
					} else {
						line = line.Substring (0, start);
					}
				}
			}

			if ((start = line.IndexOf ("*/")) > -1) {
				end = line.IndexOf ("/*");

				if (end == -1 || start < end) {
					line = line.Substring (start + "*/".Length);
				}
			}
			
			if (!line.Equals(string.Empty)) {



				// A nullable INT column loses NULL and the whole line is uppercased, e.g. "`x` INT
				// NULL," becomes "`X` INT ,".
				if (line.ToUpper().IndexOf (" NOT NULL") < 0 && line.ToUpper().IndexOf (" NULL") > -1 && line.ToUpper().IndexOf (" INT ") > -1) {
					line = System.Text.RegularExpressions.Regex.Replace (line.ToUpper (), " NULL", " ", System.Text.RegularExpressions.RegexOptions.Singleline);
				}

				// Only the first match per line is replaced, case-insensitively, e.g. VARCHAR(45)
				// becomes String.
				line = StringUtils.instance.replaceStartWordToEndWord (line, "VARCHAR(", ")", "String");
				line = StringUtils.instance.replaceStartWordToEndWord (line, "TINYINT(", ")", "Boolean");







				line = System.Text.RegularExpressions.Regex.Replace (line, "MEDIUMTEXT", "Number", System.Text.RegularExpressions.RegexOptions.Singleline);
				line = System.Text.RegularExpressions.Regex.Replace (line, "BIGINTEGER", "INTEGER", System.Text.RegularExpressions.RegexOptions.Singleline);

				replaceDB = replaceDB + "\n\r" + line;
			}
		}

		return replaceDB;
	}

	public List<string> getListMakeTableScript (string query) {

		List<string> result = new List<string> ();

		// The uppercased split has one more piece than there are CREATE TABLE occurrences, which
		// sets the loop count.
		string[] string_List = System.Text.RegularExpressions.Regex.Split( query.ToUpper(), "CREATE TABLE");  

		for(int i=0; i < string_List.Length-1; i++)
		{
			int start = query.IndexOf ("CREATE TABLE");
			int end = query.IndexOf("CREATE TABLE", start + "CREATE TABLE".Length);

			string deleteTable_MakeScript = string.Empty;
			if (end > -1) {
				// The cut stops one character before the next CREATE TABLE, dropping a separator
				// such as a line break, and the remainder is kept for the next pass.
				deleteTable_MakeScript = query.Substring (start, end - start - 1);
				query = query.Substring (end);
			} else {
				deleteTable_MakeScript = query.Substring (start);
			}


			start = deleteTable_MakeScript.IndexOf ("`");
			end = deleteTable_MakeScript.IndexOf ("`", start + 1);

			// The name is the first backtick-quoted token, backticks included, giving e.g. "DROP
			// TABLE IF EXISTS `user` ;".
			string tableName = deleteTable_MakeScript.Substring (start, end - start + 1);
			result.Add ("DROP TABLE IF EXISTS " + tableName + " ;");
			result.Add (deleteTable_MakeScript);
		}

		return result;
	}
}
