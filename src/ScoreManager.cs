/*
 * Stores score, last score and distance as encrypted strings and pushes each new value to the
 * ScoreGage components on the assigned objects. Each setter encrypts the value, then writes it
 * through the getter to every non-null object's ScoreGage. Each getter starts from an encrypted 0
 * when nothing is stored. Awake's score = 0 also resets the score gauges.
 */
using UnityEngine;
using Mono.Data.Sqlite;


public class ScoreManager : MonoBehaviour {
	
	private static ScoreManager root;

	private string m_score;
	private string m_lastScore;
	private string m_distance;

	public GameObject[] scoreObjestList;
	public GameObject[] lastScoreObjectList;
	public GameObject[] distanceObjectList;
	
	//----------------------------------------------------------------------------
	/**
	 * @brief 싱글톤 선언
	 */
	public static ScoreManager instance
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
			root = this.gameObject.GetComponent<ScoreManager>();
		}

		// Needs scoreObjestList assigned, since the setter reads its Length.
		score = 0;
	}

	public int score {
		get
		{
			if( m_score == null ){
				m_score = SecurityManager.setInt (0);
			}

			return SecurityManager.getInt(m_score);
		}
		
		set
		{
			m_score = SecurityManager.setInt(value);

			for(int i = 0 ; i < scoreObjestList.Length ; i++ )
			{
				GameObject scoreObjest = scoreObjestList[i];
				if( scoreObjest != null )
				{
					ScoreGage scoreGage = scoreObjest.GetComponent<ScoreGage>();
					if( scoreGage != null )
					{
						// Reads the value back through the getter, so each gauge gets the
						// decrypted int, e.g. 42 after score = 42. That costs one decrypt per
						// gauge.
						scoreGage.score = score;
					}
				}
			}
		}
	}

	public int lastScore {
		
		get
		{	
			if( m_lastScore == null ){
				m_lastScore = SecurityManager.setInt (0);
			}

			return SecurityManager.getInt(m_lastScore);
		}
		
		set
		{
			m_lastScore = SecurityManager.setInt(value);

			for(int i = 0 ; i < lastScoreObjectList.Length ; i++ )
			{
				GameObject scoreObjest = lastScoreObjectList[i];
				if( scoreObjest != null )
				{
					ScoreGage scoreGage = scoreObjest.GetComponent<ScoreGage>();
					if( scoreGage != null )
					{
						scoreGage.score = lastScore;
					}
				}
			}
		}
	}

	public int distance {
		get
		{
			if( m_distance == null ){
				m_distance = SecurityManager.setInt (0);
			}
			
			return SecurityManager.getInt(m_distance);
		}
		
		set
		{
			m_distance = SecurityManager.setInt(value);
			
			for(int i = 0 ; i < distanceObjectList.Length ; i++ )
			{
				GameObject scoreObjest = distanceObjectList[i];
				if( scoreObjest != null )
				{
					ScoreGage scoreGage = scoreObjest.GetComponent<ScoreGage>();
					if( scoreGage != null )
					{
						scoreGage.score = distance;
					}
				}
			}
		}
	}
}
