// Stand-in for BestHTTP: an HTTP request that really goes out (HttpClient), a form POST of the
// fields added. The frame loop waits for it (Engine.TrackNetwork); yielded from a coroutine it keeps
// the coroutine waiting until it has finished. A reply of any status is Finished; no connection is
// Error; no reply within the engine's network timeout is TimedOut.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using StandIn;

namespace BestHTTP
{
	public enum HTTPMethods
	{
		Post,
	}

	public enum HTTPRequestStates
	{
		Initial,
		Processing,
		Finished,
		Error,
		Aborted,
		ConnectionTimedOut,
		TimedOut,
	}

	public class HTTPRequest : IEnumerator, IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate })
		{
			Timeout = System.Threading.Timeout.InfiniteTimeSpan,
		};

		readonly Uri uri;
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		CancellationTokenSource timeout;
		Task sending;
		volatile HTTPRequestStates state = HTTPRequestStates.Initial;
		string failure;
		int sentFrame;

		public HTTPRequest(Uri uri, HTTPMethods methodType)
		{
			this.uri = uri;
		}

		public HTTPRequestStates State { get { return state; } }

		/// <summary>The reply once the request is Finished, else null.</summary>
		public HTTPResponse Response { get; private set; }

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public HTTPRequest Send()
		{
			if (state != HTTPRequestStates.Initial) return this;
			state = HTTPRequestStates.Processing;
			sentFrame = Engine.FrameCount;
			timeout = new CancellationTokenSource(Engine.NetworkTimeout);
			sending = Post(timeout.Token);
			Engine.TrackNetwork(sending);
			return this;
		}

		async Task Post(CancellationToken token)
		{
			HTTPRequestStates result;
			try
			{
				using (HttpResponseMessage reply = await client.PostAsync(uri, new FormUrlEncodedContent(fields), token).ConfigureAwait(false))
				{
					byte[] data = await reply.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
					Response = new HTTPResponse(data);
				}
				result = HTTPRequestStates.Finished;
			}
			catch (OperationCanceledException)
			{
				result = HTTPRequestStates.TimedOut;
			}
			catch (Exception e)
			{
				failure = e.Message;
				result = HTTPRequestStates.Error;
			}
			state = result;
		}

		bool Done { get { return state >= HTTPRequestStates.Finished; } }

		/// <summary>True while the request is still on its way (a coroutine waits on it, and the next
		/// frame waits for it again), and in the frame it was sent, however fast the reply (the game
		/// goes on in a later frame, as on a device); a failure is logged when the wait ends.</summary>
		public bool MoveNext()
		{
			if (!Done || Engine.FrameCount == sentFrame)
			{
				if (sending != null) Engine.TrackNetwork(sending);
				return true;
			}
			if (failure != null) UnityEngine.Debug.Log("HTTPRequest " + uri + ": " + failure);
			failure = null;
			return false;
		}
		public object Current { get { return null; } }
		public void Reset() { }

		public void Dispose()
		{
			if (timeout != null) timeout.Dispose();
			timeout = null;
		}
	}

	public class HTTPResponse
	{
		internal HTTPResponse(byte[] data)
		{
			Data = data;
		}

		public byte[] Data { get; private set; }
		public string DataAsText { get { return Encoding.UTF8.GetString(Data); } }
	}
}
