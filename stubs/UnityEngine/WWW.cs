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
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		AssetBundle m_bundle;
		Texture2D m_texture;

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public Dictionary<string, string> responseHeaders { get; private set; }
		public string text { get { return bytes == null ? "" : AssetJson.Utf8(bytes); } }
		public AssetBundle assetBundle
		{
			get { if (m_bundle == null && error == null && bytes != null) m_bundle = AssetBundle.CreateFromMemoryImmediate(bytes); return m_bundle; }
		}
		public Texture2D texture
		{
			get { if (m_texture == null) { m_texture = Texture2D.FromImage(bytes); m_texture.name = Path.GetFileNameWithoutExtension(url.Split('?')[0]); } return m_texture; }
		}

		public WWW(string url) { Request(url, null, null); }
		public WWW(string url, byte[] postData) { Request(url, postData ?? new byte[0], null); }

		void Request(string address, byte[] post, Dictionary<string, string> headers)
		{
			url = address;
			responseHeaders = new Dictionary<string, string>();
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
				if (headers != null)
					foreach (var h in headers)
					{
						if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
						{
							req.Content.Headers.Remove(h.Key);
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				using (HttpResponseMessage res = s_client.Send(req))
				{
					MemoryStream ms = new MemoryStream();
					res.Content.ReadAsStream().CopyTo(ms);
					bytes = ms.ToArray();
					foreach (var h in res.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in res.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					responseHeaders["STATUS"] = "HTTP/1.1 " + (int)res.StatusCode + " " + res.ReasonPhrase;
					if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e is System.Threading.Tasks.TaskCanceledException ? "Request timeout" : e.Message;
			}
		}

		public void Dispose() { }

	}

	// Fields only: application/x-www-form-urlencoded; with binary data: multipart/form-data.
	public sealed class WWWForm
	{
		readonly List<string> m_names = new List<string>(), m_fileNames = new List<string>(), m_types = new List<string>();
		readonly List<byte[]> m_values = new List<byte[]>();
		readonly string m_boundary = "----UnityForm" + Guid.NewGuid().ToString("N").Substring(0, 16);
		bool m_multipart;

		public void AddField(string fieldName, string value) { Add(fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, "text/plain; charset=\"utf-8\""); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_multipart = true;
			Add(fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream");
		}
		void Add(string name, byte[] value, string fileName, string type) { m_names.Add(name); m_values.Add(value); m_fileNames.Add(fileName); m_types.Add(type); }

		public Dictionary<string, string> headers
		{
			get
			{
				return new Dictionary<string, string> { { "Content-Type", m_multipart ? "multipart/form-data; boundary=\"" + m_boundary + "\"" : "application/x-www-form-urlencoded" } };
			}
		}

		public byte[] data
		{
			get
			{
				MemoryStream ms = new MemoryStream();
				if (!m_multipart)
				{
					List<string> parts = new List<string>();
					for (int i = 0; i < m_names.Count; i++)
						parts.Add(Uri.EscapeDataString(m_names[i]) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(m_values[i])));
					return Encoding.UTF8.GetBytes(string.Join("&", parts));
				}
				for (int i = 0; i < m_names.Count; i++)
				{
					string head = "--" + m_boundary + "\r\nContent-Type: " + m_types[i] + "\r\nContent-disposition: form-data; name=\"" + m_names[i] + "\""
						+ (m_fileNames[i] != null ? "; filename=\"" + m_fileNames[i] + "\"" : "") + "\r\n\r\n";
					Write(ms, Encoding.UTF8.GetBytes(head));
					Write(ms, m_values[i]);
					Write(ms, Encoding.UTF8.GetBytes("\r\n"));
				}
				Write(ms, Encoding.UTF8.GetBytes("--" + m_boundary + "--\r\n"));
				return ms.ToArray();
			}
		}
		static void Write(MemoryStream ms, byte[] b) { ms.Write(b, 0, b.Length); }
	}
}
