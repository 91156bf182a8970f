// HTTP requests: fetched by HttpClient in the background, answered on the main thread from the frame loop.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public interface BGIRequestResult
{
	void requestSuccessed(string responeStr, int requestTag);
	void requestFail(int requestTag);
	void requestSuccessedTexture(Texture texure, int requestTag);
}

public class BGHttpRequest : MonoBehaviour
{
	public enum RequestType { TEXT, IMAGE, BYTEARRAY }

	class Request
	{
		public BGIRequestResult receiver;
		public HttpRequestCallBack callback;
		public RequestType type;
		public string url;
		public int tag;
		public bool saveCache;
		public Task<byte[]> task;
	}

	static readonly HttpClient client = new HttpClient();
	static readonly Dictionary<int, Request> requests = new Dictionary<int, Request>();
	static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
	static int lastId;
	static BGHttpRequest runner;

	/// <summary>
	/// useCache answers from the bytes kept for the same url when there are any; saveCache keeps the
	/// reply's bytes for later requests and for getCache. The reply comes with tag on a later frame.
	/// </summary>
	public static int newRequest(BGIRequestResult receiver, RequestType type, string url, int tag, float timeout = 20f, bool useCache = false, bool saveCache = false)
	{
		return start(receiver, null, type, url, tag, timeout, useCache, saveCache);
	}

	/// <summary>
	/// The callback gets a string (TEXT, BYTEARRAY) or a Texture2D (IMAGE), or null on failure.
	/// </summary>
	public static int simpleRequest(HttpRequestCallBack callback, RequestType type, string url, bool useCache = false, bool saveCache = false)
	{
		return start(null, callback, type, url, 0, 20f, useCache, saveCache);
	}

	public static void cancelRequest(int id)
	{
		requests.Remove(id);
	}

	public static byte[] getCache(string url)
	{
		byte[] bytes;
		return url != null && cache.TryGetValue(url, out bytes) ? bytes : null;
	}

	static int start(BGIRequestResult receiver, HttpRequestCallBack callback, RequestType type, string url, int tag, float timeout, bool useCache, bool saveCache)
	{
		// A missing runner means the scene graph was reset, so requests left from before are dropped.
		if (runner == null)
		{
			requests.Clear();
			GameObject go = new GameObject("BGHttpRequest");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<BGHttpRequest>();
		}
		Request r = new Request { receiver = receiver, callback = callback, type = type, url = url, tag = tag, saveCache = saveCache };
		byte[] hit = useCache ? getCache(url) : null;
		r.task = hit != null ? Task.FromResult(hit) : fetch(url, timeout);
		requests[++lastId] = r;
		return lastId;
	}

	static async Task<byte[]> fetch(string url, float timeout)
	{
		using (CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeout)))
		using (HttpResponseMessage res = await client.GetAsync(url, cts.Token))
		{
			res.EnsureSuccessStatusCode();
			return await res.Content.ReadAsByteArrayAsync(cts.Token);
		}
	}

	void Update()
	{
		List<int> done = new List<int>();
		foreach (KeyValuePair<int, Request> p in requests)
		{
			if (p.Value.task.IsCompleted) done.Add(p.Key);
		}
		foreach (int id in done)
		{
			Request r;
			// A callback may have cancelled a later request of this frame.
			if (!requests.TryGetValue(id, out r)) continue;
			requests.Remove(id);
			deliver(r);
		}
	}

	static void deliver(Request r)
	{
		object result = null;
		if (r.task.Status == TaskStatus.RanToCompletion)
		{
			byte[] bytes = r.task.Result;
			if (r.saveCache) cache[r.url] = bytes;
			if (r.type == RequestType.IMAGE)
			{
				Texture2D tex = new Texture2D(2, 2);
				if (tex.LoadImage(bytes)) result = tex;
			}
			else
			{
				string s = Encoding.UTF8.GetString(bytes);
				result = s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
		if (r.callback != null)
		{
			r.callback(result);
			return;
		}
		// A receiver component destroyed while waiting gets nothing.
		if (r.receiver == null || (r.receiver is UnityEngine.Object && (UnityEngine.Object)r.receiver == null)) return;
		if (result == null) r.receiver.requestFail(r.tag);
		else if (result is Texture) r.receiver.requestSuccessedTexture((Texture)result, r.tag);
		else r.receiver.requestSuccessed((string)result, r.tag);
	}
}
