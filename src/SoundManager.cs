/*
 * Plays named clips through one AudioSource only while GameSave.Sfx is 1, loading each clip from
 * the Resources folder at soundFolderPath on first use and caching it in soundPool. A repeat
 * request starts at most one coroutine per name, which replays the clip every clip length. Stop
 * halts current audio and empties repeatingSounds, so each loop ends at its next check.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof(AudioSource))]
public class SoundManager : MonoBehaviour {
	public static SoundManager Instance;
	private Dictionary<string, AudioClip> soundPool;
	private Dictionary<string, IEnumerator> repeatingSounds;
	private AudioSource audioPlayer;

	[SerializeField]
	private string soundFolderPath = "Sound";

	public Dictionary<string, AudioClip> SoundPool { get { return soundPool; } }


	protected readonly string[] tapSound = new string[]{ "tapC", "tapF", "tapD" };
    
	void Awake()
	{
		Instance = this;

		soundPool = new Dictionary<string, AudioClip> ();
		repeatingSounds = new Dictionary<string, IEnumerator> ();
		audioPlayer = GetComponent<AudioSource> ();
		addSoundToBank ("cheering");
	}
    
	public void OnClick(){}

	public void Play(string name, bool repeat = false)
	{
		if (GameSave.Sfx == 1)
		{
			// A sound missing from the pool is loaded on first use; if it has no clip or adding to
			// the pool throws, the call does nothing.
			if (!soundPool.ContainsKey (name) && !addSoundToBank (name))
			{
				return;
			}

			if (repeat)
			{
				if (!repeatingSounds.ContainsKey (name))
				{
					IEnumerator repeater = PlayRepeat (name);
					repeatingSounds.Add (name, repeater);
					StartCoroutine (repeater);
				}
			} else
			{
				audioPlayer.PlayOneShot (soundPool[name]);
			}
		}
	}

	private IEnumerator PlayRepeat(string name)
	{
		// The condition is re-checked after each wait, so a cleared entry ends the loop after at
		// most one more clip length.
		while (repeatingSounds != null && repeatingSounds.ContainsKey (name) && soundPool != null && soundPool.ContainsKey (name))
		{
			audioPlayer.PlayOneShot (soundPool[name]);
			yield return new WaitForSeconds (soundPool[name].length);
		}
	}

	public void Stop()
	{
		audioPlayer.Stop ();
		repeatingSounds.Clear ();
	}

	/// <summary>
	/// Returns true only when the clip is found and added; Add throws on a name already pooled,
	/// which is caught and logged.
	/// </summary>
	private bool addSoundToBank(string name)
	{
		try
		{
			AudioClip clip = Resources.Load<AudioClip> (soundFolderPath + "/" + name);
			if (clip == null)
			{
				return false;
			}
			soundPool.Add (name, clip);
			return true;
		} catch (Exception e)
		{
			Debug.Log (e.GetType ().ToString () + ": " + e.Message);
		}

		return false;
	}
}
