// Stands in for UnityEngine.WWW: file:// and jar:file://A!/B (read as the file A/B) are read at once, http(s) with a
// real request (HttpClient) in the background. A coroutine that yields it resumes once isDone.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private static readonly HttpClient _http = new HttpClient();
		private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
		private volatile bool _done;
		private byte[] _bytes = new byte[0];
		private string _error;

		public readonly string url;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				Request();
			else if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase) && url.IndexOf("!/", StringComparison.Ordinal) > 0)
			{
				int bang = url.IndexOf("!/", StringComparison.Ordinal);
				ReadFile(url.Substring(11, bang - 11) + "/" + url.Substring(bang + 2));
			}
			else if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				ReadFile(url.Substring(7));
			else
				Finish(null, "<url> malformed: " + url);
		}

		private void ReadFile(string path)
		{
			path = Uri.UnescapeDataString(path);
			if (File.Exists(path)) Finish(File.ReadAllBytes(path), null);
			else Finish(null, "Couldn't open file " + path);
		}

		private async void Request()
		{
			try
			{
				using (HttpResponseMessage response = await _http.GetAsync(url, _cancel.Token))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync(_cancel.Token);
					Finish(body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			}
			catch (Exception e)
			{
				Finish(null, e is OperationCanceledException ? "Aborted" : e.Message);
			}
		}

		private void Finish(byte[] body, string error)
		{
			_bytes = body ?? new byte[0];
			_error = error;
			_done = true;
		}

		public bool isDone { get { return _done; } }
		/// <summary>null when the request succeeded.</summary>
		public string error { get { return _done ? _error : null; } }
		public byte[] bytes { get { return _done ? _bytes : new byte[0]; } }

		/// <summary>UTF-8; a byte-order mark stays as the first character, as the project's readers expect.</summary>
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		/// <summary>A new texture from the bytes on every call.</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				LoadImageIntoTexture(tex);
				return tex;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (!tex.LoadImage(bytes)) Debug.LogError("WWW: " + url + " holds no PNG/JPG image");
		}

		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }

		/// <summary>Aborts a request still running.</summary>
		public void Dispose()
		{
			if (!_done) _cancel.Cancel();
		}
	}
}
