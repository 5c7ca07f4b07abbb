using UnityEngine;

public class CoinAnimation : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnEnable()
	{
		string name = gameObject.name.Substring(0, gameObject.name.IndexOf("(Clone)"));
		Animation anim = gameObject.GetComponentInChildren<Animation>();
		// Runs on every enable, so each reactivation restarts the spin.
		anim.CrossFade("CoinAni");
	}
}
