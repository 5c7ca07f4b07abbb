/*
 * Drives the home screen. It activates Play Games off Windows, waits for the local database and
 * reads the stored user row to restore login, best score and mute. Tapping the start button loads
 * the game scene. Login is recorded in the database before authenticating, so later launches with
 * that flag sign in automatically.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Data;
using System;

public class HomeScreenManager : MonoBehaviour {
	static HomeScreenManager root;
	public GameObject startBtn;
	
	public Button googleLoginBtn;
	public Text debugText;
	
	public static HomeScreenManager instance {
		get {
			return root;
		}
	}
	
	// Use this for initialization
	void Awake () {
		if (root == null) {
			root = gameObject.GetComponent<HomeScreenManager>();
		}
		if( Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsWebPlayer ) {
			googleActivate();
		}
	}
	// Use this for initialization
	void Start () {
		StartCoroutine(getInitData());
	}
	
	// Update is called once per frame
	void Update () {
		if( (Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)) ) {
			Vector3 pos = new Vector3();
			if( Input.GetMouseButton(0) ) pos = Input.mousePosition;
			if( Input.touchCount > 0 ) { 
				if( Input.GetTouch(0).phase == TouchPhase.Began ) {
					pos = Input.GetTouch(0).position;
				}
			}
            
			RaycastHit hit;
			if (Physics.Raycast(Camera.main.ScreenPointToRay(pos), out hit, Mathf.Infinity)) {
				if(hit.transform.gameObject == startBtn) {
					SoundManager.instance.playSound(SoundManager.SOUND_TYPE.CLICK);
					Application.LoadLevel("game");
				}
			}
		}
		
		// Hides the login button once sign-in succeeds, including sign-ins started from the stored
		// flag.
		if( Social.localUser.authenticated && googleLoginBtn != null && googleLoginBtn.gameObject.activeInHierarchy ) {
			googleLoginBtn.gameObject.SetActive(false);
		}
	}
	
	void googleActivate() {
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration
				.Builder().Build();
		
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		GooglePlayGames.PlayGamesPlatform.Activate();
	}
	
	public void googleLogin() {
		SoundManager.instance.playSound(SoundManager.SOUND_TYPE.CLICK);
		DBConnect.instance.query(Query.parser(Query.STR_UPDATE_IS_LOGIN, new string[]{"1"}));
		googleAuth();
	}
	
	/// <summary>
	/// Hides the login button during the attempt and shows it again only on failure.
	/// </summary>
	void googleAuth() {
		if( googleLoginBtn != null && googleLoginBtn.gameObject.activeInHierarchy ) {
			googleLoginBtn.gameObject.SetActive(false);
		}
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
			} else {
				if( googleLoginBtn != null && !googleLoginBtn.gameObject.activeInHierarchy ) {
					googleLoginBtn.gameObject.SetActive(true);
				}
			}
		});
	}
	
	void onInvitation(GooglePlayGames.BasicApi.Multiplayer.Invitation inv, bool shouldAutoAccept) {
	}
	
	void onNotifications() {
	}
	
	/// <summary>
	/// Once the text is longer than 30 characters the next message replaces it, and otherwise the
	/// message is appended on a new line.
	/// </summary>
	public void debug(string str) {
		if( debugText ) {
			if( debugText.text.Length > 30 ) {
				debugText.text = str;
			} else {
				debugText.text += "\n" + str;
			}
		}
	}
	
	/// <summary>
	/// Polls each frame until the connection exists and DBManager is ready.
	/// </summary>
	IEnumerator getInitData() {
		while( DBConnect.instance.conn == null || !DBManager.instance.ready ) {
			yield return null;
		}
		
		callInitData();
	}
	
	void callInitData() {
		DBConnect.instance.onCompleteExecute += onCompleteSelect;
		DBConnect.instance.query(Query.STR_SELECT_ALL_USERDATA);
	}
	
	/// <summary>
	/// Unsubscribes first so replies to later queries don't reach this handler. A row whose id is
	/// not "1" ends the method at once, skipping the remaining columns and rows. On an empty table,
	/// a default row is inserted with login off and an encoded zero score, and the select runs
	/// again with this handler subscribed.
	/// </summary>
	void onCompleteSelect(DataTable records) {
		DBConnect.instance.onCompleteExecute -= onCompleteSelect;
		foreach (DataRow row in records.Rows)
		{
			for( int i = 0;i < row.ItemArray.Length; i++ ) {
				object data = row.ItemArray[i];
				if( records.Columns[i].ToString().Equals("id") && !data.ToString().Equals("1")) {
					return;
				} else if( records.Columns[i].ToString().Equals("is_login") ) {
					if( data.ToString().Equals("True") ) {
						googleAuth();
					} else if( googleLoginBtn != null && !googleLoginBtn.gameObject.activeInHierarchy ) {
						googleLoginBtn.gameObject.SetActive(true);
					}
				} else if( records.Columns[i].ToString().Equals("last_score") ) {
					// The stored score is decoded with SecurityManager.getInt, matching the
					// encoding used when saving.
					StartCoroutine(setLastScore(SecurityManager.getInt(data.ToString())) );
				} else if( records.Columns[i].ToString().Equals("mute") ) {
					GlobalSoundManager.instance.mute = data.ToString().Equals("True");
					SoundManager.instance.mute = GlobalSoundManager.instance.mute;
					SoundManager.instance.playSound(SoundManager.SOUND_TYPE.BG);
				}
			}
		}
		
		if( records.Rows.Count < 1 ) {
			DBConnect.instance.query(Query.parser(Query.STR_INSERT_INIT_USERDATA, new string[]{"0", SecurityManager.setInt(0)}));
			DBConnect.instance.onCompleteExecute += onCompleteSelect;
			DBConnect.instance.query(Query.STR_SELECT_ALL_USERDATA);
		}
	}
	
	/// <summary>
	/// Keeps the score in ScoreDataManager at once and copies it to ScoreManager when that instance
	/// exists.
	/// </summary>
	IEnumerator setLastScore(int score) {
		ScoreDataManager.instance.lastScore = score;
		while( ScoreManager.instance == null ) yield return null;
		ScoreManager.instance.lastScore = ScoreDataManager.instance.lastScore;
	}
}
