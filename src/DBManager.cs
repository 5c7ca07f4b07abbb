/*
 * Reads dbfile.cfg from streaming assets at startup and takes the database name from it. It then
 * opens that database through DBConnect and runs each table-creation statement from Query in turn,
 * setting ready after the last one completes. On the Windows player and in the editor the file is
 * read through FileUtils events; on other platforms it is fetched with WWW in a coroutine. In the
 * editor the current DBConnect path is also written back into the config file. m_loadingCfgFile
 * blocks a second load while one is in progress.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Data;
using System;


public class DBManager : MonoBehaviour {
	private static DBManager root ;
	
	/// <summary>
	/// Stays null until the first DBManager's Awake runs; later instances do not replace it.
	/// </summary>
	public static DBManager instance { 
		get { 
			return root; 
		} 
	} 

	public bool ready = false;
		
	private string m_dbName = string.Empty;

	public string dbName{
		get{ return m_dbName; }
		set{ m_dbName = value; }
	}
	
	private string m_dbConfigStrData = string.Empty;
	
	public string dbConfigStrData{
		get{ return m_dbConfigStrData; }
		set{ m_dbConfigStrData = value; }
	}

	private bool m_loadingCfgFile;
	public bool loadingCfgFile{
		get{
			return m_loadingCfgFile;
		}
		set{
			m_loadingCfgFile = value;
		}
	}

	private int m_autoCreateTableCount ;

	void Awake(){
		if(root==null){
			root = gameObject.GetComponent<DBManager>();
		}
		m_loadingCfgFile = false;
		loadCfg();
	}

	public void loadCfg(){

		// Returns at once while a load is in progress. The flag is cleared when the success
		// handler finishes or when an error is reported.
		if(!m_loadingCfgFile){
			m_loadingCfgFile = true;
			string fullPath = getStreamingAssetsPath()+"dbfile.cfg";
			
			Debug.Log("fullPath=" + fullPath);

			Debug.Log("Application.platform="+Application.platform);
			switch (Application.platform) {
				case RuntimePlatform.WindowsPlayer :
				{
					// The handlers are attached before the read starts, and whichever handler runs
					// detaches both, so repeated loads do not stack subscriptions.
					FileUtils.instance.onSuccessFileLoaded += onCompleteFileLoaded;
					FileUtils.instance.onFailFileLoaded += onErrorFileLoaded;
					FileUtils.instance.getTextFileDataToString(fullPath);
				}
				break;
				case RuntimePlatform.WindowsEditor :
				{
					FileUtils.instance.onSuccessFileLoaded += onCompleteFileLoaded;
					FileUtils.instance.onFailFileLoaded += onErrorFileLoaded;
					FileUtils.instance.getTextFileDataToString(fullPath);
				}
				break;
				default :{
					StartCoroutine( loadFile(fullPath) );
				} break;
			}
		}
		
	}
	
	IEnumerator loadFile(string fullPath) {
		// Wait for the Caching system to be ready
		while (!Caching.ready) {
			yield return null;
		}
		
		// WWW is used here because on Android the folder is a jar URL inside the package, which
		// the File APIs used by saveCfg cannot open.
		using (WWW asset = new WWW(fullPath )) {
			yield return asset;
			if (asset.error != null) {
				Debug.Log ("error->"+asset.error.ToString () );
				// Only the error path clears the flag here; on success, onCompleteFileLoaded
				// clears it.
				m_loadingCfgFile = false;
			}else{
				
				string data = asset.text;
				
				onCompleteFileLoaded(data);
			}
		}
	}
	
	
	public static string getStreamingAssetsPath(){
		string streamingAssetsPath;
		switch (Application.platform) {
			case RuntimePlatform.Android :
			{
				streamingAssetsPath = "jar:file://" + Application.dataPath + "!/assets/";
			}
			break;
			case RuntimePlatform.IPhonePlayer :
			{
				streamingAssetsPath = Application.dataPath+"/Raw/" ;
			}
			break;
			case RuntimePlatform.WindowsPlayer :
			{
				streamingAssetsPath = Application.dataPath + "/StreamingAssets/";	
			} break;
			case RuntimePlatform.WindowsEditor :
			{
				streamingAssetsPath = Application.dataPath + "/StreamingAssets/";
			} break;
			default :
			{
				streamingAssetsPath = Application.dataPath + "/StreamingAssets/";
			}
			break;
		}
		return streamingAssetsPath;
	}

	void onCompleteFileLoaded(string data){
		FileUtils.instance.onSuccessFileLoaded -= onCompleteFileLoaded;
		FileUtils.instance.onFailFileLoaded -= onErrorFileLoaded;

		dbConfigStrData = data;
		
		// The file is parsed only when no name is set yet. Otherwise it is rewritten from
		// DBConnect's current path, if one exists.
		if(dbName.Equals(string.Empty)){
			int pos1 = dbConfigStrData.IndexOf("databaseName=");
			// For data databaseName=game.db&\n, pos1 is 0 and moves to 13 after skipping the key,
			// pos2 is 20, and dbName becomes game.db.
			int pos2 = pos1 > -1 ? dbConfigStrData.IndexOf("&",pos1) : -1;
			
			if(pos1 > -1){
				pos1 += "databaseName=".Length;
				
				dbName = dbConfigStrData.Substring(pos1, pos2-pos1);
				
				
				//크리에이트 디비
				//디비네임으로 디비가 이미 만들어져 있으면 건너뛰고,
				//아니라면 크리에이트 테이블 실행.
				
				if (Application.isPlaying) {
					if(!dbName.Equals(string.Empty)){
						DBConnect.instance.openDB(dbName);

						// Starts a chain: query reports only through the event, so
						// onCompleteCreateTable runs the next statement each time one finishes.
						if( Query.instance.STR_CREATE_TABLES.Length > 0 ){

							m_autoCreateTableCount = 0;
							DBConnect.instance.onCompleteExecute += onCompleteCreateTable;
							DBConnect.instance.query( Query.instance.STR_CREATE_TABLES[m_autoCreateTableCount] );
						}
					}else{
						throw new System.Exception("There is no database name in config.cfg file!!");
					}
				}else{
					// Outside play mode the config is rewritten only when the file held an empty
					// name.
					if(dbName.Equals(string.Empty)){
						saveCfg();
					}
				}
				
			}			
		}else{
			if(!DBConnect.instance.path.Equals(string.Empty)){
				saveCfg();
			}else{
				Debug.Log("->유니티 툴에서 디비를 생성하세요.");
			}
		}
		
		m_loadingCfgFile = false;
	}
	
	void onErrorFileLoaded(string error){
		FileUtils.instance.onFailFileLoaded -= onErrorFileLoaded;
		FileUtils.instance.onSuccessFileLoaded -= onCompleteFileLoaded;

		Debug.Log("error = "+error);
		if(!DBConnect.instance.path.Equals(string.Empty)){
			if(!DBConnect.instance.path.Equals(string.Empty)){
				saveCfg();
			}else{
				Debug.Log("->유니티 툴에서 디비를 생성하세요.");
			}
		}
		m_loadingCfgFile = false;
	}


	/// <summary>
	/// Writes databaseName=&lt;path&gt;&amp; into the project's StreamingAssets/dbfile.cfg,
	/// creating the folder first if it is missing. The value is DBConnect's bare file name, not the
	/// connection string.
	/// </summary>
	public void saveCfg(){
		
		if(!Application.isEditor) return ;


		string streamingAssetsPath = Application.dataPath + "/StreamingAssets/";
				

		if(!Directory.Exists(streamingAssetsPath) ){
			Directory.CreateDirectory(streamingAssetsPath );
			Debug.Log("File.Exists(dataPath+/StreamingAssets)="+Directory.Exists(streamingAssetsPath) );
		}
		
		string savePath = streamingAssetsPath + "dbfile.cfg";

		// A new file gets only the name entry. An existing file keeps its other text, and only the
		// value between databaseName= and the next & is replaced.
		if(!File.Exists( savePath) ){

			FileStream file = new FileStream( savePath, FileMode.Create );    
			
			TextWriter tw = new StreamWriter(file );
			tw.Write("databaseName="+DBConnect.instance.path+"&\n"); 
			tw.Close(); 
			file.Close ();
		}else{
			string data = dbConfigStrData;
			if(data.Equals(string.Empty)){
				data = "databaseName="+DBConnect.instance.path+"&\n";
			}else{		
				// With data databaseName=old.db&x=1 and path new.db, pos1 is 13, pos2 is 19, and
				// the result is databaseName=new.db&x=1.
				int pos1 = data.IndexOf("databaseName=")+("databaseName=").Length;
				int pos2 = data.IndexOf("&",pos1);
				data = data.Substring(0,pos1) + DBConnect.instance.path + data.Substring(pos2);
				
			}
			
			
			FileStream file = new FileStream( savePath, FileMode.Create );
			TextWriter tw = new StreamWriter(file );
			tw.Write(data); 
			tw.Close(); 
			file.Close ();
		}
	}

	/// <summary>
	/// Runs once for each finished statement, and the counter indexes the next statement to run.
	/// After the last statement the handler unsubscribes itself and marks the manager ready.
	/// </summary>
	void onCompleteCreateTable(DataTable records){
		
		m_autoCreateTableCount ++ ;
		
		if(m_autoCreateTableCount < Query.instance.STR_CREATE_TABLES.Length ){
			DBConnect.instance.query( Query.instance.STR_CREATE_TABLES[m_autoCreateTableCount] );
		}else{

			DBConnect.instance.onCompleteExecute -= onCompleteCreateTable;
			ready = true;

			Debug.Log("----->onComplete crateDatabse !!!!!!!!!!");
		}
	}
}
