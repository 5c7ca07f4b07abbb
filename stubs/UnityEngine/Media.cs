// Stand-in for the engine (not the engine itself): animation clips that only keep time, and sound
// that prints a line for each clip it starts.
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationClip : Object {
		public readonly float length;
		public readonly bool loop;

		public AnimationClip(string name, float length, bool loop) {
			this.name = name;
			this.length = length;
			this.loop = loop;
		}
	}

	/// <summary>
	/// Plays only the clips it holds. A clip plays until it is stopped or, unless it loops, until
	/// its length has passed.
	/// </summary>
	public class Animation : Behaviour {
		public AnimationClip clip;
		List<AnimationClip> m_clips = new List<AnimationClip>();
		AnimationClip m_playing;
		double m_startedAt;

		public void AddClip(AnimationClip clip, string newName) {
			clip.name = newName;
			m_clips.Add(clip);
		}

		public void Play() {
			start(clip);
		}

		public void CrossFade(string animation) {
			AnimationClip c = m_clips.Find(x => x.name == animation);
			if (c != null) start(c);
		}

		public void Stop() {
			m_playing = null;
		}

		public bool isPlaying {
			get { return m_playing != null && (m_playing.loop || Engine.time < m_startedAt + m_playing.length - 1e-6); }
		}

		/// <summary>
		/// The clip that is playing, or null: what the host shows.
		/// </summary>
		public string playingClip {
			get { return isPlaying ? m_playing.name : null; }
		}

		void start(AnimationClip c) {
			m_playing = c;
			m_startedAt = Engine.time;
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name) {
			this.name = name;
		}
	}

	public class AudioListener : Behaviour {
		public static float volume = 1;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		bool m_playing;

		public bool isPlaying {
			get { return m_playing; }
		}

		public void Play() {
			m_playing = true;
			played(clip);
		}

		public void PlayOneShot(AudioClip clip) {
			played(clip);
		}

		public void Stop() {
			m_playing = false;
		}

		static void played(AudioClip clip) {
			Debug.Log("sound: " + clip.name + " (volume " + AudioListener.volume + ")");
		}
	}
}
