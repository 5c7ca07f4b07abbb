/*
 * Turns on-screen pad and button input into events and player moves each frame. UI callbacks only
 * set status fields. Update reads those fields: it moves the knob image to the pointer, raises
 * onJoystickEvent with the offset from the pad, raises onJoystickEventFire while a fire status is
 * set, and calls PlayerManager.moveUp or moveDown while a move button is held. While GameManager
 * reports pause or a status other than START, Update clears the move and fire states and stops
 * there.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickManager : MonoBehaviour {

	public enum FireStatus
	{
		NONE,
		FIRE1,
		FIRE2,
		FIRE3
	}

	private enum TouchStatus
	{
		NONE,
		DOWN,
		MOVE,
		UP
	}

	private enum MoveUPBtnTouchStatus
	{
		NONE,
		DOWN,
		MOVE,
		UP
	}

	private enum MoveDownBtnTouchStatus
	{
		NONE,
		DOWN,
		MOVE,
		UP
	}

	public delegate void OnJoystickEvent(Vector2 position);
	public event OnJoystickEvent	onJoystickEvent;

	public delegate void OnJoystickEventFire(FireStatus status);
	public event OnJoystickEventFire onJoystickEventFire;	

	private static JoystickManager root;

	public Camera UICamera;

	public Image joystickBg;
	public Image joystickBtn;
	public Image fireBtn;
	public Image moveUpBtn;
	public Image moveDownBtn;

	private TouchStatus	 touchStatus;
	private MoveUPBtnTouchStatus moveUpStatus;
	private MoveDownBtnTouchStatus moveDownStatus;

	private FireStatus fireStatus;

	//--------------------------------------------------------------------------
	/**
	 * @brief 싱글톤 선언
	 */
	public static JoystickManager instance{
		get
		{
			return root;
		}
	}

	/**
	 * @brief 객체가 인스턴스화되었을 때 호출됨.
	 */
	void Awake () {
		if (root == null) {
			root = this.gameObject.GetComponent<JoystickManager>();
	 	}
	}

	/**
	 * @brief 첫 번째 프레임 업데이트 전에 호출됨.
	 */
	void Start () {
	}
	
	/**
	 * @brief 프레임이 업데이트 되기 전에 호출됨.
	 */
	void Update () {

		// touchStatus is not cleared here, but the held move buttons are, so those buttons must be
		// pressed again after resuming.
		if( GameManager.instance.pause || GameManager.instance.gameStatus != GameManager.GameStatus.START ){

			moveUpStatus	= MoveUPBtnTouchStatus.NONE;
			moveDownStatus 	= MoveDownBtnTouchStatus.NONE;

			fireStatus = FireStatus.NONE;

			return;
		}

		Vector2 po = Vector2.zero;
		if (joystickBg != null && fireBtn != null)
		{
			// touchStatus is only ever set to DOWN by onMouseDown and back to NONE by onMouseUp,
			// so any value other than NONE means the pad is held.
			if( touchStatus != TouchStatus.NONE ){

				switch( Application.platform )
				{
				case RuntimePlatform.IPhonePlayer:
				case RuntimePlatform.Android:
					if( Input.touchCount > 0 )
					{
						for( int i = 0 ; i < Input.touchCount ; i++ )
						{
							if( Input.GetTouch(i).phase == TouchPhase.Began || Input.GetTouch(i).phase == TouchPhase.Moved )
							{
								po = Input.GetTouch(i).position;

								// Each began or moved touch within half the screen width, in
								// pixels, of the pad centre moves the knob. With two such touches
								// the last one wins and the event fires twice.
								if( Vector2.Distance(po, UICamera.WorldToScreenPoint(joystickBg.transform.position) ) < Screen.width / 2 )
								{
									// Shifts screen coordinates to the screen centre. For example,
									// a touch at (300, 200) on a 1280x720 screen gives (-340,
									// -160).
									joystickBtn.rectTransform.localPosition = po - new Vector2(Screen.width/2, Screen.height/2);

									// Points from the knob back to the pad, so dragging right
									// gives a negative x.
									Vector2 direction = joystickBg.rectTransform.localPosition - joystickBtn.rectTransform.localPosition;
									if( onJoystickEvent != null )
									{
										onJoystickEvent(direction);
									}
								}
							}
						}
					}					
					break;
				default:
					// Desktop and editor path. The knob follows only if the ray hits the pad, and
					// fire is forced to FIRE1 while the button stays down.
					if( Input.GetMouseButton(0) )
					{
						po = Input.mousePosition;

						checkJoystick(po, touchStatus);

						fireStatus = FireStatus.FIRE1;
					}
					break;
				}
			}

			if( fireStatus != FireStatus.NONE ){

				if( onJoystickEventFire != null )
				{
					onJoystickEventFire( fireStatus );
				}
			}
		}

		if( moveDownStatus != MoveDownBtnTouchStatus.NONE ){
			PlayerManager.instance.moveDown();
		}
		if( moveUpStatus != MoveUPBtnTouchStatus.NONE ){
			PlayerManager.instance.moveUp();
		}
	}

	public void onMouseDown(){
		SoundManager.instance.playSound( SoundManager.SOUND_TYPE.CLICK );
		touchStatus	= TouchStatus.DOWN;
	}

	public void onMouseUp(){
		touchStatus = TouchStatus.NONE;
		// FIRE1 set by a mouse drag ends with it; on phones only the fire button sets it.
		if( Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android ){
			fireStatus = FireStatus.NONE;
		}
	}

	/// <summary>
	/// Casts the screen point through UICamera into 2D physics and accepts only a collider whose
	/// object has joystickBg's name, so the pad needs a 2D collider. The touchStatus parameter is
	/// not read.
	/// </summary>
	void checkJoystick( Vector2 po, TouchStatus touchStatus ){

		Ray r = UICamera.ScreenPointToRay(po);
		RaycastHit2D hit = Physics2D.GetRayIntersection( r, Mathf.Infinity );
		if( hit.collider != null && hit.collider.name.Equals( joystickBg.name ) )
		{
			joystickBtn.rectTransform.localPosition = po - new Vector2(Screen.width/2, Screen.height/2);

			Vector2 direction = joystickBg.rectTransform.localPosition - joystickBtn.rectTransform.localPosition;
			if( onJoystickEvent != null )
			{
				onJoystickEvent(direction);
			}
		}
	}
		
	public void onMouseDown4Fire1(){
		fireStatus = FireStatus.FIRE1;
	}

	public void onMouseUP4FireStop1(){
		fireStatus = FireStatus.NONE;
	}

	public void onMouseDown_MoveDownBtn(){
		moveDownStatus = MoveDownBtnTouchStatus.DOWN;
	}

	/// <summary>
	/// Empty: a held button stays DOWN, which Update treats like any state other than NONE.
	/// </summary>
	public void onMouseMoving_MoveDownBtn(){
	}

	public void onMouseUp_MoveDownBtn(){
		moveDownStatus = MoveDownBtnTouchStatus.NONE;
	}

	public void onMouseDown_MoveUpBtn(){
		moveUpStatus = MoveUPBtnTouchStatus.DOWN;
	}

	public void onMouseMoving_MoveUpBtn(){
	}

	public void onMouseUp_MoveUpBtn(){
		moveUpStatus = MoveUPBtnTouchStatus.NONE;
	}

}
