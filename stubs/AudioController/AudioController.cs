// Stand-in for ClockStone Audio Toolkit's AudioController: plays nothing, prints and records each id asked for.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	// Every sound and music id asked for, in order (tests read and clear it).
	public static readonly List<string> Played = new List<string>();
	// The music now "playing" (null when stopped).
	public static string CurrentMusic;

	public static void Play(string audioID)
	{
		Console.Error.WriteLine("[Audio] play " + audioID);
		Played.Add(audioID);
	}

	public static void PlayMusic(string audioID)
	{
		Console.Error.WriteLine("[Audio] music " + audioID);
		Played.Add(audioID);
		CurrentMusic = audioID;
	}

	public static void StopMusic()
	{
		if (CurrentMusic != null) Console.Error.WriteLine("[Audio] stop music " + CurrentMusic);
		CurrentMusic = null;
	}
}
