// Stand-in for Unity's asset types (Unity engine, not available on .NET): blank placeholders, and TextAsset with its text.
using System;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		string content;
		public TextAsset() : this("") { }
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(content); } }
		public override string ToString() { return content; }
	}

	public class Texture : Object
	{
		public virtual int width { get { return 1; } set { } }
		public virtual int height { get { return 1; } set { } }
	}

	public sealed class Sprite : Object
	{
	}

	public sealed class Font : Object { }

	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

	public sealed class AudioClip : Object
	{
		public float length { get { return 1f; } }
		public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
	}
}
