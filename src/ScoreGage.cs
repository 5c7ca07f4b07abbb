/*
 * Shows a score across a row of NumberRoller digits, giving each roller one digit of the score
 * counted from the right.
 */
using UnityEngine;
using System.Collections;

public class ScoreGage : MonoBehaviour
{
	public GameObject[] numbers;
	private int m_score = 0;
	private ArrayList list = new ArrayList();

	public int score {
		get {
			return m_score;
		}
		set {
			m_score = value;
			string scoreStr = m_score.ToString ();
			
			// Short scores are left-padded with zeros. With four rollers and score 7 the string
			// becomes 00007, and roller i reads character length-(Count-i), so the last roller
			// shows 7.
			if (scoreStr.Length < list.Count){
				int num = list.Count - scoreStr.Length;
				for(int i=0; i<=num; i++){
					scoreStr = "0"+scoreStr;
				}
			}
			
			for(int i=list.Count-1; i>=0;i--){
				NumberRoller gage = (NumberRoller)list[i];
				int count = scoreStr.Length - (list.Count - i);
				if(count>=0 && count<scoreStr.Length){
					gage.number = int.Parse(scoreStr[count].ToString());
				}
				
			} 
		}
	}
	
	void Awake(){
		foreach(GameObject obj in numbers){
			NumberRoller item = obj.GetComponent<NumberRoller>() ;
			if(item!=null){
				list.Add(item);
			}
		}
		score = 0;
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
}
