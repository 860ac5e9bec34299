// Stand-in for UnityEngine.AudioSource, AudioClip, Handheld (full-screen movies) and WWW: sounds
// and movies are not played but reported ("[sound] name", "[movie] path"); WWW reads file URLs and
// plain paths from disk, reports web URLs and fails them, and is done on the next frame.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;

		public void Play()
		{
			if (clip != null) Engine.Report("[sound] " + clip.name);
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null) Engine.Report("[sound] " + clip.name);
		}
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path) { return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
		public static bool PlayFullScreenMovie(string path, Color bgColor) { return PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit); }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Engine.Report("[movie] " + path);
			return true;
		}
	}

	// A yielded WWW holds its coroutine until isDone.
	public class WWW : IDisposable
	{
		readonly int startFrame;
		byte[] data = new byte[0];

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }

		public WWW(string url)
		{
			this.url = url;
			startFrame = Time.frameCount;
			if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				Engine.Report("[www] " + url);
				error = "Cannot connect to destination host";
			}
			else
			{
				string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
				if (File.Exists(path)) data = File.ReadAllBytes(path);
				else error = "Couldn't open file " + path;
			}
			Engine.FrameUpdate += Finish;
		}

		void Finish()
		{
			if (Time.frameCount <= startFrame) return;
			Engine.FrameUpdate -= Finish;
			isDone = true;
		}

		public void Dispose() { Engine.FrameUpdate -= Finish; }
	}
}
