// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm, doing real HTTP with HttpClient. A
// WWW is yielded from a coroutine and is done when the reply (or the failure) has arrived. Addresses
// another stand-in serves (WWW.Answered) are answered in this process instead.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using StandIn;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		/// <summary>The url-encoded body.</summary>
		public byte[] data
		{
			get
			{
				string body = string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)));
				return Encoding.UTF8.GetBytes(body);
			}
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		internal static readonly HttpClient client = new HttpClient();

		/// <summary>
		/// Addresses answered in this process by another stand-in, by the start of the url: the
		/// answer is the body, or null for "404 Not Found".
		/// </summary>
		public static readonly Dictionary<string, Func<string, byte[]>> Answered = new Dictionary<string, Func<string, byte[]>>();

		readonly Task task;
		byte[] mBytes = new byte[0];
		string mError;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Fetch(url, form);
			Engine.TrackNetwork(task);
		}

		async Task Fetch(string url, WWWForm form)
		{
			Func<string, byte[]> answer;
			lock (Answered) answer = Answered.Where(a => url.StartsWith(a.Key, StringComparison.Ordinal)).Select(a => a.Value).FirstOrDefault();
			if (answer != null)
			{
				mBytes = answer(url) ?? new byte[0];
				if (mBytes.Length == 0) mError = "404 Not Found";
				return;
			}
			try
			{
				HttpResponseMessage reply = form == null
					? await client.GetAsync(url).ConfigureAwait(false)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
				mBytes = await reply.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!reply.IsSuccessStatusCode) mError = ((int)reply.StatusCode) + " " + reply.ReasonPhrase;
			}
			catch (Exception e)
			{
				mError = e.Message;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? mError : null; } }
		public byte[] bytes { get { return isDone ? mBytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		/// <summary>A blank picture when an image arrived (the pixels are not decoded), else null.</summary>
		public Texture2D texture
		{
			get
			{
				if (!isDone || mError != null || mBytes.Length == 0) return null;
				return new Texture2D(128, 128) { name = url };
			}
		}

		/// <summary>While the reply is out, each next frame waits for it too.</summary>
		public override bool keepWaiting
		{
			get
			{
				if (task.IsCompleted) return false;
				Engine.TrackNetwork(task);
				return true;
			}
		}

		public void Dispose() { }
	}
}
