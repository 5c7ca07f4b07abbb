/*
 * Mirrors GameManager's pause flag on an icon. Each frame, Update copies the flag into the pause
 * property, whose setter cross-fades the icon to IconOn or IconOff only when the value changes. A
 * click plays a sound and toggles the game's flag.
 */
using UnityEngine;

public class PauseResumeIcon : MonoBehaviour
{
	public GameObject pauseIcon;

	private bool m_pause = false;

	void Start()
	{
		pauseIcon.animation.CrossFade("IconOff");
	}

	void Update()
	{
		if(pause != GameManager.instance.pause)
		{
			pause = GameManager.instance.pause;
		}
	}

	public bool pause
	{
		get
		{ 
			return m_pause; 
		}
		set
		{
			if(pauseIcon != null && m_pause != value)
			{
				m_pause = value;

				if(m_pause)
				{
					pauseIcon.animation.CrossFade("IconOn");
				}
				else
				{
					pauseIcon.animation.CrossFade("IconOff");
				}
			}
		}
	}

	void OnMouseDown()
	{
		SoundManager.instance.playSound(SoundManager.SOUND_TYPE.CLICK);
		GameManager.instance.pause = !GameManager.instance.pause;
	}
}
