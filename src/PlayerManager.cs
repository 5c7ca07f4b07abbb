/*
 * Pushes the player body up or down with small forces and clamps its height to a band computed at
 * start. Update freezes the Rigidbody while paused, adds an upward push on press or touch when no
 * up or down buttons are assigned, and keeps the height inside moveRect. JoystickManager calls
 * moveUp and moveDown for the button path. Trigger contacts report enemies as game over and
 * pickups as score to GameManager. reset, gameOver and addScore toggle the buttons and the "+N"
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour {

	private static PlayerManager root;

	public GameObject upBtn;
	public GameObject downBtn;
	public GameObject addScorePanel;

	private float upSpeed = 0.5f;

	private float downSpeed = 0.5f;

	public Vector3 size = new Vector3(90,30,1);

	private Rect	moveRect = new Rect();

	//----------------------------------------------------------------------------------
	/**
	* @brief 싱글톤 선언
	*/
	public static PlayerManager instance{
		get
		{
			return root;
		}
	}

	//----------------------------------------------------------------------------------
	/**
	* @brief 객체가 인스턴스화되었을 때 호출됨.
	*/
	void Awake () {
		if (root == null) {
			root = this.gameObject.GetComponent<PlayerManager>();
		}

		// Uses the rigidbody shortcut, so the object needs a Rigidbody. With mass 0.05, a 0.5 push
		// is an acceleration of 10 units per second squared under the default force mode.
		this.gameObject.rigidbody.mass = 0.05f;
	}

	//----------------------------------------------------------------------------------
	/**
	* @brief 첫 번째 프레임 업데이트 전에 호출됨.
	*/
	void Start () {

		// moveRect comes from GameManager.bound3D, given the camera's distance along z and the
		// player size. Only its y and height are used below.
		moveRect = GameManager.instance.bound3D (-Camera.main.transform.position.z, size );
	}

	//----------------------------------------------------------------------------------
	/**
	* @brief 프레임이 업데이트 되기 전에 호출됨.
	*/
	void Update () {
		if (GameManager.instance.pause) {
			// Kinematic halts physics motion during pause, and returning skips the clamp. The
			// first unpaused frame turns physics back on.
			this.gameObject.rigidbody.isKinematic = true;
			return;
		} else {
			if (this.gameObject.rigidbody.isKinematic) {
				this.gameObject.rigidbody.isKinematic = false;
			}
		}

		// Tap-to-rise mode, used only when neither button object is assigned. It reads only the
		// first touch.
		if( upBtn == null && downBtn == null && GameManager.instance.gameStatus == GameManager.GameStatus.START )
		{
			if( Input.GetMouseButton(0) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved)) )
			{
				this.gameObject.rigidbody.AddForce( new Vector3(0, upSpeed, 0) );
			}
		}

		Vector3 pos = this.gameObject.transform.position;
		// Below the band the body snaps to the bottom edge. If it is falling, a force equal to its
		// downward speed is added, e.g. velocity.y of -2 gives a force of +2.
		if( moveRect.y > pos.y ){
				
			pos.y = moveRect.y;
			this.gameObject.transform.position = pos;

			if( this.gameObject.rigidbody.velocity.y < 0 )
			{
				this.gameObject.rigidbody.AddForce( new Vector3(0, -this.gameObject.rigidbody.velocity.y, 0) );
			}

		}else if( moveRect.height + moveRect.y < pos.y)
		{
			// The top edge is y plus height. Here the counter-force is applied whatever the sign
			// of the velocity.
			pos.y = moveRect.height + moveRect.y;
			this.gameObject.transform.position = pos;

			this.gameObject.rigidbody.AddForce( new Vector3(0, -this.gameObject.rigidbody.velocity.y, 0) );
		}
	}

	public void death(){
		// Ten times the climb push, pointing down: -5 with upSpeed 0.5, applied once.
		this.gameObject.rigidbody.AddForce( new Vector3(0, -upSpeed*10, 0) );
	}
	
	void OnTriggerEnter(Collider other) {

		// The tag decides the outcome. "redCross" and any unlisted tag do nothing.
		switch( other.gameObject.tag )
		{
		case "enemy":
			GameManager.instance.gameOver( GameManager.MISSION_FAIL );
			death();
			break;

		case "character":
		case "coinGold":
		case "coinSilver":
		case "coinCooper":
			GameManager.instance.addScore( other.gameObject );
			break;

		case "redCross":
			break;
		}
	}

	public void moveUp(){

		if (GameManager.instance.gameStatus == GameManager.GameStatus.START) {
			this.gameObject.rigidbody.AddForce( new Vector3(0, upSpeed, 0) );
		}
	}

	public void moveDown(){

		if (GameManager.instance.gameStatus == GameManager.GameStatus.START) {
			this.gameObject.rigidbody.AddForce( new Vector3(0, -downSpeed, 0) );
		}
	}

	public void reset(){
		this.gameObject.rigidbody.velocity = Vector3.zero;

		if (upBtn) {
			upBtn.SetActive( true );
		}
		if (downBtn) {
			downBtn.SetActive( true );
		}

		// addScore(0) replays the popup with "+0". reset then leaves the panel shown, while
		// gameOver hides it afterwards.
		addScore(0);

		if (addScorePanel) {
			addScorePanel.SetActive( true );
		}
	}
	
	public void gameOver(){

		if (upBtn) {
			upBtn.SetActive( false );
		}
		if (downBtn) {
			downBtn.SetActive( false );
		}

		addScore(0);

		if (addScorePanel) {
			addScorePanel.SetActive( false );
		}
	}

	/// <summary>
	/// Shows the panel if needed and writes "+score" into its first child Text. It then rewinds the
	/// child Animation's clip and crossfades to "AddScoreAni", so the panel needs a child Animation
	/// with a clip.
	/// </summary>
	public void addScore( int score ){
	
		if (addScorePanel) {

			if( !addScorePanel.activeInHierarchy ){
				addScorePanel.SetActive( true );
			}

			Text textScore = addScorePanel.GetComponentInChildren<Text>();
			if( textScore )
			{
				textScore.text = "+" + score.ToString();
			}

			Animation anim = addScorePanel.GetComponentInChildren<Animation>();
			addScorePanel.SampleAnimation( anim.clip, 0 );
			anim.CrossFade("AddScoreAni");
		}
	}
}
