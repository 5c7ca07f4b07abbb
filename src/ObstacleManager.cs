using UnityEngine;

/// <summary>
/// Registers itself as the singleton; it holds no obstacle state.
/// </summary>
public class ObstacleManager : MonoBehaviour {
	
	private static ObstacleManager root;
	
	//--------------------------------------------------------------------------
	/**
	* @brief 싱글톤 선언
	*/
	public static ObstacleManager instance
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
		// Only the first instance becomes the singleton; later ones are kept alive but never
		// returned by instance.
		if (root == null) {
			root = this.gameObject.GetComponent<ObstacleManager>();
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
	}
}
