/*
 * Holds the leaderboard ID in a lazily created shared instance; any constructed instance becomes
 * the shared one.
 */
using UnityEngine;

public class GameIdManager {
	private static GameIdManager root ;
	
	public string ID_READER_BOARD = "YOUR_LEADERBOARD_ID" ;
	
	
	public static GameIdManager instance { 
		get { 
			if(root==null){
				new GameIdManager();
			}
			return root; 
		} 
	} 
	
	public GameIdManager(){
		root = this;
	}

}
