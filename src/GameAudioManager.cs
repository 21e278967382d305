/*
 * Plays named clips from the inspector list by creating a new GameObject with its own AudioSource
 * for each playback. Volume is the SFX volume, the music volume, or a fifth of the SFX volume for
 * ambient clips. Looping sounds are tracked by id in myMusicSources, so each id loops at most once
 * and can be faded out by RemoveSource with a HOTween volume tween. Non-looping sources without a
 * parent destroy themselves after the clip's length. The single instance survives scene loads and
 * is reached through GetInstance, which Awake sets.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;

public enum AudioGroup
{
	SFX,
	MUSIC,
	AMBIENT
}

[Serializable]
public class Clip
{
	public String id;

	public AudioClip clip;

	public AudioGroup type;
}

public class ClipType : MonoBehaviour
{
	public AudioGroup type;

	public ClipType()
	{
		type = AudioGroup.SFX;
	}
}

public class GameAudioManager : MonoBehaviour
{
	public Clip[] AudioClips;

	public AudioSource[] AudioSources;

	private Single musicVol = 0.75f;

	private Single sfxVol = 1f;

	[NonSerialized]
	private static GameAudioManager Instance;

	/// <summary>
	/// Maps each clip id to its index in AudioClips; a duplicate id makes Add in Awake throw.
	/// </summary>
	private Dictionary<String, Int32> myClips = new Dictionary<String, Int32>();

	private Dictionary<String, GameObject> myMusicSources = new Dictionary<String, GameObject>();

	/// <summary>
	/// Id of the looping source currently fading out, cleared when that tween completes.
	/// </summary>
	private String clipToRemove;

	private Tweener fadeOutClip;

	static GameAudioManager()
	{
	}

	public static GameAudioManager GetInstance()
	{
		return Instance;
	}

	public virtual void Awake()
	{
		DontDestroyOnLoad(this);
		Instance = this;
		for (Int32 i = 0; i < AudioClips.Length; i++)
		{
			myClips.Add(AudioClips[i].id, i);
		}
	}

	/// <summary>
	/// Reapplies volumes only to the tracked looping sources, so one-shot sources keep their
	/// volume; SetSfxVolume changes no playing source.
	/// </summary>
	public virtual void SetMusicVolume(Single vol)
	{
		musicVol = vol;
		if (myMusicSources.Count > 0)
		{
			foreach (String key in myMusicSources.Keys)
			{
				Single newVol = 0;
				AudioGroup clipType = ((ClipType)myMusicSources[key].GetComponent(typeof(ClipType))).type;
				if (clipType == AudioGroup.SFX)
				{
					newVol = sfxVol;
				}
				else if (clipType == AudioGroup.MUSIC)
				{
					newVol = musicVol;
				}
				else if (clipType == AudioGroup.AMBIENT)
				{
					newVol = sfxVol / 5;
				}
				((AudioSource)myMusicSources[key].GetComponent(typeof(AudioSource))).volume = newVol;
			}
		}
	}

	public virtual void SetSfxVolume(Single vol)
	{
		sfxVol = vol;
	}

	public virtual Single GetMusicVolume()
	{
		return musicVol;
	}

	public virtual Single GetSfxVolume()
	{
		return sfxVol;
	}

	public virtual void PlaySound(UnityScript.Lang.Array clipIds, Boolean loop)
	{
		PlaySound(clipIds, null, loop);
	}

	public virtual void PlaySound(UnityScript.Lang.Array clipIds, GameObject parentGo, Boolean loop)
	{
		// Picks one id by rounding a random value times 100 and taking it modulo the length; 0.57
		// with three ids gives 57 % 3 = 0, the first id.
		String clipId = (String)clipIds[Mathf.RoundToInt(UnityEngine.Random.value * 100) % clipIds.length];
		PlaySound(clipId, parentGo, loop);
	}

	public virtual void PlaySound(String clipId, Boolean loop)
	{
		PlaySound(clipId, null, loop);
	}

	public virtual void PlaySound(String clipId, GameObject parentGo, Boolean loop)
	{
		if (myClips.ContainsKey(clipId))
		{
			// A looping id that is already playing is not started again; if it is fading out, its
			// tween is restarted and then killed, leaving the source in place.
			if (loop && myMusicSources.ContainsKey(clipId))
			{
				if (clipToRemove == clipId)
				{
					fadeOutClip.Restart();
					fadeOutClip.Kill();
				}
				return;
			}
			Clip laClip = AudioClips[myClips[clipId]];
			GameObject laSource = new GameObject("CLIP: " + clipId);
			laSource.tag = "audioclip";
			DontDestroyOnLoad(laSource);
			AudioSource audioSource = (AudioSource)laSource.AddComponent(typeof(AudioSource));
			ClipType typeInfo = (ClipType)laSource.AddComponent(typeof(ClipType));
			typeInfo.type = laClip.type;
			// 0.5 applies only to a type matching none of the three groups.
			Single newVol = 0.5f;
			if (laClip.type == AudioGroup.SFX)
			{
				newVol = sfxVol;
			}
			else if (laClip.type == AudioGroup.MUSIC)
			{
				newVol = musicVol;
			}
			else if (laClip.type == AudioGroup.AMBIENT)
			{
				newVol = sfxVol / 5;
			}
			audioSource.clip = laClip.clip;
			audioSource.volume = newVol;
			audioSource.pitch = 1f;
			audioSource.Play();
			// Parented one-shot sources get no timed destroy; they go when their parent is
			// destroyed.
			if (parentGo != null)
			{
				laSource.transform.parent = parentGo.transform;
			}
			if (loop)
			{
				audioSource.loop = true;
				myMusicSources.Add(clipId, laSource);
			}
			else if (parentGo == null)
			{
				Destroy(laSource, laClip.clip.length);
			}
		}
	}

	/// <summary>
	/// Does nothing for an id that is not a tracked looping source. The OnComplete closure captures
	/// laClip, destroys that object and removes its entry.
	/// </summary>
	public virtual void RemoveSource(String clipId, Single fadeOutTime)
	{
		String laClip = clipId;
		if (myMusicSources.ContainsKey(laClip))
		{
			clipToRemove = laClip;
			fadeOutClip = HOTween.To((AudioSource)myMusicSources[laClip].GetComponent(typeof(AudioSource)), fadeOutTime, new TweenParms().Prop("volume", 0).OnComplete(delegate()
				{
					Destroy(myMusicSources[laClip]);
					myMusicSources.Remove(laClip);
					clipToRemove = String.Empty;
				}));
		}
	}
}
