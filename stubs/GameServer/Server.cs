// Stand-in for the game's own server: the HTTP side. It listens on http://127.0.0.1:port/ only,
// reads the form fields the game posts (url-encoded or multipart, plus the query string), hands
// them to GameState and answers the reply XML gzip-compressed, as WebClient.DecompressData
// expects. An endpoint GameState does not know is answered 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	public sealed class Server
	{
		readonly HttpListener mListener;
		readonly GameState mState;
		volatile bool mRunning;

		/// <summary>The base address the game's ServerSettings.ServerURL should hold; ends with "/".</summary>
		public string Url { get; private set; }

		/// <summary>The port the server listens on.</summary>
		public int Port { get; private set; }

		Server(int port, GameData data)
		{
			Port = port;
			Url = "http://127.0.0.1:" + port + "/";
			mState = new GameState(data);
			mListener = new HttpListener();
			mListener.IgnoreWriteExceptions = true;
			mListener.Prefixes.Add(Url);
		}

		/// <summary>
		/// Starts a server on 127.0.0.1. Port 0 picks a free port. dataFile null reads data.xml
		/// beside this assembly (or the copy embedded in it).
		/// </summary>
		public static Server Start(int port, string dataFile = null)
		{
			GameData data = GameData.Load(dataFile);
			if (port != 0)
			{
				Server fixedServer = new Server(port, data);
				fixedServer.Run();
				return fixedServer;
			}
			// A free port is asked of the system; another process may take it before HttpListener
			// binds, so a few tries are made.
			for (int attempt = 0; ; attempt++)
			{
				Server server = new Server(FreePort(), data);
				try
				{
					server.Run();
					return server;
				}
				catch (HttpListenerException)
				{
					if (attempt >= 4) throw;
				}
			}
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		void Run()
		{
			mListener.Start();
			mRunning = true;
			Task.Run(AcceptLoop);
		}

		/// <summary>Stops listening; requests in flight are dropped.</summary>
		public void Stop()
		{
			if (!mRunning) return;
			mRunning = false;
			try { mListener.Stop(); mListener.Close(); } catch (ObjectDisposedException) { }
		}

		/// <summary>
		/// Binds a Facebook access token to a Facebook user, as the real server would learn from the
		/// Graph API. Without this a token gets a uid of the server's own. Binding a uid that is
		/// already on the server (e.g. a PLAYER of the data file) makes the token act as that player.
		/// </summary>
		public void RegisterFacebookUser(string accessToken, string uid, string name, string firstName = null)
		{
			mState.RegisterFacebookUser(accessToken, uid, name, firstName);
		}

		readonly List<string> mRequests = new List<string>();

		/// <summary>The endpoints asked for so far, in order ("m_xml_version.php", ...).</summary>
		public IList<string> Requests
		{
			get { lock (mRequests) return mRequests.ToArray(); }
		}

		/// <summary>How often m_xml_save_log has recorded the given log_type.</summary>
		public int LogCount(string logType)
		{
			return mState.LogCount(logType);
		}

		async Task AcceptLoop()
		{
			while (mRunning)
			{
				HttpListenerContext context;
				try
				{
					context = await mListener.GetContextAsync().ConfigureAwait(false);
				}
				catch (Exception)
				{
					// The listener was stopped.
					return;
				}
				_ = Task.Run(() => Serve(context));
			}
		}

		void Serve(HttpListenerContext context)
		{
			try
			{
				string endpoint = context.Request.Url.AbsolutePath;
				int slash = endpoint.LastIndexOf('/');
				if (slash >= 0) endpoint = endpoint.Substring(slash + 1);

				Dictionary<string, string> fields = ReadFields(context.Request);
				lock (mRequests) mRequests.Add(endpoint);
				string reply = mState.Handle(endpoint, fields);

				if (reply == null)
				{
					context.Response.StatusCode = 404;
					WriteBody(context, Encoding.UTF8.GetBytes("unknown endpoint " + endpoint), "text/plain; charset=utf-8", false);
					return;
				}
				WriteBody(context, Gzip(Encoding.UTF8.GetBytes(reply)), "text/xml; charset=utf-8", true);
			}
			catch (Exception e)
			{
				try
				{
					context.Response.StatusCode = 500;
					WriteBody(context, Encoding.UTF8.GetBytes(e.ToString()), "text/plain; charset=utf-8", false);
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// The body is always gzip, which the game unpacks itself. Content-Encoding is added only for
		/// a client that said it accepts gzip (curl --compressed, a decompressing HttpClient), so a
		/// plain client gets the raw gzip bytes as the game's server sent them.
		/// </summary>
		static void WriteBody(HttpListenerContext context, byte[] body, string contentType, bool gzipped)
		{
			HttpListenerResponse response = context.Response;
			if (gzipped)
			{
				string accept = context.Request.Headers["Accept-Encoding"] ?? string.Empty;
				if (accept.IndexOf("gzip", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					response.AddHeader("Content-Encoding", "gzip");
					response.ContentType = contentType;
				}
				else
				{
					response.ContentType = "application/x-gzip";
				}
			}
			else
			{
				response.ContentType = contentType;
			}
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.OutputStream.Close();
		}

		static byte[] Gzip(byte[] data)
		{
			using (MemoryStream output = new MemoryStream())
			{
				using (GZipStream zip = new GZipStream(output, CompressionLevel.Optimal, true))
				{
					zip.Write(data, 0, data.Length);
				}
				return output.ToArray();
			}
		}

		static Dictionary<string, string> ReadFields(HttpListenerRequest request)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			ParseUrlEncoded(request.Url.Query.TrimStart('?'), fields);

			if (!request.HasEntityBody) return fields;
			byte[] body;
			using (MemoryStream buffer = new MemoryStream())
			{
				request.InputStream.CopyTo(buffer);
				body = buffer.ToArray();
			}

			string contentType = request.ContentType ?? string.Empty;
			if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
			{
				ParseMultipart(body, contentType, fields);
			}
			else
			{
				ParseUrlEncoded(Encoding.UTF8.GetString(body), fields);
			}
			return fields;
		}

		static void ParseUrlEncoded(string text, Dictionary<string, string> fields)
		{
			if (string.IsNullOrEmpty(text)) return;
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				fields[Unescape(key)] = Unescape(value);
			}
		}

		static string Unescape(string text)
		{
			return Uri.UnescapeDataString(text.Replace('+', ' '));
		}

		/// <summary>Reads the text parts of a multipart/form-data body.</summary>
		static void ParseMultipart(byte[] body, string contentType, Dictionary<string, string> fields)
		{
			string boundary = null;
			foreach (string part in contentType.Split(';'))
			{
				string p = part.Trim();
				if (p.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase))
				{
					boundary = p.Substring("boundary=".Length).Trim('"');
				}
			}
			if (boundary == null) return;

			// Latin-1 keeps one char per byte, so the parts can be cut as text and turned back
			// into UTF-8 afterwards.
			Encoding latin1 = Encoding.Latin1;
			string text = latin1.GetString(body);
			string[] sections = text.Split(new[] { "--" + boundary }, StringSplitOptions.None);
			foreach (string section in sections)
			{
				int headerEnd = section.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (headerEnd < 0) continue;
				string headers = section.Substring(0, headerEnd);
				string content = section.Substring(headerEnd + 4);
				if (content.EndsWith("\r\n", StringComparison.Ordinal)) content = content.Substring(0, content.Length - 2);

				int nameAt = headers.IndexOf("name=\"", StringComparison.OrdinalIgnoreCase);
				if (nameAt < 0) continue;
				nameAt += "name=\"".Length;
				int nameEnd = headers.IndexOf('"', nameAt);
				if (nameEnd < 0) continue;
				string name = headers.Substring(nameAt, nameEnd - nameAt);
				fields[name] = Encoding.UTF8.GetString(latin1.GetBytes(content));
			}
		}
	}
}
