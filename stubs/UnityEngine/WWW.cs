// Stand-in for the Unity 4 engine: WWW (synchronous file:// and http:// requests) and WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	// The request is done in the constructor, so isDone is true at once (a coroutine yielding it resumes next frame).
	public sealed class WWW : IDisposable
	{
		/// <summary>
		/// Every request here gives up after 10 seconds with the error "Request timeout"; Unity's
		/// WWW sets no timeout of its own.
		/// </summary>
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		AssetBundle m_bundle;
		Texture2D m_texture;

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string text { get { return bytes == null ? "" : AssetJson.Utf8(bytes); } }
		public AssetBundle assetBundle
		{
			get { if (m_bundle == null && error == null && bytes != null) m_bundle = AssetBundle.CreateFromMemoryImmediate(bytes); return m_bundle; }
		}
		public Texture2D texture
		{
			get { if (m_texture == null) { m_texture = Texture2D.FromImage(bytes); m_texture.name = Path.GetFileNameWithoutExtension(url.Split('?')[0]); } return m_texture; }
		}

		public WWW(string url) { Request(url, null); }
		public WWW(string url, byte[] postData) { Request(url, postData ?? new byte[0]); }

		void Request(string address, byte[] post)
		{
			url = address;
			try
			{
				if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = new Uri(address.Replace("file:////", "file:///")).LocalPath;	// Unity takes file:////abs too
					if (!File.Exists(path)) { error = "Couldn't open file " + path; return; }
					bytes = File.ReadAllBytes(path);
					return;
				}
				if (!address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					error = "<url> malformed";
					return;
				}
				HttpRequestMessage req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, address);
				if (post != null)
				{
					req.Content = new ByteArrayContent(post);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage res = s_client.Send(req))
				{
					MemoryStream ms = new MemoryStream();
					res.Content.ReadAsStream().CopyTo(ms);
					bytes = ms.ToArray();
					if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e is System.Threading.Tasks.TaskCanceledException ? "Request timeout" : e.Message;
			}
		}

		/// <summary>
		/// Empty, since the request finished in the constructor; Unity's Dispose also aborts a
		/// download still running.
		/// </summary>
		public void Dispose() { }

	}

	// The fields as added, which the Facebook stand-in reads (its API is the only taker of a form).
	public sealed class WWWForm
	{
		internal readonly List<string> names = new List<string>(), fileNames = new List<string>();
		internal readonly List<byte[]> values = new List<byte[]>();

		public void AddField(string fieldName, string value) { Add(fieldName, Encoding.UTF8.GetBytes(value ?? ""), null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { Add(fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat"); }
		void Add(string name, byte[] value, string fileName) { names.Add(name); values.Add(value); fileNames.Add(fileName); }
	}
}
