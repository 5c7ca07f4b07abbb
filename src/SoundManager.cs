using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns five AudioSources on its own GameObject, one per SOUND_TYPE. The list index of each source
/// equals the enum value.
/// </summary>
public class SoundManager : MonoBehaviour {

	private static SoundManager root;

	public AudioClip mainBg;
	public AudioClip clickBtnEffect;
	public AudioClip getCoinEffect;
	public AudioClip getCharacterEffect;
	public AudioClip dieEffect;
	public GameObject muteIcon;

	public enum SOUND_TYPE {
		BG		= 0,
		CLICK	= 1,
		GET_COIN = 2,
		GET_UNIT = 3,
		DIE_UNIT = 4
	}

	private bool m_mute;
	private List<AudioSource> audioList = new List<AudioSource> (5);

	private float m_volume = 1.0f;

	public SoundManager() { }
	public static SoundManager instance { get { return SoundManager.root; } }

	void Awake(){

		if(SoundManager.root == null){
			// Only the first instance to wake becomes the static instance, but every instance
			// still adds its own five sources in init.
			SoundManager.root = this.gameObject.GetComponent<SoundManager>();
		}

		this.init ();
	}

	void Start(){
		// Copies the mute state from GlobalSoundManager; going through the setter also applies the
		// volume and the icon.
		mute = GlobalSoundManager.instance.mute;
	}

	public bool mute {
		get{ return m_mute; }
		set{ 

			// The database and GlobalSoundManager, which carries it into the next scene, are
			// written only when the value actually changes; the icon and volume on every set.
			if (m_mute != value) {
				m_mute = value;
				GlobalSoundManager.instance.mute = m_mute;
				DBConnect.instance.query ( Query.parser (Query.STR_UPDATE_MUTE, new string[]{ m_mute ? "1" : "0"}));
			}
			if(muteIcon){
				muteIcon.GetComponent<SoundIcon> ().mute = mute;
			}
			// AudioListener.volume is global, so muting silences every sound in the scene, not
			// only these sources.
			volume = mute?0:1;
		}
	}

	/// <summary>
	/// Sources must be added in SOUND_TYPE order, because playSound and stopSound pick them by
	/// fixed index.
	/// </summary>
	private void init () {

		//create 5 AudioSource
		for (int i = 0; i < 5; i++) {
			AudioSource audio = this.gameObject.AddComponent<AudioSource> ();
			audioList.Add (audio);
		}

		// init audioSource [0]: BG
		AudioSource source = audioList [0];
		source.loop = true;
		if (mainBg)
			source.clip = mainBg;

		// init audioSource [1]: Click Button 
		source = audioList [1];
		if (clickBtnEffect)
			source.clip = clickBtnEffect;

		// init audioSource [2]: Get Coin 
		source = audioList [2];
		if (getCoinEffect)
			source.clip = getCoinEffect;

		// init audioSource [3]: Get Character 
		source = audioList [3];
		if (getCharacterEffect)
			source.clip = getCharacterEffect;

		// init audioSource [4]: Character Die
		source = audioList [4];
		if (dieEffect)
			source.clip = dieEffect;
	}

	public void playSound(SOUND_TYPE type){

		AudioSource source = null;
		bool isLoop = false;

		switch(type) {
			//BG
			case SOUND_TYPE.BG:
				source = audioList [0];
				isLoop = true;
				break;

			//Click Button
			case SOUND_TYPE.CLICK:
				source = audioList [1];
				break;

			//Get Coin
			case SOUND_TYPE.GET_COIN:
				source = audioList [2];
				break;

			//Get Character
			case SOUND_TYPE.GET_UNIT:
				source = audioList [3];
				break;

			//Character Die
			case SOUND_TYPE.DIE_UNIT:
				source = audioList [4];
				break;

			default:
				break;
		}

		if (source.clip) {
			if (isLoop) {
				// Only BG restarts its looping clip with Play. Effects use PlayOneShot, so
				// repeated calls overlap instead of cutting each other off.
				source.Play ();
			} else {
				source.PlayOneShot (source.clip);
			}
		}
	}
		
	public void stopSound( SOUND_TYPE type ) {
		AudioSource source = null;

		switch( type ) {
		//BG
		case SOUND_TYPE.BG:
			source = audioList[ 0 ];
			break;

			//Click Button
		case SOUND_TYPE.CLICK:
			source = audioList[ 1 ];
			break;

			//Get Coin
		case SOUND_TYPE.GET_COIN:
			source = audioList[ 2 ];
			break;
			//Get Character
		case SOUND_TYPE.GET_UNIT:
			source = audioList[ 3 ];
			break;
			//Character Die
		case SOUND_TYPE.DIE_UNIT:
			source = audioList[ 4 ];
			break;
		}

		if (source.clip) {
			source.Stop ();
		}
	}

	public float volume {
		get{ return m_volume; }
		set{ 
			m_volume = value;
			AudioListener.volume = m_volume;
		}
	}
}
