/*
 * Holds a current and a last score as encrypted strings, encrypting through SecurityManager on
 * each set and decrypting on each get. instance creates one on first use, and any later
 * constructor call replaces it.
 */
using UnityEngine;
using Mono.Data.Sqlite;

public class ScoreDataManager {

	private static ScoreDataManager root;

	private string m_score = SecurityManager.setInt (0);
	private string m_lastScore = SecurityManager.setInt (0);

	public ScoreDataManager(){
		
		root = this;
	}

	//----------------------------------------------------------------------------
	/**
	* @brief 싱글톤 선언
	*/
	public static ScoreDataManager instance
	{
		get
		{
			if (root == null) {
				root = new ScoreDataManager();
			}
			return root;
		}
	}

	public int score {

		get
		{
			return SecurityManager.getInt(m_score);
		}
			
		set
		{
			m_score = SecurityManager.setInt(value);
		}
	}

	public int lastScore {
		
		get
		{	
			return SecurityManager.getInt(m_lastScore);
		}
		
		set
		{
			m_lastScore = SecurityManager.setInt(value);
		}
	}
}
