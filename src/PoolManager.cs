/*
 * Keeps inactive copies of prefabs in per-kind lists and hands them out at random or by play time.
 * Awake builds the pools from Resources prefabs. Each getter removes an object from its list,
 * activates it and returns it, making a new instance when none fits. Each setter takes an object
 * back, deactivates it and adds it to the list. GameManager.startTime picks which character or
 * coin comes out, so the mix widens as it grows. Objects are reused only if callers hand them back
 * through the setters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour {
	
	private static PoolManager root;
	private ArrayList characterList = new ArrayList();
	private ArrayList treeList = new ArrayList();
	private ArrayList cloudList = new ArrayList();
	private ArrayList coinList = new ArrayList();

	/// <summary>
	/// Prefab numbering starts at 01, so a count of 5 covers Tree01 to Tree04.
	/// </summary>
	public int treeCount = 5;
	public int cloudCount = 5;
	public int woodCount = 1;

	/// <summary>
	/// Number of copies of each prefab built in Awake.
	/// </summary>
	private int m_poolCnt = 3;

	private string[] characterNameList = new string[]{
		"Rabbit",
		"Pig",
		"Gorila",
		"Hope",
		"Horse",
		"Lion",
		"Elephant"
	};

	//----------------------------------------------------------------------------------
	/**
	 * @brief 싱글톤 선언
	 */
	public static PoolManager instance{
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
			root = this.gameObject.GetComponent<PoolManager>();
		}

		makeUnits();
	}

	//----------------------------------------------------------------------------------
	/**
     * @brief 유닛 생성 모음
     */
    private bool makeUnits()
    {
		//캐릭터 생성
		for( int i = 0 ; i < m_poolCnt ; i++ )
		{
			// Pooled clones keep the "(Clone)" suffix that CharacterAnimation and
			// GameManager.addScore cut the animal name at; findList accepts it.
			foreach( string name in characterNameList )
			{
				// Three rounds of seven animals give 21 inactive characters.
				GameObject clone = (GameObject)Instantiate( Resources.Load("Prefab/"+name) );
				characterList.Add( clone );
				clone.SetActive( false );
			}
		}

		//tree 생성
		for( int j = 0 ; j < m_poolCnt ; j++ )
		{
			for( int i = 1 ; i < treeCount ; i ++ )
			{
				// With treeCount 5 this makes 12 trees. The "0" is literal, so an i of 10 or more
				// would load "Tree010".
				GameObject obj = (GameObject)Instantiate( Resources.Load("Prefab/Tree0"+i) );
				treeList.Add( obj );
				obj.SetActive( false );
			}
		}

		//cloud
		for( int j = 0 ; j < m_poolCnt ; j++ )
		{
			for( int i = 1 ; i < cloudCount ; i++ )
			{
				GameObject obj = (GameObject)Instantiate( Resources.Load("Prefab/cloud0"+i) );
				cloudList.Add( obj );
				obj.SetActive( false );
			}
		}

		//wood
		for( int j = 0 ; j < m_poolCnt ; j++ )
		{
			for( int i = 1 ; i < 2 ; i++ )
			{
				GameObject obj = (GameObject)Instantiate( Resources.Load("Prefab/Wood0"+i) );
				obj.SetActive( false );
			}
		}

		return true;
    }

    /**
	 * 풀에서 클라우드를 꺼내 반환한다.
     */
	public GameObject cloud {
		get { 
			
			//list가 비어있다면 다시 채운다
			if( cloudList.Count == 0 ){

				// When the list is empty, one new random variant is made so the getter can still
				// return. With cloudCount of 1 or less it loads cloud01.
				GameObject clone = (GameObject)Instantiate( Resources.Load("Prefab/cloud0"+ (cloudCount > 1 ? Random.Range(1, cloudCount) : 1)) );
				cloudList.Add( clone );
			}
			
			//임의의 위치에 있는 객체를 꺼낸다.
			int rnd = Random.Range(0, cloudList.Count);
			// The int Random.Range excludes its upper bound, so every index in the list can be
			// picked.
			GameObject cloud = (GameObject)cloudList[ rnd ];
			cloudList.RemoveAt( rnd );
			
			cloud.SetActive( true );
			
			return cloud;	
		}
		set { 
			// Nothing checks for duplicates, so returning the same object twice adds it twice.
			cloudList.Add( value );
			value.SetActive (false);
		}
	}

	/**
	 * 풀에서 트리를 꺼내 반환한다.
	 */
	public GameObject tree {
		get { 
			
			//list가 비어있다면 다시 채운다
			if( treeList.Count == 0 ){
				
				GameObject clone = (GameObject)Instantiate( Resources.Load("Prefab/Tree0"+ (treeCount > 1 ? Random.Range(1, treeCount) : 1)) );
				treeList.Add( clone );
			}
			
			//임의의 위치에 있는 객체를 꺼낸다.
			int rnd = Random.Range(0, treeList.Count);
			GameObject enemy = (GameObject)treeList[ rnd ];
			treeList.RemoveAt( rnd );
			
			enemy.SetActive( true );
			
			return enemy;
		}
		set { 
			treeList.Add( value );
			value.SetActive (false);
		}
	}

	public GameObject character {
		get {	
		
			GameObject obj = null;
			float time = GameManager.instance.startTime;
			float stage1_time = 20;
			float stage2_time = 40;
			float stage3_time = 60;
			float stage4_time = 80;
			float stage5_time = 100;
			float stage6_time = 120;
			// Under 20 only Rabbit, index 0, can come out. Each further 20 adds the next animal:
			// at 45 the pick is Random.Range(0, 3), meaning Rabbit, Pig or Gorila. From 120 on,
			// all seven are possible.
			if( time < stage1_time )
			{
				obj = findList(0);
			}
			else if( time >= stage1_time && time < stage2_time )
			{
				obj = findList( Random.Range(0, 2) );
			}
			else if( time >= stage2_time && time < stage3_time )
			{
				obj = findList( Random.Range(0, 3) );
			}
			else if( time >= stage3_time && time < stage4_time )
			{
				obj = findList( Random.Range(0, 4) );
			}
			else if( time >= stage4_time && time < stage5_time )
			{
				obj = findList( Random.Range(0, 5) );
			}
			else if( time >= stage5_time && time < stage6_time ){
				obj = findList( Random.Range(0, 6) );
			}
			else if( time >= stage6_time ){
				obj = findList( Random.Range(0, 7) );
			}

			obj.SetActive( true );
			// findList leaves the chosen object in characterList, adding a new clone if needed, so
			// this Remove takes it out either way.
			characterList.Remove( obj );
			return obj; 
		}

		set {
			// Parks the returned character at x = 30 before hiding it.
			value.transform.position = new Vector3(30, 0, 0);
			characterList.Add( value );
			value.SetActive (false);
		} 
	}

	/// <summary>
	/// Returns the first pooled object named after the animal, with or without "(Clone)".
	/// </summary>
	private GameObject findList( int idx ){
		string name = characterNameList [idx];
		
		for( int i = 0 ; i < characterList.Count ; i++ ){
			GameObject obj = (GameObject)characterList [i];
			if( obj.name.Equals( name ) || obj.name.Equals( name + "(Clone)" ) ){

				return obj;
			}
		}
		
		GameObject clone = (GameObject)Instantiate( Resources.Load( "Prefab/" + name ));
		characterList.Add( clone );
		return clone;
	}

	public GameObject coin {
		get{
		
			float time = GameManager.instance.startTime;
			float stage1_time = 100;
			float stage2_time = 200;
			int idx = 0;
			
			// Tiers: copper under 100, silver from 100 to under 200, gold from there on. For
			// example, 150 gives CoinSilverPrefab.
			if( time < stage1_time )
			{
				idx = 0;
			}
			else if( stage1_time <= time && time < stage2_time )
			{
				idx = 1;
			}
			else
			{
				idx = 2;
			}

			GameObject obj = findCoinList( idx );

			// findCoinList also keeps a new coin in coinList, so this Remove covers found and new
			// coins alike.
			coinList.Remove( obj );	
			obj.SetActive( true );
			
			// Each coin needs an Animation on itself or a child, and Play starts its default clip.
			Animation anim = obj.GetComponentInChildren<Animation>();
			anim.Play();

			return obj;
		}

		set{
			coinList.Add( value );
			value.SetActive (false);
		}
	}

	private GameObject findCoinList( int idx ){
		string objName = string.Empty;
	
		switch (idx) {
		case 0:
			objName = "CoinCooperPrefab";
			break;
		case 1:
			objName = "CoinSilverPrefab";
			break;
		case 2:
			objName = "CoinGoldPrefab";
			break;
		}

		for( int i = 0 ; i < coinList.Count ; i++ ){
			GameObject obj = (GameObject)coinList [i];
			// Coin matching requires the "(Clone)" suffix.
			if( obj.name.Equals( objName + "(Clone)" ) ){

				return obj;
			}
		}
		
		GameObject clone = (GameObject)Instantiate( Resources.Load( "Prefab/" + objName ));
		coinList.Add( clone );
		return clone;
	}
	
}
