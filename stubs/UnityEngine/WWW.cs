// Stand-in for Unity's WWW and WWWForm: a real HTTP request through HttpClient (so http_proxy applies),
// POST with a form, else GET. Each request is shown as "http: POST <url> key=value&...".
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>Fields for a POST, sent as application/x-www-form-urlencoded.</summary>
	public class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		/// <summary>The encoded body.</summary>
		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(Join(true)); }
		}

		internal string Join(bool escape)
		{
			var parts = new List<string>();
			foreach (var field in fields)
			{
				parts.Add(escape
					? Uri.EscapeDataString(field.Key) + "=" + Uri.EscapeDataString(field.Value ?? string.Empty)
					: field.Key + "=" + field.Value);
			}
			return string.Join("&", parts);
		}
	}

	/// <summary>
	/// An HTTP request started by the constructor on a worker thread. isDone turns true when the answer (or
	/// the failure, in error) is in. `yield return www` waits for it: the wait blocks the frame until the
	/// answer is in (at most 30 s), so a host stepping frames sees the answer the next frame.
	/// </summary>
	public class WWW : IYieldWait, IDisposable
	{
		private static readonly HttpClient client = new HttpClient();

		private readonly Task task;
		private volatile bool done;
		private byte[] body;
		private string failure;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			string fields = form == null ? string.Empty : form.Join(false);
			Host.Show("http", (form == null ? "GET " : "POST ") + url + (fields.Length > 0 ? " " + fields : string.Empty));
			task = Task.Run(() => Send(url, form));
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return done; }
		}

		/// <summary>Null when the request succeeded, else the status ("404 Not Found") or the failure.</summary>
		public string error
		{
			get { return done ? failure : null; }
		}

		public byte[] bytes
		{
			get { return done && body != null ? body : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		bool IYieldWait.KeepWaiting
		{
			get
			{
				task.Wait(TimeSpan.FromSeconds(30));
				return !done;
			}
		}

		public void Dispose()
		{
		}

		private async Task Send(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response;
				if (form == null)
				{
					response = await client.GetAsync(url);
				}
				else
				{
					var content = new ByteArrayContent(form.data);
					content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
					response = await client.PostAsync(url, content);
				}

				body = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode)
				{
					failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			finally
			{
				done = true;
			}
		}
	}
}
