/*
 * Holds the SQL text the game uses. The table-creation statements are run in order by DBManager at
 * startup, and the templates with # placeholders are filled by parser before being passed to
 * DBConnect.query.
 */
using UnityEngine;

public class Query  {
	private static Query root ;
	
	public string[] STR_CREATE_TABLES ={
		"CREATE TABLE IF NOT EXISTS `user` (  `id` INTEGER PRIMARY KEY ASC AUTOINCREMENT NOT NULL,  `is_login` Boolean NOT NULL DEFAULT 0,  `last_score` String NOT NULL,  `mute` Boolean NOT NULL DEFAULT 0)"		
	};
	
	public Query(){
		root = this;
	}
	
	public static Query instance { 
		get { 
			if(root==null){
				root = new Query();
			}
			return root; 
		} 
	} 
	
	public static string STR_INSERT_INIT_USERDATA = "INSERT INTO user (is_login, last_score) values (#, '#');";
	public static string STR_SELECT_ALL_USERDATA = "SELECT * FROM user where id = 1;";
	
	public static string STR_UPDATE_IS_LOGIN = "UPDATE user SET is_login = # where id = 1;";
	public static string STR_UPDATE_SCORE = "UPDATE user SET last_score = '#' where id = 1;";
	public static string STR_UPDATE_MUTE = "UPDATE user SET mute = # where id = 1;";
	
		


	/// <summary>
	/// 쿼리문을 파라메터로 셋팅하여 리턴합니다.
	/// </summary>
	/// <param name="query">Query.</param>
	/// <param name="properties">Properties.</param>
	public static string parser(string query, string[] properties){
		// Splitting on # gives one more piece than there are placeholders. For example, "SET mute
		// = # where id = 1;" splits into two pieces, so exactly one property is needed.
		string[] splitArr = query.Split( new char[] {'#'} );
		string response = splitArr[0];
		
		if((splitArr.Length-1) != properties.Length){
			throw new System.ArgumentException("쿼리와 변수 값이 일치하지 않습니다. ", "query field.length="+(splitArr.Length-1)+", arg.length="+properties.Length);
		}
		
		for(int i=1; i<splitArr.Length; i++){
			// Single quotes are doubled so that it's becomes it''s inside a quoted SQL literal; a
			// null property inserts nothing.
			string value = properties[i-1] != null ? properties[i-1].Replace("'", "''") : null;
			response += value+splitArr[i];
		}
		
		return response;
	}
}
