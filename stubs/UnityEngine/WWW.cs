// Stand-in for Unity's WWW and WWWForm: a real HTTP POST of the form through HttpClient (so http_proxy applies).
// Each request is shown as "http: POST <url> key=value&...".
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
	/// An HTTP POST started by the constructor on a worker thread. `yield return www` waits for it: the wait
	/// blocks the frame until the answer (or the failure, in error) is in (at most 30 s), so a host stepping
	/// frames sees the answer the next frame.
	/// </summary>
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient();

		private readonly Task task;
		private volatile bool done;
		private byte[] body;
		private string failure;

		public WWW(string url, WWWForm form)
		{
			string fields = form.Join(false);
			Host.Show("http", "POST " + url + (fields.Length > 0 ? " " + fields : string.Empty));
			task = Task.Run(() => Send(url, form));
		}

		/// <summary>Null when the request succeeded, else the status ("404 Not Found") or the failure.</summary>
		public string error
		{
			get { return done ? failure : null; }
		}

		public string text
		{
			get { return done && body != null ? Encoding.UTF8.GetString(body) : string.Empty; }
		}

		/// <summary>A coroutine's wait on it: blocks until the answer is in (at most 30 s).</summary>
		internal bool KeepWaiting
		{
			get
			{
				task.Wait(TimeSpan.FromSeconds(30));
				return !done;
			}
		}

		private async Task Send(string url, WWWForm form)
		{
			try
			{
				var content = new ByteArrayContent(form.data);
				content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				HttpResponseMessage response = await client.PostAsync(url, content);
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
