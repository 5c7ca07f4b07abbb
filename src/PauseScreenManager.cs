/*
 * Shows the pause overlay and runs a resume countdown. open shows the panel with the count images
 * hidden. startAni, guarded by animStatus, starts startCount. startCount rewinds every count
 * image, plays "ResumeAni" on the first four one second apart, hides each after its second, raises
 * onCompleteCountDown and hides the panel. reset hides everything without raising the event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PauseScreenManager : MonoBehaviour {

	public delegate void OnCompleteCountDown();

	public event OnCompleteCountDown	onCompleteCountDown;

	private static PauseScreenManager root;

	public GameObject pauseIcon;
	public GameObject[] countNumberList;

	public bool animStatus;

	//--------------------------------------------------------------------------
	/**
	* @brief 싱글톤 선언
	*/
	public static PauseScreenManager instance
	{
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
			root = this.gameObject.GetComponent<PauseScreenManager>();
		}
	}

	public void startAni(){

		if (animStatus) {
			return;
		}

		animStatus = true;
		StartCoroutine( startCount() );
	}

	/// <summary>
	/// Takes five seconds in all: one second with every image shown at frame 0, then four
	/// one-second steps. countNumberList needs at least four entries, each with an Animation that
	/// has a clip and a "ResumeAni" state.
	/// </summary>
	IEnumerator startCount(){

		foreach( GameObject go in countNumberList ){
			go.SetActive( true );

			Animation anim = go.GetComponent<Animation>();
			go.SampleAnimation( anim.clip, 0 );
			anim.Stop();
		}

		yield return new WaitForSeconds( 1.0f );
		countNumberList[0].GetComponent<Animation>().CrossFade("ResumeAni");
		yield return new WaitForSeconds( 1.0f );
		countNumberList[0].SetActive( false );
		countNumberList[1].GetComponent<Animation>().CrossFade("ResumeAni");
		yield return new WaitForSeconds( 1.0f );
		countNumberList[1].SetActive( false );
		countNumberList[2].GetComponent<Animation>().CrossFade("ResumeAni");
		yield return new WaitForSeconds( 1.0f );
		countNumberList[2].SetActive( false );
		countNumberList[3].GetComponent<Animation>().CrossFade("ResumeAni");
		yield return new WaitForSeconds( 1.0f );
		countNumberList[3].SetActive( false );

		if( onCompleteCountDown != null ){
			onCompleteCountDown();
		}

		this.gameObject.SetActive( false );
		animStatus = false;
	}

	public void reset(){
		animStatus = false;
		this.gameObject.SetActive( false );
		foreach( GameObject go in countNumberList ){
			go.SetActive( false );
		}

	}

	public void open(){
		animStatus = false;
		this.gameObject.SetActive( true );

		foreach( GameObject go in countNumberList ){
			go.SetActive( false );
		}
	}
}
