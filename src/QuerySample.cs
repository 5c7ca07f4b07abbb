/*
 * Once DBConnect has a connection, inserts an initial user row, then selects user 1 and logs each
 * column of the result. Each step subscribes its handler before querying and removes it inside
 * that handler, so the two handlers run in sequence.
 */
using UnityEngine;
using System.Data;

using GoogleMobileAds.Api;

public class QuerySample : MonoBehaviour {

	bool runable;
	
	// Use this for initialization
	void Start () { 
	}
	
	// Update is called once per frame
	void Update () {
		// runable makes the insert happen only once, on the first frame after openDB has created
		// the connection.
		if(!runable && DBConnect.instance.conn != null){
			runable = true;
			DBConnect.instance.onCompleteExecute += onCompleteInsert ;
			
			DBConnect.instance.query( Query.parser( Query.STR_INSERT_INIT_USERDATA, new string[] {"0", SecurityManager.setInt(0)} ) );	
		}
	}
	
	void onCompleteInsert(DataTable records){
		DBConnect.instance.onCompleteExecute -= onCompleteInsert ; 
		DBConnect.instance.onCompleteExecute += onCompleteSelect ;
		
		DBConnect.instance.query( Query.STR_SELECT_ALL_USERDATA );	
	}
	
	void onCompleteSelect(DataTable records){
		DBConnect.instance.onCompleteExecute -= onCompleteSelect ;
		
		Debug.Log("------>>>>>count="+records.Rows.Count);
		foreach(DataRow row in records.Rows){
			
			for(int i=0; i<row.ItemArray.Length; i++){
				object item = row.ItemArray[i];
				Debug.Log( records.Columns[i] +":"+item.ToString());
			}
			
		}
	}
	
	
	
}
