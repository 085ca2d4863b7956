// A plain stand-in for the Audio Toolkit's AudioController: prints each sound or music that it starts.
using System;

public static class AudioController {
	public static string music;

	public static void Play(string audioID) => Console.WriteLine("sound: " + audioID);

	public static void PlayMusic(string audioID) => Console.WriteLine("music: " + (music = audioID));

	public static void Stop(string audioID) => music = music == audioID ? null : music;

	public static void StopAll() => music = null;
}
