/*
 * Plays looping background music that survives scene loads, keeping one instance at a time. The
 * volume is a stored global setting multiplied by a per-object factor.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class NTMusic : MonoBehaviour
{
	private AudioSource _audio;

	private static bool _playing = false;

	public AudioSource audio
	{
		get
		{
			if (_audio == null) { _audio = GetComponent<AudioSource>(); }
			return _audio;
		}
	}

	public static bool playing
	{
		get
		{
			return _playing;
		}
	}

	private static NTMusic _instance;
	public static NTMusic instance
	{
		get
		{
			return _instance;
		}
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
			return PlayerPrefs.GetFloat("music_volume", 0.5f);
		}
		set
		{
			float _volume = Mathf.Clamp01(value);
			PlayerPrefs.SetFloat("music_volume", _volume);
			_instance.audio.volume = _volume * _instance.localVolume;
		}
	}

	void Awake()
	{
		audio.playOnAwake = false;
		audio.loop = true;
		audio.spatialBlend = 0f;
		audio.volume = volume * localVolume;

		// A later copy with the same clip and local volume is destroyed. A different one stops,
		// replaces the current instance and starts playing.
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			Play();
		}
		else
		{
			if (_instance.audio.clip == audio.clip && _instance.localVolume == localVolume)
			{
				Destroy(gameObject);
				return;
			}
			else
			{
				Stop();
				Destroy(_instance.gameObject);
				_instance = this;
				DontDestroyOnLoad(gameObject);
				Play();
			}
		}
	}

	public void Play()
	{
		// When music was started and is now paused, it resumes from the same point instead of
		// restarting.
		if (_playing && !audio.isPlaying)
		{
			audio.volume = volume * localVolume;
			audio.UnPause();
			return;
		}
		_playing = true;
		audio.volume = volume * localVolume;
		audio.Play();
	}

	public void Pause()
	{
		audio.Pause();
	}

	public void UnPause()
	{
		audio.volume = volume * localVolume;
		audio.UnPause();
	}

	public void Stop()
	{
		audio.Stop();
		_playing = false;
	}

	/// <summary>
	/// While playing, the clip is swapped by stopping and restarting, so the new clip begins from
	/// its start.
	/// </summary>
	public void SetAudioClip(AudioClip clip)
	{
		if (playing)
		{
			audio.Stop();
		}
		audio.clip = clip;
		if (playing)
		{
			audio.Play();
		}
	}
}
