// Stand-in for UnityEngine.AudioSource, AudioClip, Handheld (full-screen movies) and WWW: sounds
// and movies are not played but reported ("[sound] name", "[movie] path"); WWW reads file URLs and
// plain paths from disk, reports web URLs (which give no data), and is done on the next frame.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null) Engine.Report("[sound] " + clip.name);
		}
	}

	public enum FullScreenMovieControlMode { CancelOnInput = 2 }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Engine.Report("[movie] " + path);
			return true;
		}
	}

	// A yielded WWW holds its coroutine until isDone; a local file that is not there is its error.
	public class WWW : IDisposable
	{
		readonly int startFrame;
		byte[] data = new byte[0];

		public bool isDone { get; private set; }
		public byte[] bytes { get { return data; } }
		public string error { get; private set; }

		public WWW(string url)
		{
			startFrame = Time.frameCount;
			if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				Engine.Report("[www] " + url);
			}
			else
			{
				string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
				if (File.Exists(path)) data = File.ReadAllBytes(path);
				else error = "Cannot open " + path;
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
