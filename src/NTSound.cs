/*
 * Registers each sound object in a static dictionary under its GameObject name. Other code can
 * fetch a sound by name or control all registered sounds together. Each source's volume is a
 * stored global setting multiplied by its local factor, and the setter applies a new global value
 * to every registered sound at once.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class NTSound : MonoBehaviour
{
	private AudioSource _audio;

	public AudioSource audio
	{
		get
		{
			if (_audio == null) { _audio = GetComponent<AudioSource>(); }
			return _audio;
		}
	}

	//  Dictionary for fast access to NTSound on GameObject
	private static Dictionary<string, NTSound> dictionary;

	//  Returns NTSound attached on GameObject witn specific name
	//  Name should be unique in scene, otherwise only the first one is registered
	public static NTSound GetSound(string name)
	{
		// At least one sound must have woken first, since the dictionary is created in Awake.
		if (!dictionary.ContainsKey(name))
		{
			Debug.LogError("NTSound " + name + " not found in scene!");
			return null;
		}

		return dictionary[name];
	}

	[SerializeField]
	private float _localVolume = 1f;
	public float localVolume
	{
		get
		{
			return _localVolume;
		}
		set
		{
			_localVolume = value;
			audio.volume = volume * _localVolume;
		}
	}

	public static float volume
	{
		get
		{
			return PlayerPrefs.GetFloat("sound_volume", 0.5f);
		}
		set
		{
			float _volume = Mathf.Clamp01(value);
			PlayerPrefs.SetFloat("sound_volume", _volume);
			if (dictionary != null)
			{
				foreach (KeyValuePair<string, NTSound> pair in dictionary)
				{
					pair.Value.audio.volume = _volume * pair.Value.localVolume;
				}
			}
		}
	}

	void Awake()
	{
		if (dictionary == null)
		{
			dictionary = new Dictionary<string, NTSound>();
		}

		// A second object with the same name is not registered but still gets its volume set
		// below.
		if (!dictionary.ContainsKey(gameObject.name))
		{
			dictionary.Add(gameObject.name, this);
		}

		audio.playOnAwake = false;
		audio.spatialBlend = 0f;
		audio.volume = volume * localVolume;
	}

	public void PlayOneShot()
	{
		audio.loop = false;
		// PlayOneShot lets overlapping plays of the clip sound together instead of cutting off the
		// previous one.
		audio.PlayOneShot(audio.clip);
	}

	public void PlayLoop()
	{
		audio.loop = true;
		audio.Play();
	}

	public void Stop()
	{
		audio.Stop();
	}

	void OnDestroy()
	{
		// Removes the entry only if it is this one, so a duplicate that was never registered leaves
		// the original's entry in place.
		NTSound registered;
		if (dictionary.TryGetValue(gameObject.name, out registered) && registered == this)
			dictionary.Remove(gameObject.name);
	}

	public static void PauseAllLoops()
	{
		if (dictionary != null)
		{
			foreach (KeyValuePair<string, NTSound> pair in dictionary)
			{
				if (pair.Value.audio.isPlaying && pair.Value.audio.loop)
				{
					pair.Value.audio.Pause();
				}
			}
		}
	}

	public static void UnpauseAllLoops()
	{
		if (dictionary != null)
		{
			foreach (KeyValuePair<string, NTSound> pair in dictionary)
			{
				// Only sources flagged as looping are resumed, so one-shot sounds are left alone.
				if (pair.Value.audio.loop)
				{
					pair.Value.audio.UnPause();
				}
			}
		}
	}

	public static void StopAllLoops()
	{
		if (dictionary != null)
		{
			foreach (KeyValuePair<string, NTSound> pair in dictionary)
			{
				// Only sources that are both playing and looping are stopped, the same test
				// PauseAllLoops uses to choose what to pause.
				if (pair.Value.audio.isPlaying && pair.Value.audio.loop)
				{
					pair.Value.Stop();
				}
			}
		}
	}
}
