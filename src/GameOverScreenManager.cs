/*
 * Shows and hides the game-over screen. Making it visible starts a delayed score save and sets the
 * ranking button by sign-in state, and tapping the restart button restarts the round through
 * GameManager. A new best score is written to the local database and reported to the leaderboard.
 */
using UnityEngine;
using System.Collections;

public class GameOverScreenManager : MonoBehaviour {
	static GameOverScreenManager root;
	public GameObject restartBtn;
	public GameObject rankingBtn;
	public GameObject gameOverScoreGage;
	
	public static GameOverScreenManager instance {
		get {
			return root;
		}
	}
	
	// Use this for initialization
	void Awake () {
		if (root == null) {
			root = gameObject.GetComponent<GameOverScreenManager>();
		}
	}
	
	/// <summary>
	/// Both showing and hiding refresh the ranking button.
	/// </summary>
	public bool visible {
		get { 
			return gameObject.activeInHierarchy;
		}
		set { 
			gameObject.SetActive(value);
			
			if( value ) {
				StartCoroutine(saveScore());
			}
			if( rankingBtn ) {
				rankingBtn.SetActive(Social.localUser.authenticated);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Unity skips Update while this object is inactive, so taps count only while the screen is
		// shown, and a beginning touch overrides the mouse position.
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
				if(hit.transform.gameObject == restartBtn) {
					SoundManager.instance.playSound(SoundManager.SOUND_TYPE.CLICK);
					GameManager.instance.restart();
				}
			}
		}
	}
	
	/// <summary>
	/// Waits 1.5 s, then shows the round score. Only a score above the stored best is saved,
	/// encoded with SecurityManager.setInt, and reported, and a successful report opens the
	/// leaderboard.
	/// </summary>
	IEnumerator saveScore() {
		yield return new WaitForSeconds(1.5f);
		
		gameOverScoreGage.GetComponent<ScoreGage>().score = ScoreManager.instance.score;
		if( ScoreManager.instance.lastScore < ScoreManager.instance.score ) {
			ScoreManager.instance.lastScore = ScoreManager.instance.score;
			
			DBConnect.instance.query(Query.parser(Query.STR_UPDATE_SCORE, new string[]{SecurityManager.setInt(ScoreManager.instance.score)}));
			
			if( Social.localUser.authenticated ) {
				Social.ReportScore(ScoreManager.instance.score, GameIdManager.instance.ID_READER_BOARD, (bool success) => {
					if( success ){
						GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(GameIdManager.instance.ID_READER_BOARD);
					}
				});
			}
		}
	}
	
	/// <summary>
	/// Button handler that reports the current score and opens the leaderboard on success, doing
	/// nothing without sign-in.
	/// </summary>
	public void googleRanking() {
		SoundManager.instance.playSound(SoundManager.SOUND_TYPE.CLICK);
		if( Social.localUser.authenticated ) {
			Social.ReportScore(ScoreManager.instance.score, GameIdManager.instance.ID_READER_BOARD, (bool success) => {
				if( success ){
					GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(GameIdManager.instance.ID_READER_BOARD);
				}
			});
		}
	}
}
