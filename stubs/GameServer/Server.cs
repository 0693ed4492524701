// Stand-in for the game's servers (the "rest" web services that Cross.Service, Cross.FacebookService,
// Cross.TwitterService and Cross.PlayStatus call). It is not a rebuild of them: a plain HTTP listener that the
// game reaches through http_proxy, keeps users in memory (and, given a users file, in that JSON file: read at
// start, written after each change), records the other calls, and answers main data, notices and server time
// from data.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// The game server stand-in. Requests arrive through a proxy setting, so RawUrl is the absolute URL of the
	/// real server; only the path is routed on (its last two segments, e.g. "user/register").
	/// </summary>
	public class Server : IDisposable
	{
		#region user
		/// <summary>
		/// One user, with the fields of Cross.UserJsonObject (dates as "yyyy-MM-ddTHH:mm:ss" strings).
		/// </summary>
		public class User
		{
			public int id;
			public string generateId;
			public string publicId;
			public string countryCode;
			public string userName;
			public int int01, int02, int03, int04, int05, int06, int07, int08, int09, int10;
			public string insertDatetime;
			public string insertDate;
			public string updateDatetime;
			public string updateDate;
			public int appVer;
			public string model;
		}
		#endregion

		private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		private static readonly Regex relativeTime = new Regex(@"^now(?:([+-]\d+)([dhm]))?$");

		private readonly int port;
		private readonly Dictionary<string, User> users = new Dictionary<string, User>();
		private readonly string usersPath;
		private JsonObject data;
		private HttpListener listener;
		private Thread thread;

		/// <summary>
		/// Every request as "path fields" (fields as name=value, space separated), in arrival order.
		/// </summary>
		public List<string> Requests { get; } = new List<string>();

		/// <summary>
		/// Where each request line goes ("server: " + line); Console.WriteLine unless set (null: silent).
		/// </summary>
		public Action<string> Output { get; set; } = Console.WriteLine;

		public int Port
		{
			get { return port; }
		}

		/// <summary>
		/// The users kept in memory, by generate id.
		/// </summary>
		public IReadOnlyDictionary<string, User> Users
		{
			get { return users; }
		}

		/// <summary>
		/// With dataPath's main data, else the data.json next to the executable; users kept in usersPath when
		/// given, else only in memory.
		/// </summary>
		public Server(int port, string dataPath = null, string usersPath = null)
		{
			this.port = port;
			data = JsonNode.Parse(File.ReadAllText(dataPath ?? Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();
			this.usersPath = usersPath;
			if (usersPath != null && File.Exists(usersPath))
				users = JsonSerializer.Deserialize<Dictionary<string, User>>(File.ReadAllText(usersPath), jsonOptions);
		}

		#region lifetime
		/// <summary>
		/// Listens for every host name: proxied requests name the real server's host.
		/// </summary>
		public void Start()
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://*:" + port + "/");
			listener.Start();
			thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		public void Stop()
		{
			if (listener == null)
				return;
			listener.Close();
			thread.Join(2000);
			listener = null;
		}

		public void Dispose()
		{
			Stop();
		}

		/// <summary>
		/// A port that is free on 127.0.0.1 right now.
		/// </summary>
		public static int FreePort()
		{
			TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
			tcp.Start();
			int free = ((IPEndPoint)tcp.LocalEndpoint).Port;
			tcp.Stop();
			return free;
		}

		private void Loop()
		{
			HttpListener l = listener;
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = l.GetContext();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				try
				{
					Handle(context);
				}
				catch (Exception e)
				{
					Output?.Invoke("server: error " + e.Message);
					try
					{
						context.Response.Abort();
					}
					catch (Exception)
					{
					}
				}
			}
		}
		#endregion

		#region request
		private void Handle(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			Uri uri;
			string path = Uri.TryCreate(request.RawUrl, UriKind.Absolute, out uri) ? uri.AbsolutePath : request.RawUrl;
			List<KeyValuePair<string, string>> fields;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				fields = ParseForm(reader.ReadToEnd());
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> pair in fields)
				form[pair.Key] = pair.Value;

			string line = path + " " + string.Join(" ", fields.Select(p => p.Key + "=" + p.Value.Replace("\r", "\\r").Replace("\n", "\\n")));
			int status = 200;
			string answer;
			lock (users)
			{
				answer = Answer(Route(path), form, out status);
			}
			if (status != 200)
				line += answer == null ? " (unknown path: 404)" : " (unknown generateId: 404)";
			lock (Requests)
				Requests.Add(line);
			Output?.Invoke("server: " + line);

			byte[] body = Encoding.UTF8.GetBytes(answer ?? "not found");
			context.Response.StatusCode = status;
			context.Response.ContentType = status != 200 ? "text/plain; charset=utf-8" : "application/json; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		private static string Route(string path)
		{
			string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
			return parts.Length < 2 ? path : parts[parts.Length - 2] + "/" + parts[parts.Length - 1];
		}

		private static List<KeyValuePair<string, string>> ParseForm(string text)
		{
			List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
			foreach (string part in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = part.IndexOf('=');
				string key = eq < 0 ? part : part.Substring(0, eq);
				string value = eq < 0 ? string.Empty : part.Substring(eq + 1);
				list.Add(new KeyValuePair<string, string>(Decode(key), Decode(value)));
			}
			return list;
		}

		private static string Decode(string text)
		{
			return Uri.UnescapeDataString(text.Replace('+', ' '));
		}
		#endregion

		#region answers
		/// <summary>
		/// The JSON answer for a route, or null with status 404 for an unknown path.
		/// </summary>
		private string Answer(string route, Dictionary<string, string> form, out int status)
		{
			status = 200;
			string section = route.Split('/')[0];
			string name = route.Substring(section.Length).TrimStart('/');
			switch (section)
			{
				case "user":
					return AnswerUser(name, form, out status);
				case "main":
					if (name == "loadMain")
						return Serialize(new JsonObject { ["data"] = MainRows(Get(form, "id")) });
					if (name == "loadServerTime")
						return Serialize(new JsonObject { ["serverTime"] = Resolve(data["serverTime"]) });
					break;
				case "dialog":
					if (name == "loadDialog")
						return Serialize(new JsonObject { ["list"] = Resolve(data["dialogs"]) });
					break;
				case "history":
					if (name == "insertCommonHistory" || name == "addStageHistoryPlay" || name == "updateStageHistoryContinue" || name == "updateUserDailyHistory")
						return Recorded();
					break;
				case "referrer":
					if (name == "registerGenerateId")
						return Recorded();
					break;
				case "facebook":
					switch (name)
					{
						case "login": case "invite": case "reflectInviteReward": case "loadUnreflectedInviteList":
						case "reflectInviteRewardOfRowId": case "registerPresentRequest": case "getRequestPresentList":
						case "admitPresentRequest": case "getAdmitPresentList": case "releasePresent": case "feed":
						case "loadUser": case "loadUserList": case "updateUser":
							return Recorded();
					}
					break;
				case "twitter":
					if (name == "tweet")
						return Recorded();
					break;
			}
			status = 404;
			return null;
		}

		/// <summary>
		/// The answer to a call that is only recorded (nothing in the game parses it).
		/// </summary>
		private static string Recorded()
		{
			return "{\"result\":\"ok\"}";
		}

		private string AnswerUser(string name, Dictionary<string, string> form, out int status)
		{
			status = 200;
			string now = Stamp(DateTime.Now);
			if (name == "register")
			{
				User created = new User
				{
					id = users.Count + 1,
					generateId = Guid.NewGuid().ToString("N"),
					publicId = Guid.NewGuid().ToString("N").Substring(0, 10),
					countryCode = Get(form, "countryCode"),
					userName = Get(form, "userName") ?? string.Empty,
					appVer = ToInt(Get(form, "appVer")),
					model = Get(form, "model"),
					insertDatetime = now,
					insertDate = now.Substring(0, 10) + "T00:00:00",
				};
				Touch(created, now);
				users[created.generateId] = created;
				SaveUsers();
				return Serialize(created);
			}

			Match slot = Regex.Match(name, @"^updateInt(\d\d)$");
			if (name != "login" && name != "loadStatus" && name != "updateUserName" && name != "updateCountryCode" && !(slot.Success && ToInt(slot.Groups[1].Value) is >= 1 and <= 10))
			{
				status = 404;
				return null;
			}

			User user;
			string generateId = Get(form, "generateId");
			if (generateId == null || !users.TryGetValue(generateId, out user))
			{
				// Unknown user: an error status (WWW reports an error, so the call's failure runs) with a
				// plain-text body, which JsonOperation.GetJson turns into the null user the failure handlers take.
				status = 404;
				return "unknown generateId";
			}

			switch (name)
			{
				case "login":
					if (form.ContainsKey("appVer"))
						user.appVer = ToInt(form["appVer"]);
					break;
				case "updateUserName":
					user.userName = Get(form, "userName") ?? string.Empty;
					break;
				case "updateCountryCode":
					user.countryCode = Get(form, "countryCode");
					break;
				case "loadStatus":
					return Serialize(user);
				default:
					string field = "int" + slot.Groups[1].Value;
					typeof(User).GetField(field).SetValue(user, ToInt(Get(form, field)));
					break;
			}
			Touch(user, now);
			SaveUsers();
			return Serialize(user);
		}

		private void SaveUsers()
		{
			if (usersPath != null)
				File.WriteAllText(usersPath, JsonSerializer.Serialize(users, jsonOptions));
		}

		private static void Touch(User user, string now)
		{
			user.updateDatetime = now;
			user.updateDate = now.Substring(0, 10) + "T00:00:00";
		}

		/// <summary>
		/// The main rows of data.json; with ids ("1_3") only those rows, in the order asked.
		/// </summary>
		private JsonArray MainRows(string ids)
		{
			JsonArray rows = (JsonArray)Resolve(data["main"]);
			if (string.IsNullOrEmpty(ids))
				return rows;
			JsonArray chosen = new JsonArray();
			foreach (string id in ids.Split('_', StringSplitOptions.RemoveEmptyEntries))
			{
				JsonNode row = rows.FirstOrDefault(r => r?["id"] != null && r["id"].ToString() == id);
				if (row != null)
					chosen.Add(row.DeepClone());
			}
			return chosen;
		}

		/// <summary>
		/// A copy of a data.json node with every "now", "now+2d", "now-3h", "now+30m" string made a local
		/// "yyyy-MM-ddTHH:mm:ss" time (the game compares notice dates with the local clock).
		/// </summary>
		private static JsonNode Resolve(JsonNode node)
		{
			JsonNode copy = node.DeepClone();
			if (copy is JsonObject obj)
			{
				foreach (string key in obj.Select(p => p.Key).ToList())
					if (obj[key] != null)
						obj[key] = Resolve(obj[key]);
			}
			else if (copy is JsonArray array)
			{
				for (int i = 0; i < array.Count; i++)
					if (array[i] != null)
						array[i] = Resolve(array[i]);
			}
			else if (copy is JsonValue value && value.TryGetValue(out string text))
			{
				Match m = relativeTime.Match(text);
				if (m.Success)
				{
					DateTime time = DateTime.Now;
					if (m.Groups[1].Success)
					{
						int amount = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
						time = m.Groups[2].Value == "d" ? time.AddDays(amount) : m.Groups[2].Value == "h" ? time.AddHours(amount) : time.AddMinutes(amount);
					}
					return JsonValue.Create(Stamp(time));
				}
			}
			return copy;
		}

		private static string Serialize(object value)
		{
			return value is JsonNode node ? node.ToJsonString(jsonOptions) : JsonSerializer.Serialize(value, jsonOptions);
		}

		private static string Stamp(DateTime time)
		{
			return time.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
		}

		private static string Get(Dictionary<string, string> form, string key)
		{
			string value;
			return form.TryGetValue(key, out value) ? value : null;
		}

		private static int ToInt(string text)
		{
			int value;
			return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}
		#endregion
	}
}
