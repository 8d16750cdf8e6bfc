using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects and music on the AudioSources of the GameObject "GameAudio". A looping
/// effect is keyed by the last part of its path, so "Misc/Ambient" is stopped as "Ambient".
/// Sounds started while muted play muted, so unmuting brings back the loops.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private List<AudioSource> effects = new List<AudioSource>();
	private Dictionary<string, AudioSource> loops = new Dictionary<string, AudioSource>();
	private Dictionary<string, AudioSource> music = new Dictionary<string, AudioSource>();

	private void Awake()
	{
		Scripts.audioManager = this;
	}

	private bool SFXMuted { get { return Data.muteAllSound || !Data.sfx; } }
	private bool MusicMuted { get { return Data.muteAllSound || !Data.music; } }

	public void PlaySFX(string aPath)
	{
		PlaySFX(aPath, 1.0f, 0);
	}

	public void PlaySFX(string aPath, float aVolume)
	{
		PlaySFX(aPath, aVolume, 0);
	}

	/// <summary>
	/// aLoops -1 loops the effect until StopSFX; otherwise it plays once.
	/// </summary>
	public void PlaySFX(string aPath, float aVolume, int aLoops)
	{
		AudioSource source;
		if (aLoops < 0)
		{
			string key = aPath.Substring(aPath.LastIndexOf('/') + 1);
			if (!loops.TryGetValue(key, out source))
			{
				source = gameObject.AddComponent<AudioSource>();
				loops[key] = source;
			}
		}
		else
		{
			source = effects.Find(s => !s.isPlaying);
			if (source == null)
			{
				source = gameObject.AddComponent<AudioSource>();
				effects.Add(source);
			}
		}
		Play(source, "Sounds/" + aPath, aVolume, aLoops < 0, SFXMuted);
	}

	public void StopSFX(string aName)
	{
		AudioSource source;
		if (loops.TryGetValue(aName, out source)) source.Stop();
	}

	public void PlayMusic(string aName)
	{
		PlayMusic(aName, 1.0f, 0);
	}

	public void PlayMusic(string aName, float aVolume, int aLoops)
	{
		AudioSource source;
		if (!music.TryGetValue(aName, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			music[aName] = source;
		}
		Play(source, "Music/" + aName, aVolume, aLoops < 0, MusicMuted);
	}

	/// <summary>
	/// The source playing this music, or null when it is not playing.
	/// </summary>
	public AudioSource GetMusic(string aName)
	{
		AudioSource source;
		return music.TryGetValue(aName, out source) && source.isPlaying ? source : null;
	}

	public void StopAllMusic()
	{
		foreach (AudioSource source in music.Values) source.Stop();
	}

	public void StopAllAudio()
	{
		StopAllMusic();
		foreach (AudioSource source in effects) source.Stop();
		foreach (AudioSource source in loops.Values) source.Stop();
	}

	public void SetAllMusicVolume(float aVolume)
	{
		foreach (AudioSource source in music.Values) source.volume = aVolume;
	}

	public void MuteSFX(bool aMute)
	{
		foreach (AudioSource source in effects) source.mute = aMute;
		foreach (AudioSource source in loops.Values) source.mute = aMute;
	}

	public void MuteMusic(bool aMute)
	{
		foreach (AudioSource source in music.Values) source.mute = aMute;
	}

	private void Play(AudioSource aSource, string aClipPath, float aVolume, bool aLoop, bool aMute)
	{
		aSource.clip = Resources.Load<AudioClip>(aClipPath);
		aSource.volume = aVolume;
		aSource.loop = aLoop;
		aSource.mute = aMute;
		aSource.Play();
	}
}
