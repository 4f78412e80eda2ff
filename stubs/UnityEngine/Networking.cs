// Stand-in for the Unity engine's web classes: UnityWebRequest, its handlers, WWW and WWWForm, doing
// real HTTP with HttpClient. A request for any host but this machine goes to the stub server named
// by the setting STUB_SERVER (default http://localhost:8888), with its path and query kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	internal static class Web
	{
		internal static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(30) };
		internal static string StubServer => Environment.GetEnvironmentVariable("STUB_SERVER") ?? "http://localhost:8888";

		internal static Uri Route(string url)
		{
			var uri = new Uri(url);
			if (uri.IsLoopback) return uri;
			return new Uri(StubServer.TrimEnd('/') + uri.PathAndQuery);
		}

		internal class Response { public long code; public byte[] body = new byte[0]; public Dictionary<string, string> headers = new(StringComparer.OrdinalIgnoreCase); public string error; }

		internal static Task<Response> Send(string method, string url, byte[] body, string contentType, Dictionary<string, string> headers, CancellationToken cancel)
		{
			return Task.Run(async () =>
			{
				var result = new Response();
				try
				{
					var msg = new HttpRequestMessage(new HttpMethod(method), Route(url));
					if (body != null)
					{
						msg.Content = new ByteArrayContent(body);
						if (contentType != null) msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
					}
					foreach (var h in headers)
					{
						if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { if (msg.Content != null) { msg.Content.Headers.Remove("Content-Type"); msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); } }
						else msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					using var resp = await client.SendAsync(msg, cancel);
					result.code = (long)resp.StatusCode;
					result.body = await resp.Content.ReadAsByteArrayAsync(cancel);
					foreach (var h in resp.Headers.Concat(resp.Content.Headers)) result.headers[h.Key] = string.Join(",", h.Value);
				}
				catch (Exception e) { result.code = 0; result.error = e is OperationCanceledException ? "Request aborted" : "Cannot connect to destination host"; }
				return result;
			});
		}

		/// <summary>Requests still on their way; while there are some, each frame takes a little real time.</summary>
		internal static int pending;

		/// <summary>A streamed GET whose progress is seen while it runs, for WWW.LoadFromCacheOrDownload.</summary>
		internal class Download
		{
			readonly CancellationTokenSource cancel = new CancellationTokenSource();
			internal readonly Task task;
			internal float progress;
			internal byte[] bytes;
			internal string error;
			internal Download(string url, Action<byte[]> stored)
			{
				Interlocked.Increment(ref pending);
				task = Task.Run(async () =>
				{
					try
					{
						using var resp = await client.GetAsync(Route(url), HttpCompletionOption.ResponseHeadersRead, cancel.Token);
						if (!resp.IsSuccessStatusCode) { error = "HTTP/1.1 " + (int)resp.StatusCode; return; }
						long total = resp.Content.Headers.ContentLength ?? 0;
						var ms = new MemoryStream();
						using var stream = await resp.Content.ReadAsStreamAsync(cancel.Token);
						var buffer = new byte[81920];
						int n;
						while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
						{
							ms.Write(buffer, 0, n);
							if (total > 0) progress = Math.Min(0.99f, (float)ms.Length / total);
						}
						bytes = ms.ToArray();
						stored(bytes);
						progress = 1;
					}
					catch (OperationCanceledException) { error = "Request aborted"; }
					catch (Exception) { error = "Cannot connect to destination host"; }
					finally { Interlocked.Decrement(ref pending); }
				});
			}
			internal void Abort() => cancel.Cancel();
		}

		/// <summary>The engine waits for the answer before the coroutine that yields on it resumes.</summary>
		internal static bool Done(Task t) { try { t.Wait(TimeSpan.FromSeconds(35)); } catch { } return true; }
	}

	public class DownloadHandler : IDisposable
	{
		internal byte[] bytes = new byte[0];
		public byte[] data => bytes;
		public string text => Encoding.UTF8.GetString(bytes);
		public bool isDone { get; internal set; }
		internal virtual void Receive(byte[] body) { bytes = body; isDone = true; }
		public void Dispose() { }
	}
	public class DownloadHandlerBuffer : DownloadHandler { }
	public class DownloadHandlerTexture : DownloadHandler
	{
		public Texture2D texture { get; private set; }
		public DownloadHandlerTexture() { }
		/// <summary>
		/// readable is ignored here, whereas Unity uses it to decide whether the texture stays
		/// readable from script.
		/// </summary>
		public DownloadHandlerTexture(bool readable) { }
		internal override void Receive(byte[] body) { base.Receive(body); texture = new Texture2D(2, 2); texture.LoadImage(body); }
		/// <summary>Unity 5.6: a request with no response (isError) throws, as the engine's checked downloader does.</summary>
		public static Texture2D GetContent(UnityWebRequest www) => www.isError ? throw new InvalidOperationException(www.error) : (www.downloadHandler as DownloadHandlerTexture)?.texture;
	}
	public class DownloadHandlerAssetBundle : DownloadHandler
	{
		public AssetBundle assetBundle { get; private set; }
		/// <summary>
		/// url and crc are ignored, so no CRC check is made. Unity rejects a bundle whose CRC does
		/// not match a non-zero crc.
		/// </summary>
		public DownloadHandlerAssetBundle(string url, uint crc) { }
		internal override void Receive(byte[] body) { base.Receive(body); assetBundle = AssetBundle.LoadFromMemory(body); }
		public static AssetBundle GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
	}

	public class UploadHandler : IDisposable
	{
		internal byte[] bytes;
		public byte[] data => bytes;
		public string contentType { get; set; }
		public void Dispose() { }
	}
	public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { bytes = data; } }

	public class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbDELETE = "DELETE";
		readonly Dictionary<string, string> headers = new Dictionary<string, string>();
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		Task<Web.Response> task;
		Web.Response response;

		public string url { get; set; }
		public string method { get; set; } = "GET";
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		/// <summary>
		/// timeout and chunkedTransfer are stored but never read. Every request runs under the
		/// client's fixed 30-second limit, unlike Unity, which aborts after timeout seconds when it
		/// is non-zero and uses chunkedTransfer to choose the transfer encoding.
		/// </summary>
		public int timeout { get; set; }
		public bool chunkedTransfer { get; set; }
		public bool disposeDownloadHandlerOnDispose { get; set; } = true;

		public UnityWebRequest() { }
		public UnityWebRequest(string url) { this.url = url; }
		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
		public UnityWebRequest(string url, string method, DownloadHandler d, UploadHandler u) { this.url = url; this.method = method; downloadHandler = d; uploadHandler = u; }

		public static UnityWebRequest Get(string url) => new UnityWebRequest(url, "GET", new DownloadHandlerBuffer(), null);
		public static UnityWebRequest Delete(string url) => new UnityWebRequest(url, "DELETE");
		public static UnityWebRequest Head(string url) => new UnityWebRequest(url, "HEAD");
		public static UnityWebRequest GetTexture(string url) => new UnityWebRequest(url, "GET", new DownloadHandlerTexture(), null);
		public static UnityWebRequest GetAssetBundle(string url) => new UnityWebRequest(url, "GET", new DownloadHandlerAssetBundle(url, 0), null);
		public static UnityWebRequest Put(string url, string data) => Put(url, Encoding.UTF8.GetBytes(data));
		public static UnityWebRequest Put(string url, byte[] data) => new UnityWebRequest(url, "PUT", new DownloadHandlerBuffer(), new UploadHandlerRaw(data) { contentType = "application/octet-stream" });
		public static UnityWebRequest Post(string url, string data) => new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(WWW.EscapeURL(data))) { contentType = "application/x-www-form-urlencoded" });
		public static UnityWebRequest Post(string url, WWWForm form) => new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(form.data) { contentType = form.contentType });
		public static UnityWebRequest Post(string url, Dictionary<string, string> fields)
		{
			var form = new WWWForm();
			foreach (var f in fields) form.AddField(f.Key, f.Value);
			return Post(url, form);
		}
		public static string EscapeURL(string s) => WWW.EscapeURL(s);

		public void SetRequestHeader(string name, string value) => headers[name] = value;
		public string GetRequestHeader(string name) => headers.TryGetValue(name, out var v) ? v : null;
		public string GetResponseHeader(string name) => response != null && response.headers.TryGetValue(name, out var v) ? v : null;
		public Dictionary<string, string> GetResponseHeaders() => response?.headers;

		public AsyncOperation Send()
		{
			task = Web.Send(method, url, uploadHandler?.bytes, uploadHandler?.contentType, headers, cancel.Token);
			// doneCheck blocks the calling thread in Web.Done until the reply arrives, for up to
			// 35 seconds. So the operation is done at its first check, unlike Unity, where the
			// request runs on while frames go by. progress is only ever 0 or 1.
			return new AsyncOperation { doneCheck = () => { Finish(); return true; }, progressCheck = () => task.IsCompleted ? 1 : 0 };
		}
		public AsyncOperation SendWebRequest() => Send();
		void Finish()
		{
			if (response != null || task == null) return;
			Web.Done(task);
			response = task.IsCompletedSuccessfully ? task.Result : new Web.Response { error = "Request timeout" };
			if (response.error == null) downloadHandler?.Receive(response.body);
		}
		public void Abort() { cancel.Cancel(); }
		/// <summary>
		/// Once the request is sent, this waits for the reply and then returns true, whereas Unity
		/// returns false until the request finishes.
		/// </summary>
		public bool isDone { get { if (task == null) return false; Finish(); return true; } }
		/// <summary>Unity 5.6: true only when no HTTP response came back.</summary>
		public bool isError { get { Finish(); return response?.error != null; } }
		public bool isNetworkError => isError;
		public bool isHttpError { get { Finish(); return response != null && response.code >= 400; } }
		public long responseCode { get { Finish(); return response?.code ?? 0; } }
		public string error { get { Finish(); return response?.error ?? (response != null && response.code >= 400 ? "HTTP/1.1 " + response.code : null); } }
		/// <summary>
		/// Jumps from 0 straight to 1, and uploadProgress copies it, whereas Unity reports partial
		/// progress for each direction.
		/// </summary>
		public float downloadProgress => task != null && task.IsCompleted ? 1 : 0;
		public float uploadProgress => downloadProgress;
		public ulong downloadedBytes => (ulong)(response?.body.Length ?? 0);
		/// <summary>
		/// Only the token source is released. Handlers are left alone whatever
		/// disposeDownloadHandlerOnDispose says, unlike Unity, which disposes them when it is true.
		/// </summary>
		public void Dispose() { cancel.Dispose(); }
	}
}

