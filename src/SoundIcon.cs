/*
 * A click plays the click sound and toggles SoundManager's mute. Setting mute plays the on or off
 * icon animation based on SoundManager's current state, not on the assigned value.
 */
using UnityEngine;

public class SoundIcon : MonoBehaviour
{
	public GameObject soundIcon;
	private bool m_mute = false;

	public bool mute {
		get {
			return SoundManager.instance.mute;
		}
		set {
			if (soundIcon != null) {
				if (!SoundManager.instance.mute) {
					soundIcon.animation.CrossFade ("IconOn");
				} else {
					soundIcon.animation.CrossFade ("IconOff");
				}
			}
		}
	}

	void OnMouseDown ()
	{
		SoundManager.instance.playSound (SoundManager.SOUND_TYPE.CLICK);
		SoundManager.instance.mute = !SoundManager.instance.mute;
	}

}
