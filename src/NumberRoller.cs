using UnityEngine;

public class NumberRoller : MonoBehaviour
{
	private int m_number = 0;
	public int number
	{
		get
		{
			return m_number;
		}
		set
		{
			// Only the last digit shows: 47 becomes 7, turned 7 * 36 = 252 degrees.
			m_number = value%10;
			gameObject.transform.GetChild(0).transform.localRotation = Quaternion.AngleAxis(number * 36, Vector3.left);
		}
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