namespace UnityEngine
{
	using UnityEngine.Networking;

	public class WWWForm
	{
		readonly List<(string name, byte[] data, string file, string mime)> fields = new List<(string, byte[], string, string)>();
		readonly string boundary = "----stand-in-" + Guid.NewGuid().ToString("N");
		bool multipart;
		public void AddField(string name, string value) => fields.Add((name, Encoding.UTF8.GetBytes(value ?? ""), null, null));
		public void AddField(string name, int value) => AddField(name, value.ToString());
		public void AddBinaryData(string name, byte[] data, string fileName = null, string mimeType = null) { multipart = true; fields.Add((name, data, fileName ?? name + ".dat", mimeType ?? "application/octet-stream")); }
		public string contentType => multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded";
		public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", contentType } };
		public byte[] data
		{
			get
			{
				if (!multipart) return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.name) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(f.data)))));
				var ms = new MemoryStream();
				void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
				foreach (var f in fields)
				{
					W("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" + (f.file != null ? "; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime : "") + "\r\n\r\n");
					ms.Write(f.data, 0, f.data.Length);
					W("\r\n");
				}
				W("--" + boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly UnityWebRequest request;
		readonly AsyncOperation op;
		readonly Web.Download download;
		byte[] cached;
		public string url { get; }
		/// <summary>A bundle from the cache on disk, else downloaded and then cached under url and version.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url, version);
		WWW(string url, int version)
		{
			this.url = url;
			string path = Caching.PathFor(url, version);
			if (File.Exists(path)) { cached = File.ReadAllBytes(path); return; }
			download = new Web.Download(url, b => { Directory.CreateDirectory(Caching.Folder); File.WriteAllBytes(path, b); });
		}
		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			request = new UnityWebRequest(url, postData == null ? "GET" : "POST", new DownloadHandlerBuffer(), postData == null ? null : new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" });
			if (headers != null) foreach (var h in headers) request.SetRequestHeader(h.Key, h.Value);
			op = request.Send();
		}
		public override bool keepWaiting => !isDone;
		public bool isDone => cached != null || (download != null ? download.task.IsCompleted : op.isDone);
		public float progress => cached != null ? 1 : download != null ? download.progress : op.progress;
		public string error => cached != null ? null : download != null ? download.error : request.error;
		public string text => Encoding.UTF8.GetString(bytes ?? new byte[0]);
		public byte[] bytes => cached ?? (download != null ? download.bytes : request.downloadHandler.data);
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public AssetBundle assetBundle => AssetBundle.LoadFromMemory(bytes);
		public Dictionary<string, string> responseHeaders => request.GetResponseHeaders();
		public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
		public void Dispose() { request?.Abort(); download?.Abort(); }
		public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
		public static string UnEscapeURL(string s) => Uri.UnescapeDataString((s ?? "").Replace("+", " "));
	}
}
