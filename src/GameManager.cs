/*
 * Runs the play loop of the game scene. It places start and end anchors from screen coordinates.
 * Then, on each unpaused frame in START, it moves trees with their paired characters, clouds and
 * coins leftward at a speed that grows over time. New objects spawn at the end anchor, and objects
 * go back to PoolManager once they pass the start anchor. startGame calls reset and switches to
 * START one second later. gameOver switches to OVER, and addScore credits pickups only during
 * START.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameManager : MonoBehaviour {
	static GameManager			root;
	public GameObject 			scoreGage;
	public GameObject 			tabIndicate;
	public enum GameStatus { READY, START, OVER };
	public GameStatus			gameStatus;
	public GameObject			startPosition, endPosition;
	public GameObject			pauseIcon;
	
	
	/// <summary>
	/// makeTreeUnit adds trees and characters in pairs, so the n-th tree from the end belongs with
	/// the n-th character from the end, and makeObstacle relies on this tail alignment.
	/// </summary>
	ArrayList treeList = new ArrayList();
	ArrayList characterList = new ArrayList();
	/// <summary>
	/// Gap in world x that the newest tree must open from the end anchor before another tree
	/// spawns.
	/// </summary>
	public float m_repeatIntervalDistance = 2;
	
	/// <summary>
	/// World units per frame along x, where negative values move objects left. Once per second of
	/// unpaused time, speed grows by gameAccelSpeed until it reaches gameMaxSpeed, so going from
	/// -0.08 to -0.18 takes about 167 steps.
	/// </summary>
	float gameStartSpeed = -0.08f;
	float gameAccelSpeed = 0.0006f;
	float gameMaxSpeed = -0.18f;
	float gameSpeed;
	double m_speedUpdateTime;
	string m_startTime;
	/// <summary>
	/// Y for the next tree, drawn when the previous tree is placed so makeCoinUnit can aim coins
	/// toward it.
	/// </summary>
	float m_nextTreeY;
	/// <summary>
	/// World x per coin gap, measured from the last two characters only while this is still zero.
	/// </summary>
	float m_perXWidth;
	
	ArrayList cloudList = new ArrayList();
	ArrayList coinList = new ArrayList();
	
	float m_cloudZ = 7.0f;
	/// <summary>
	/// Start fills this through bound3D with a screen region, so its width and height hold the far
	/// corner's world x and y, which serve as the cloud spawn x and the upper y bound.
	/// </summary>
	Rect cloudStartPosition = new Rect();
	float m_coinDistanceGap = 1f;
	
	static Dictionary<string, int> gg;
	static Dictionary<string, int> gh;

	
	public enum PivotType {CenterCenter, BottomCenter}
	public static  int MISSION_FAIL = -1;
	public static  int MISSION_SUCCESS = 1;
	
	public static GameManager instance {
		get {
			return root;
		}
	}
	
	// Use this for initialization
	void Awake () {
		if (root == null) {
			root = gameObject.GetComponent<GameManager>();
		}
		Screen.SetResolution((int)Camera.main.pixelWidth, (int)Camera.main.pixelHeight, true);
	}
	
	bool m_pause = false;
	/// <summary>
	/// Ignored unless the game is in START. Setting true pauses at once and opens the pause screen.
	/// Setting false only starts the pause screen's animation if it isn't already running, and
	/// m_pause stays true until onResume runs when that countdown completes.
	/// </summary>
	public bool pause {
		get { return m_pause; }
		set { 
			if( gameStatus != GameStatus.START ) return;
			
			if( m_pause != value) {
				if( value ) {
					m_pause = true;
					PauseScreenManager.instance.open();
				}else {
					if( !PauseScreenManager.instance.animStatus ) {
						PauseScreenManager.instance.startAni();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Subscribed in Start to the pause screen's countdown completion, and it is the code that
	/// clears a pause.
	/// </summary>
	void onResume() {
		m_pause = false;
	}
	
	// Use this for initialization
	void Start () {
		PauseScreenManager.instance.reset();
		PauseScreenManager.instance.onCompleteCountDown += onResume;
		
		if( startPosition == null ) startPosition = new GameObject();
		if( endPosition == null ) endPosition = new GameObject();
		
		// Anchors are set in screen pixels and converted to world points at the camera distance
		// minus the player's z size. Start sits 100 px right of the player's width, and end sits
		// 200 px past the right screen edge.
		Vector3 p = screenTo3D(PlayerManager.instance.size.x + 100, Camera.main.pixelHeight / 2, -Camera.main.transform.position.z - PlayerManager.instance.size.z);
		startPosition.transform.position = p;
		PlayerManager.instance.gameObject.transform.position = startPosition.transform.position;
		
		p = screenTo3D(Camera.main.pixelWidth + 200, Camera.main.pixelHeight / 2, -Camera.main.transform.position.z - PlayerManager.instance.size.z);
		// End keeps the start's z, so objects spawned at the end slide straight toward the start.
		p.z = startPosition.transform.position.z;
		endPosition.transform.position = p;
		
		// The region runs from 200 px left of the screen to 200 px past its right edge, and from
		// mid-height to 100 px below the top, at m_cloudZ behind the anchors.
		cloudStartPosition = bound3D(-Camera.main.transform.position.z + m_cloudZ,  new Rect(-200, Camera.main.pixelHeight/2, Camera.main.pixelWidth + 200, Camera.main.pixelHeight - 100));
		
		ScoreManager.instance.lastScore = ScoreDataManager.instance.lastScore;

		SoundManager.instance.mute = GlobalSoundManager.instance.mute;
		
		startGame();
	}
	
	/// <summary>
	/// Losing focus during play forces a pause, so play resumes only through the pause screen's
	/// countdown.
	/// </summary>
	void OnApplicationPause(bool status) {
		if( gameStatus == GameStatus.START ) {
			if(status) {
				instance.pause = true;
			}
		} else {
			return;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Gravity is zeroed outside play and while paused.
		if( gameStatus != GameStatus.START ) {
			Physics.gravity = new Vector3(0, 0, 0);
			return;
		}
		
		if(!pause) {
			// Time counts only while unpaused, and speed steps once more than a second has passed
			// since the last step.
			startTime += Time.deltaTime;
			if(startTime - m_speedUpdateTime > 1.0f) {
				m_speedUpdateTime = startTime;
				gameSpeed -= gameAccelSpeed;
				// Speeds are negative, so this check caps the magnitude at gameMaxSpeed.
				if(gameMaxSpeed > gameSpeed) {
					gameSpeed = gameMaxSpeed;
				}
			}
			
			if(instance.gameStatus == GameStatus.START) {
				// Any click, or a touch that begins or moves, hides the tap hint for the rest of
				// the round.
				if( (Input.GetMouseButton(0) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved))) ) {
					if( tabIndicate.activeInHierarchy ) {
						tabIndicate.SetActive(false);
					}
				}
			}
			
			Physics.gravity = new Vector2(0, -0.98f);// m/s^2
			
			makeObstacle();
			makeBg();
		} else {
			Physics.gravity = new Vector3(0, 0, 0);
		}
	}
	
	
	/// <summary>
	/// Takes a tree and a character from PoolManager and places the tree at po's x and z, using the
	/// y drawn on the previous call. It then draws the next y between -4.0 and 3.1. The character
	/// sits on the tree, keeps a link to it, and calls onRemoveCharacter when its end animation
	/// completes.
	/// </summary>
	void makeTreeUnit(Vector3 po) {
		
		GameObject tree = PoolManager.instance.tree;
		treeList.Add(tree);
		tree.transform.position = new Vector3(po.x, m_nextTreeY, po.z);
		m_nextTreeY = Random.Range(-40f, 31f) / 10.0f;
		
		GameObject character = PoolManager.instance.character;
		CharacterAnimation ca = character.GetComponent<CharacterAnimation>();
		ca.tree = tree;
		ca.onCompleteEndAnimation += onRemoveCharacter;
		
		characterList.Add(character);
		
		character.transform.position = tree.transform.position;
	}
	
	void makeCloudUnit(float posX) {
		GameObject cloud = PoolManager.instance.cloud;
		cloudList.Add(cloud);
		// The integer Random.Range(0, 3) adds 0, 1 or 2 units of extra depth.
		cloud.transform.position = new Vector3(posX, 
		                                       Random.Range(cloudStartPosition.y,cloudStartPosition.height),
		                                       endPosition.transform.position.z + m_cloudZ + Random.Range(0, 3));
	}
	
	/// <summary>
	/// Places the coin one unit above resultY. Without characters, or while m_perXWidth is zero,
	/// resultY is the next tree's y. Otherwise resultY is one unit above the newest character plus
	/// (xp*10/w)*(yp/w), where w is m_perXWidth, xp is the coin's x distance to that character and
	/// yp is the next tree's height above it. Because w divides twice, its sign cancels. Example: w
	/// = 2, xp = 1 and yp = 3 give 5 * 1.5 = 7.5.
	/// </summary>
	void makeCoinUnit(Vector3 po) {
		GameObject coin = PoolManager.instance.coin;
		
		float resultY = m_nextTreeY;
		float height = 1.0f;
		if( characterList.Count > 0 ) {
			Transform ct = (characterList[characterList.Count - 1] as GameObject).transform;
			float xp = Mathf.Abs(po.x - ct.position.x);
			float yp = m_nextTreeY - ct.position.y;
			
			if( characterList.Count > 1 && m_perXWidth == 0 ) {
				Transform bt = (characterList[characterList.Count - 2] as GameObject).transform;
				m_perXWidth = (bt.position.x - ct.position.x) / m_coinDistanceGap;
			}
			
			if( m_perXWidth != 0 ) {
				resultY = ct.position.y + height + ((xp * 10 / m_perXWidth) * (yp / m_perXWidth));
			}
		}
		
		
		coinList.Add(coin);
		coin.transform.position = new Vector3(po.x, resultY + height, po.z);
	}

	/// <summary>
	/// Spawns at most one tree per frame, up to 7 trees, when none exist or the newest tree has
	/// moved more than m_repeatIntervalDistance left of the end anchor.
	/// </summary>
	void makeObstacle() {
		if( treeList.Count < 7 ) {
			bool isCreate = false;
			if( treeList.Count == 0 ) {
				isCreate = true;
			} else {
				int index = treeList.Count - 1;
				if( endPosition.transform.position.x - (treeList[index] as GameObject).transform.position.x > m_repeatIntervalDistance ) {
					isCreate = true;
				}
			}
			
			if( isCreate ) {
				makeTreeUnit(endPosition.transform.position);
			}
		}
		
		for(int i = treeList.Count -1;i >= 0;i--) {
			GameObject tree = treeList[i] as GameObject;
			tree.transform.Translate(new Vector3(gameSpeed, 0));
			
			GameObject character = null;
			if( characterList.Count > 0 ) {
			
				// Pairs trees and characters from their tails. With 5 trees and 3 characters, tree
				// 4 maps to character 2, tree 2 to character 0, and trees 1 and 0 get -1 and no
				// character.
				int index = characterList.Count - 1 - ((treeList.Count - 1) - i);
				
				if( index >= 0 ) {
					character = characterList[index] as GameObject;
					character.transform.position = tree.transform.position;
					
					// One unit past the start anchor, the character plays its end animation once,
					// and completion returns it through onRemoveCharacter.
					if( character.transform.position.x < startPosition.transform.position.x - 1.0f ) {
						CharacterAnimation ca = character.GetComponent<CharacterAnimation>();
						
						if( !ca.isPlayingEndAni ) {
							ca.playEndAnimation();
						}
					}
				}
			}
			
			// Fifteen units past the start, a paired character is removed at once together with
			// its linked tree, while an unpaired tree goes back to the pool alone.
			if(tree.transform.position.x < startPosition.transform.position.x - (15)) {
				if(character != null ) {
					SoundManager.instance.playSound(SoundManager.SOUND_TYPE.DIE_UNIT);
					onRemoveCharacter(character);
				}else{
					PoolManager.instance.tree = tree;
					treeList.Remove(tree);
				}
			}
		}
		
		// Roughly a 10% chance per frame while fewer than 5 clouds exist, and new clouds enter at
		// the region's far-right x.
		if( (Random.Range(0f, 1000f) < 100) && cloudList.Count < 5 ) {
			makeCloudUnit(cloudStartPosition.width);
		}
		// Iterating from the end lets Remove drop the current cloud without shifting the indices
		// still to visit, and clouds move at a third of the play speed.
		for(int i = cloudList.Count - 1; i >= 0;--i) {
			GameObject cloud = cloudList[i] as  GameObject;
			cloud.transform.Translate(new Vector3(gameSpeed / 3, 0));
			if( cloud.transform.position.x < cloudStartPosition.x ) {
				PoolManager.instance.cloud = cloud;
				cloudList.Remove(cloud);
			}
		}

		// A coin spawns when none exist or when the newest coin is more than m_coinDistanceGap
		// left of the end anchor.
		if(coinList.Count == 0 ||
		   (coinList.Count > 0 && 
		endPosition.transform.position.x - (coinList[coinList.Count - 1] as GameObject).transform.position.x > m_coinDistanceGap)) {
			makeCoinUnit(endPosition.transform.position);
		}
		
		for(int i = coinList.Count -1;i >= 0;i--) {
			GameObject coin = coinList[i] as GameObject;
			coin.transform.Translate(new Vector3(gameSpeed, 0));
			
			if( coin.transform.position.x < startPosition.transform.position.x - (5)) {
				PoolManager.instance.coin = coin;
				coinList.Remove(coin);
			}
		}
	}
	
	/// <summary>
	/// Linear search with Equals, returning -1 when obj is absent.
	/// </summary>
	int findListIndex(ArrayList list, GameObject obj) {
		for(int i = 0;i < list.Count; ++i) {
			if( list[i].Equals(obj) ) return i;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Returns the character, and its linked tree if it still has one, to the pool and drops both
	/// from their lists. Unsubscribing keeps the pooled character from carrying this handler into
	/// its next use, where makeTreeUnit subscribes it again.
	/// </summary>
	void onRemoveCharacter(GameObject character) {
		CharacterAnimation ca = character.GetComponent<CharacterAnimation>();
		if( ca.tree != null ) {
			GameObject tree = ca.tree;
			PoolManager.instance.tree = tree;
			treeList.Remove(tree);
		}
		
		ca.onCompleteEndAnimation -= onRemoveCharacter;
		PoolManager.instance.character = character;
		
		characterList.Remove(character);
	}
	
	void makeBg() {
		
	}
	
	/// <summary>
	/// Ignored outside START. A character scores by the part of its name before "(Clone)", so
	/// "Pig(Clone)" becomes "Pig" and scores 2000, while unlisted names score 0. Coins give 60, 30
	/// or 10. The same amount goes to the player and to the running score, and the object returns
	/// to the pool.
	/// </summary>
	public void addScore(GameObject character) {
		if(gameStatus == GameStatus.READY || gameStatus == GameStatus.OVER) return;
		
		int result = 0;
		
		switch(character.tag)
		{
			case "character":
			// If the name lacks "(Clone)", IndexOf gives -1 and Substring throws.
			string name = character.name.Substring(0, character.name.IndexOf("(Clone)"));
			switch( name ) {
				case "Rabbit":
					result = 1000;
				break;
				case "Pig":
					result = 2000;
				break;
				case "Gorila":
					result = 3000;
				break;
				case "Hope":
					result = 4000;
				break;
				case "Horse":
					result = 5000;
				break;
				case "Lion":
					result = 6000;
				break;
				case "Elephant":
					result = 7000;
				break;
			}
			
			CharacterAnimation ca = character.GetComponent<CharacterAnimation>();
			// A collected character is pooled directly, so its end-animation handler is removed
			// here.
			ca.onCompleteEndAnimation -= onRemoveCharacter;
			
			characterList.Remove(character);
			PoolManager.instance.character = character;
			SoundManager.instance.playSound(SoundManager.SOUND_TYPE.GET_UNIT);
			break;
		
			case "coinGold":
				result = 60;
				SoundManager.instance.playSound(SoundManager.SOUND_TYPE.GET_COIN);
			
				coinList.Remove(character);
				PoolManager.instance.coin = character;
			break;
			case "coinSilver":
				result = 30;
				SoundManager.instance.playSound(SoundManager.SOUND_TYPE.GET_COIN);
			
				coinList.Remove(character);
				PoolManager.instance.coin = character;
			break;
			case "coinCooper":
				result = 10;
				SoundManager.instance.playSound(SoundManager.SOUND_TYPE.GET_COIN);
			
				coinList.Remove(character);
				PoolManager.instance.coin = character;
			break;
		}
		PlayerManager.instance.addScore(result);
		ScoreManager.instance.score += result;
	}
	
	/// <summary>
	/// Resets at once and enters START after a one-second delay.
	/// </summary>
	public void startGame() {
		reset();
		StartCoroutine(startGame(1));
	}
	
	IEnumerator startGame(int time) {
		yield return new WaitForSeconds(time);
		
		gameStatus = GameStatus.START;
		ScoreManager.instance.score = 0;
		
		// This does nothing unless a pause was pending, in which case it starts the resume
		// countdown.
		pause = false;
	}
	
	/// <summary>
	/// Puts the round in READY, zeroes score, distance, time and speed, returns every tree,
	/// character, cloud and coin to the pool, and spreads 10 new clouds between the anchors.
	/// Clearing m_nextTreeY makes the first tree spawn at y 0.
	/// </summary>
	public void reset() {
		gameStatus = GameStatus.READY;
		if(tabIndicate) {
			tabIndicate.SetActive(true);
		}
		
		GameOverScreenManager.instance.visible = false;
		
		ScoreManager.instance.score = 0;
		if( scoreGage != null ) scoreGage.SetActive(true);
		
		PlayerManager.instance.reset();
		PlayerManager.instance.gameObject.transform.position = startPosition.transform.position;
		
		startTime = 0.0f;
		m_speedUpdateTime = startTime;
		gameSpeed = gameStartSpeed;
		ScoreManager.instance.distance = 0;
		
		for(int i = treeList.Count -1;i >= 0;i--) {
			GameObject tree = treeList[i] as GameObject;
			PoolManager.instance.tree = tree;
			treeList.Remove(tree);
		}
		
		for(int i = characterList.Count -1;i >= 0;i--) {
			GameObject character = characterList[i] as GameObject;
			CharacterAnimation ca = character.GetComponent<CharacterAnimation>();
			ca.onCompleteEndAnimation -= onRemoveCharacter;
			// The tree link is cleared because the trees were already pooled by the loop above.
			ca.tree = null;
			PoolManager.instance.character = character;
			
			characterList.Remove(character);
		}
		
		for(int i = cloudList.Count -1;i >= 0;i--) {
			GameObject cloud = cloudList[i] as  GameObject;
			PoolManager.instance.cloud = cloud;
			cloudList.Remove(cloud);
		}
		
		for(int i = 0;i < 10;i++) {
			makeCloudUnit( Random.Range(startPosition.transform.position.x, endPosition.transform.position.x) );
		}
		
		for(int i = coinList.Count -1;i >= 0;i--) {
			GameObject coin = coinList[i] as  GameObject;
			PoolManager.instance.coin = coin;
			coinList.Remove(coin);
		}
		m_nextTreeY = 0;
	}
	
	/// <summary>
	/// Stops play, shows the game-over screen, whose display starts the score save, and plays the
	/// game-over animation on every remaining character.
	/// </summary>
	public void gameOver(int status) {
		gameStatus = GameStatus.OVER;
		
		if(scoreGage) {
			scoreGage.SetActive(false);
		}
		
		GameOverScreenManager.instance.visible = true;

		PlayerManager.instance.gameOver();
		
		for(int i =0;i < characterList.Count;++i) {
			(characterList[i] as GameObject).GetComponent<CharacterAnimation>().gameOverAnimation();
		}
	}
	
	public void restart() {
		startGame();
	}
	
	/// <summary>
	/// Same as restart, but after a delay of time seconds.
	/// </summary>
	IEnumerator restart(int time) {
		yield return new WaitForSeconds(time);
		startGame();
	}
	
	public Vector3 screenTo3D(float x2, float y2, float z) {
		return Camera.main.ScreenToWorldPoint(new Vector3(x2, y2, z));
	}
	
	/// <summary>
	/// World rectangle covered by the whole screen at depth z.
	/// </summary>
	public Rect bound3D(float z) {
		Vector3 start = screenTo3D(0, 0, z);
		Vector3 end = screenTo3D(Camera.main.pixelWidth, Camera.main.pixelHeight, z);
		
		return new Rect(start.x, start.y, end.x - start.x, end.y - start.y);
	}
	
	/// <summary>
	/// Same rectangle, inset by size.x and size.y pixels on each side and measured at depth z -
	/// size.z.
	/// </summary>
	public Rect bound3D(float z, Vector3 size) {
		Vector3 start = screenTo3D(size.x, size.y, z - size.z);
		Vector3 end = screenTo3D(Camera.main.pixelWidth - size.x, Camera.main.pixelHeight - size.y, z - size.z);
		return new Rect(start.x, start.y, end.x - start.x, end.y - start.y);
	}
	
	/// <summary>
	/// Treats region's x,y and width,height as two screen points, and the returned width and height
	/// hold the second point's world x and y.
	/// </summary>
	public Rect bound3D(float z, Rect region) {
		Vector3 start = screenTo3D(region.x, region.y, z);
		Vector3 end = screenTo3D(region.width, region.height, z);
		return new Rect(start.x, start.y, end.x, end.y);
	}
	
	/// <summary>
	/// Stretches obj over the screen rectangle pos at depth z and centers it there. The Rect keeps
	/// the top edge in y, so the center is bound.y - height/2, and the depth scale keeps its
	/// previous z-to-x ratio.
	/// </summary>
	public void SetGameObjPosition(GameObject obj, Rect pos, float z, PivotType pivot = PivotType.CenterCenter) {
		switch( pivot ) {
			case PivotType.CenterCenter:
			break;
			
			case PivotType.BottomCenter:
			break;
		}
		
		Vector3 start = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, z));
		Vector3 end = Camera.main.ScreenToWorldPoint(new Vector3(pos.x + pos.width, pos.y + pos.height, z));
		
		Rect bound = new Rect(start.x, end.y, end.x - start.x, end.y - start.y);
		
		float perZ = obj.transform.localScale.z / obj.transform.localScale.x;
		obj.transform.localScale = new Vector3(bound.width, bound.height, bound.width * perZ);
		obj.transform.position = new Vector3(bound.x + bound.width / 2, bound.y - bound.height / 2, Camera.main.transform.position.z + z);
	}
	
	/// <summary>
	/// Elapsed unpaused play time, which every read and write converts through SecurityManager, so
	/// it is stored only as a string.
	/// </summary>
	public float startTime {
		get { return SecurityManager.getFloat(m_startTime); }
		set { m_startTime = SecurityManager.setFloat(value); }
	}
}
