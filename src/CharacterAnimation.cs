/*
 * Drives an animal character's legacy Animation component, choosing clips by the object's name
 * with the "(Clone)" suffix removed. Enabling starts an idle or run clip, and disabling stops
 * playback and clears isPlayingEndAni. playEndAnimation cross-fades to a death clip, sets
 * isPlayingEndAni and starts a coroutine that waits until playback ends, then clears the flag and
 * raises onCompleteEndAnimation with this object. gameOverAnimation picks the same death clip but
 * sets no flag and raises no event.
 */
using UnityEngine;
using System.Collections;

public class CharacterAnimation : MonoBehaviour
{
	public event OnCompleteEndAnimation onCompleteEndAnimation;
	public delegate void OnCompleteEndAnimation(GameObject obj);

	public bool isPlayingEndAni = false;

	public GameObject tree;

	private void OnEnable()
	{
		if(gameObject && gameObject.name != null)
		{
			// For an instance named "Pig(Clone)" this yields "Pig"; any name other than the four
			// cases below leaves the animation untouched.
			string name = gameObject.name.Substring(0, gameObject.name.IndexOf("(Clone)"));

			Animation anim = gameObject.GetComponentInChildren<Animation>();
			if(anim != null)
			{
				switch(name)
				{
				case "Lion":
					anim.CrossFade("Stand");
					break;
				case "Pig":
					anim.CrossFade("PigRigAction_Run");
					break;
				case "Elephant":
					anim.CrossFade("ElephantAction_Stand1");
					break;
				case "Rabbit":
					anim.CrossFade("Rabbit_Stand1");
					break;
				}
			}
		}
	}

	private void OnDisable()
	{
		if(gameObject && gameObject.name != null)
		{
			Animation anim = gameObject.GetComponentInChildren<Animation>();
			if(anim != null)
			{
				anim.Stop();
			}

			isPlayingEndAni = false;
		}
	}

	public void gameOverAnimation()
	{
		string name = gameObject.name.Substring(0, gameObject.name.IndexOf("(Clone)"));

		Animation anim = gameObject.GetComponentInChildren<Animation>();
		if(anim != null)
		{
			string animName = string.Empty;
			switch(name)
			{
			case "Lion":
				animName = "Death1";
				break;
			case "Pig":
				animName = "PigRigAction_Die1";
				break;
			case "Elephant":
				animName = "ElephantAction_Death1";
				break;
			case "Rabbit":
				animName = "Death1";
				break;
			}

			// Skips the cross-fade when no clip matched or the chosen clip is already the
			// component's default clip.
			if(!animName.Equals(string.Empty) && !animName.Equals(anim.clip.name))
			{
				anim.CrossFade(animName);
			}
		}
	}

	public void playEndAnimation()
	{
		string name = gameObject.name.Substring(0, gameObject.name.IndexOf("(Clone)"));

		Animation anim = gameObject.GetComponentInChildren<Animation>();
		if(anim != null)
		{
			string animName = string.Empty;
			switch(name)
			{
			case "Lion":
				animName = "Death1";
				break;
			case "Pig":
				animName = "PigRigAction_Die1";
				break;
			case "Elephant":
				animName = "ElephantAction_Death1";
				break;
			case "Rabbit":
				animName = "Death1";
				break;
			}

			if(!animName.Equals(string.Empty) && !animName.Equals(anim.clip.name))
			{
				anim.CrossFade(animName);

				StartCoroutine(onCheckCompleteEndAnimation(anim));
				isPlayingEndAni = true;
			}
		}
	}

	IEnumerator onCheckCompleteEndAnimation(Animation anim)
	{
		// Checks once per frame until the Animation component reports nothing playing.
		while(anim.isPlaying)
		{
			yield return null;
		}

		isPlayingEndAni = false;

		if(onCompleteEndAnimation != null)
		{
			onCompleteEndAnimation(gameObject);
		}
	}
}	
