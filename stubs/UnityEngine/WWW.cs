// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. WWW reads local files (file:// or a path; relative paths
// from the current directory) at once; other schemes and missing files give an error.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		byte[] data;
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		public WWW(string url)
		{
			string path = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = Uri.UnescapeDataString(url.Substring(7));
			else if (url.Contains("://")) { error = "Unsupported URL: no network in this host (" + url + ")"; return; }
			try { data = File.ReadAllBytes(Path.GetFullPath(path)); }
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				error = "Couldn't open file " + path;
			}
		}

		public string text
		{
			get
			{
				if (data == null) return "";
				int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, bom, data.Length - bom);
			}
		}
		public void Dispose() { }
	}
}
