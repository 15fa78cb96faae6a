/*
 * Plays background music from the serialized track list. With more than one track it picks two at
 * random and switches between them, starting the next one each time a track finishes. Otherwise it
 * plays the first entry once through SoundManager.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class BGMusicController : MonoBehaviour
{
	private string currentMusic = string.Empty;
	private string cachedMusic = string.Empty;
	private List<string> levelBgMusic = new List<string>();

	[SerializeField]
	private List<string> _bgMusic = new List<string>();

	void Start ()
	{
		if (_bgMusic.Count > 1)
		{
			levelBgMusic = _bgMusic.OrderBy(a => UnityEngine.Random.Range(0f, 1f)).Take(2).ToList();
			PlayBgMusic();
		}
		else
		{
			SoundManager.PlaySound(_bgMusic[0], "bgmusic", soundGroup: SoundGroup.music);
		}
	}

	private void PlayBgMusic()
	{
		// Leaving out the track that just played keeps the same track from playing twice in a row.
		currentMusic = levelBgMusic.FindAll(a => a != cachedMusic).GetRandomItem();
		cachedMusic = currentMusic;
		// The completion callback calls PlayBgMusic again, which is what keeps the music looping.
		SoundManager.PlaySound(cachedMusic, "bgmusic", () =>
		{
			PlayBgMusic();
		}, false, soundGroup: SoundGroup.music);
	}
}
