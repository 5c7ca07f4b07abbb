/*
 * Wraps one SQLite connection in a lazily created shared instance and runs text queries
 * synchronously, copying each result into a DataTable. openDB must run before query, because query
 * opens and closes the connection that openDB built. Results come back only through
 * onCompleteExecute, which every caller shares, so callers subscribe before querying and
 * unsubscribe in their handler.
 */
using UnityEngine;
using Mono.Data;
using System.Text.RegularExpressions;
using System.Data;
using Mono.Data.Sqlite;  

public class DBConnect {
		
	public delegate void OnCompleteExecute(DataTable records) ;

	public event OnCompleteExecute onCompleteExecute ;


	private static DBConnect root ;

	public DBConnect(){
		// Any constructed instance becomes the shared one.
		root = this;
	}

	public static DBConnect instance { 
		get { 
			if(root==null){
				root = new DBConnect();
			}
			return root; 
		} 
	} 
	
	private string m_dbPath = string.Empty;    

	protected IDbConnection dbConn;

	public IDbConnection conn{
		get { return dbConn; }
	}
	
	public string path{
		get { return m_dbPath; }
		set { 
			m_dbPath = value; 
		}
	}
	
	
	public void openDB(string path){    
		// path keeps the bare file name. Every branch builds the same string, so game.db becomes
		// URI=file:<persistentDataPath>/game.db.
		this.path = path;
		switch (Application.platform) {
			case RuntimePlatform.Android :{
				path = "URI=file:" + Application.persistentDataPath + "/" + path;
			}
			break;
			case RuntimePlatform.IPhonePlayer :{
				path = "URI=file:" + Application.persistentDataPath + "/" + path;
			}
			break;
			default :{
				path = "URI=file:" + Application.persistentDataPath + "/" + path;
				
			}
			break;
		}
		
		Debug.Log("openDb = "+path);

        dbConn = new SqliteConnection(path);   
	}
	
	
	public void query(string queryStr){    
		
		Debug.Log("--->query="+queryStr);
		
		// Removes every backtick, so `user` reaches SQLite as user.
		queryStr = Regex.Replace( queryStr, "`", string.Empty, RegexOptions.Singleline);

		DataTable tableResult = new DataTable();
		dbConn.Open();    
		IDbCommand dbCmd = dbConn.CreateCommand();    
		try {
			dbCmd.CommandText = queryStr;    
			IDataReader reader = dbCmd.ExecuteReader();    
			using (reader) {    
				int count = 0;  

				while (reader.Read()) { 

					object[] row = new object[reader.FieldCount];
					for(int i=0; i<reader.FieldCount;i++){
						row[i] = reader.GetValue(i);
						// Columns are named from the first row only, so a query that returns no
						// rows gives a table with no columns.
						if(count ==0){
							tableResult.Columns.Add( reader.GetName(i) );
						}
					}	
					
					tableResult.Rows.Add( row );
					count ++;
				}    
			}    
			reader.Close ();    
			reader = null;    
		} finally {
			// A failed query still releases the command and closes the connection, so the next
			// query can open it again.
			dbCmd.Dispose ();    
			dbCmd = null;    

			dbConn.Close();    
		}
		

			
		// Fires after the connection is closed, and does not fire if the query throws.
		if(onCompleteExecute!=null){
			onCompleteExecute(tableResult);
		}
	}

	
	
	private string getiPhoneDocumentsPath()   {    
		return Application.dataPath.Substring(0, Application.dataPath.Length- 5);
	}
	
	
	public void createDB(string path){    
		openDB(path);

	}
}
