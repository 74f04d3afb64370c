// Stand-in for the outside web the app talks to: its web service (dorronex.com, www.appservice.example,
// the fan wall, media and logo hosts), YouTube's playlist API and the Facebook/Twitter sign-in calls.
// The app reaches it as its HTTP proxy (http_proxy), so Request.Url keeps the host the app named.
// It answers from the files in its data folder (README.md tells the layout) and keeps what the app
// sends (comments, user names and icons, push tokens) in a scratch folder.
// Usage: Server.exe PORT [DATA_FOLDER [SCRATCH_FOLDER]]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Json;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Server
{
	static class Program
	{
		static string data, scratch;
		static readonly object gate = new object ();

		// Calls made to hosts other than the app's own service, and the data file that answers them.
		static readonly Dictionary<string, string> outside = new Dictionary<string, string> {
			{ "/me", "Facebook/me" },
			{ "/1.1/account/verify_credentials.json", "Twitter/verify_credentials" },
			{ "/youtube/v3/playlistItems", "YouTube/playlistItems" },
		};

		static readonly Dictionary<string, string> types = new Dictionary<string, string> {
			{ ".png", "image/png" }, { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" }, { ".gif", "image/gif" }, { ".mp3", "audio/mpeg" },
		};

		static int Main (string[] args)
		{
			if (args.Length < 1) {
				Console.Error.WriteLine ("usage: Server.exe PORT [DATA_FOLDER [SCRATCH_FOLDER]]");
				return 2;
			}
			data = Path.GetFullPath (args.Length > 1 ? args [1] : typeof(Program).Assembly.GetCustomAttributes<AssemblyMetadataAttribute> ().First (a => a.Key == "DataFolder").Value);
			scratch = Path.GetFullPath (args.Length > 2 ? args [2] : Path.Combine (Path.GetTempPath (), "midero-server-" + Guid.NewGuid ().ToString ("N")));
			Directory.CreateDirectory (scratch);
			var listener = new HttpListener ();
			listener.Prefixes.Add ("http://*:" + args [0] + "/");
			listener.Start ();
			Log ("listening on 127.0.0.1:{0}, data {1}, scratch {2}", args [0], data, scratch);
			while (true) {
				var context = listener.GetContext ();
				ThreadPool.QueueUserWorkItem (_ => Handle (context));
			}
		}

		static void Log (string format, params object[] values)
		{
			lock (gate) {
				Console.WriteLine (format, values);
				Console.Out.Flush ();
			}
		}

		static void Handle (HttpListenerContext context)
		{
			int status;
			try {
				status = Answer (context.Request, context.Response);
			} catch (Exception e) {
				Console.Error.WriteLine (e);
				status = context.Response.StatusCode = 500;
			}
			// A proxy request names the full address; Url would carry this server's port.
			var url = context.Request.RawUrl.StartsWith ("http") ? context.Request.RawUrl : context.Request.Url.ToString ();
			Log ("{0} {1} {2}", context.Request.HttpMethod, url, status);
			try {
				context.Response.Close ();
			} catch (Exception) {
			}
		}

		static int Answer (HttpListenerRequest request, HttpListenerResponse response)
		{
			var path = request.Url.AbsolutePath;
			var q = Query (request);
			if (types.ContainsKey (Path.GetExtension (path).ToLowerInvariant ()) || path.EndsWith ("/picture"))
				return Media (Uri.UnescapeDataString (Path.GetFileName (path)), response);

			string name;
			if (!outside.TryGetValue (path, out name))
				name = Regex.Replace (path, @"^/(service/)?|\.asmx", "");
			switch (name) {
			case "FanWallService/v1.1":
			case "FanWallService/GetFanWallComments":
				return Send (request, response, Comments (Text (Load ("FanWallService/GetFanWallID", q) ["id"]), "FanWall", q));
			case "FanWallService/GetComments":
				return Send (request, response, Comments (Get (q, "iGUID"), "Comments", q));
			case "FanWallService/InsertComments":
				return Xml (response, "int", Insert (q));
			case "FanWallService/UpdateUserNameAndIcon":
				lock (gate) {
					var users = Stored ("users.json", new JsonObject ());
					users [Get (q, "iUserId")] = new JsonObject { { "name", Get (q, "iUserName") }, { "icon", Get (q, "iUserIcon") } };
					Store ("users.json", users);
				}
				return Xml (response, "int", "1");
			case "app/UpdateToken":
				var token = Get (q, "AppID") + " " + Get (q, "UDID") + " " + Get (q, "Token");
				lock (gate)
					File.AppendAllText (Path.Combine (scratch, "tokens.txt"), token + "\n");
				Log ("token stored: {0}", token);
				return Xml (response, "boolean", "true");
			}
			var answer = Load (name, q);
			if (answer == null)
				return response.StatusCode = 404;
			return Send (request, response, answer);
		}

		/// <summary>The query's parameters and, for a form post, the body's.</summary>
		static Dictionary<string, string> Query (HttpListenerRequest request)
		{
			var text = request.Url.Query.TrimStart ('?');
			if (request.HasEntityBody)
				using (var reader = new StreamReader (request.InputStream))
					text += "&" + reader.ReadToEnd ();
			var q = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
			foreach (var pair in text.Split ('&').Where (p => p.Length > 0)) {
				var i = pair.IndexOf ('=');
				q [Unescape (i < 0 ? pair : pair.Substring (0, i))] = i < 0 ? "" : Unescape (pair.Substring (i + 1));
			}
			return q;
		}

		static string Unescape (string s)
		{
			return Uri.UnescapeDataString (s.Replace ('+', ' '));
		}

		static string Get (Dictionary<string, string> q, string key)
		{
			string value;
			return q.TryGetValue (key, out value) ? value : "";
		}

		static string Text (JsonValue value)
		{
			return value == null ? "" : value.JsonType == JsonType.String ? (string)value : value.ToString ();
		}

		/// <summary>data/NAME.json with its tokens filled in, its items selected and paged; a file
		/// holding just a string names another file of the same folder that answers instead.</summary>
		static JsonValue Load (string name, Dictionary<string, string> q)
		{
			var file = Path.Combine (data, name + ".json");
			if (!File.Exists (file))
				return null;
			var json = JsonValue.Parse (Tokens (File.ReadAllText (file), q));
			if (json.JsonType == JsonType.String)
				return Load (Path.Combine (Path.GetDirectoryName (name), (string)json), q);
			return Page (Select (json, q), q);
		}

		/// <summary>{now-5m}, {now+2d}, {now-1d@20:30}: a time from now (minutes, hours, days; at a
		/// time of that day). {q:NAME}: the query's parameter NAME.</summary>
		static string Tokens (string text, Dictionary<string, string> q)
		{
			var now = DateTime.Now;
			return Regex.Replace (text, @"\{(?:now([+-]\d+)([mhd])(?:@(\d\d):(\d\d))?|q:(\w+))\}", m => {
				if (m.Groups [5].Success)
					return Get (q, m.Groups [5].Value).Replace ("\\", "\\\\").Replace ("\"", "\\\"");
				int n = int.Parse (m.Groups [1].Value);
				var t = m.Groups [2].Value == "m" ? now.AddMinutes (n) : m.Groups [2].Value == "h" ? now.AddHours (n) : now.AddDays (n);
				if (m.Groups [3].Success)
					t = t.Date.AddHours (int.Parse (m.Groups [3].Value)).AddMinutes (int.Parse (m.Groups [4].Value));
				return Date (t);
			});
		}

		static string Date (DateTime t)
		{
			return t.ToString ("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
		}

		/// <summary>Keys starting with "?" select: an object in an array stays only where the query
		/// has no such parameter or has the same value. The keys themselves are not sent.</summary>
		static JsonValue Select (JsonValue json, Dictionary<string, string> q)
		{
			if (json is JsonArray)
				return new JsonArray (((JsonArray)json).Where (item => Fits (item, q)).Select (item => Select (item, q)));
			if (json is JsonObject)
				return new JsonObject (((JsonObject)json).Where (p => !p.Key.StartsWith ("?"))
					.Select (p => new KeyValuePair<string, JsonValue> (p.Key, Select (p.Value, q))));
			return json;
		}

		static bool Fits (JsonValue item, Dictionary<string, string> q)
		{
			string wanted;
			return !(item is JsonObject) || ((JsonObject)item).All (p => !p.Key.StartsWith ("?")
				|| !q.TryGetValue (p.Key.Substring (1), out wanted) || string.Equals (Text (p.Value), wanted, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>intPageNumber (from 1) and intRowsPerPage cut the answer's top-level lists.</summary>
		static JsonValue Page (JsonValue json, Dictionary<string, string> q)
		{
			int page, rows;
			if (!int.TryParse (Get (q, "intPageNumber"), out page) || !int.TryParse (Get (q, "intRowsPerPage"), out rows))
				return json;
			Func<JsonValue, JsonValue> cut = v => v is JsonArray ? new JsonArray (((JsonArray)v).Skip ((Math.Max (page, 1) - 1) * rows).Take (rows)) : v;
			if (json is JsonObject)
				return new JsonObject (((JsonObject)json).Select (p => new KeyValuePair<string, JsonValue> (p.Key, cut (p.Value))));
			return cut (json);
		}

		static T Stored<T> (string file, T empty) where T : JsonValue
		{
			var path = Path.Combine (scratch, file);
			return File.Exists (path) ? (T)JsonValue.Parse (File.ReadAllText (path)) : empty;
		}

		static void Store (string file, JsonValue json)
		{
			File.WriteAllText (Path.Combine (scratch, file), json.ToString ());
		}

		/// <summary>The comments whose Target is the fan wall's id or the item's iGUID, from
		/// data/FanWallService/Comments.json and those posted, newest first, each with its count of
		/// replies (the comments targeting it).</summary>
		static JsonValue Comments (string target, string key, Dictionary<string, string> q)
		{
			JsonArray posted;
			lock (gate)
				posted = Stored ("comments.json", new JsonArray ());
			var all = ((JsonArray)JsonValue.Parse (Tokens (File.ReadAllText (Path.Combine (data, "FanWallService", "Comments.json")), q))).Concat (posted).ToList ();
			var list = all.Where (c => Text (c ["Target"]) == target).OrderByDescending (c => (string)c ["DateCreated"], StringComparer.Ordinal).Select (c => {
				var copy = new JsonObject (((JsonObject)c).Where (p => p.Key != "Target"));
				copy ["NumberOfChildComments"] = all.Count (r => Text (r ["Target"]) == Text (c ["CommentID"]));
				return (JsonValue)copy;
			});
			return Page (new JsonObject { { key, new JsonArray (list) } }, q);
		}

		/// <summary>Keeps a comment under the name and icon its user last sent; an empty one is
		/// refused with -1.</summary>
		static string Insert (Dictionary<string, string> q)
		{
			var text = Get (q, "iCmntText");
			if (text.Trim ().Length == 0)
				return "-1";
			lock (gate) {
				var posted = Stored ("comments.json", new JsonArray ());
				var user = Stored ("users.json", new JsonObject ()).FirstOrDefault (p => p.Key == Get (q, "iUserID")).Value;
				int userId, parentId;
				int.TryParse (Get (q, "iUserID"), out userId);
				int.TryParse (Get (q, "iCmntPrntID"), out parentId);
				var id = 9001 + posted.Count;
				posted.Add (new JsonObject {
					{ "Target", Get (q, "iCmntTrgtID") }, { "CommentID", id }, { "CommentParentID", parentId }, { "UserID", userId },
					{ "UserName", user != null ? user ["name"] : (JsonValue)"Anoniem" }, { "User_Icon", user != null ? user ["icon"] : null },
					{ "Comment_Text", text }, { "DateCreated", Date (DateTime.Now) },
				});
				Store ("comments.json", posted);
				return id.ToString ();
			}
		}

		/// <summary>JSON, with an ETag (the body's hash) and 304 for a matching If-None-Match.</summary>
		static int Send (HttpListenerRequest request, HttpListenerResponse response, JsonValue json)
		{
			var bytes = Encoding.UTF8.GetBytes (json.ToString ());
			using (var md5 = MD5.Create ()) {
				var tag = "\"" + BitConverter.ToString (md5.ComputeHash (bytes)).Replace ("-", "") + "\"";
				response.AddHeader ("ETag", tag);
				if (request.Headers ["If-None-Match"] == tag)
					return response.StatusCode = 304;
			}
			return Write (response, "application/json; charset=utf-8", bytes);
		}

		/// <summary>An answer in the service's XML form, e.g. &lt;int&gt;-1&lt;/int&gt;.</summary>
		static int Xml (HttpListenerResponse response, string type, string value)
		{
			var xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<" + type + " xmlns=\"http://tempuri.org/\">" + value + "</" + type + ">";
			return Write (response, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes (xml));
		}

		/// <summary>data/media/NAME, else NAME without "@2x", else for an image the blank
		/// placeholder of its kind.</summary>
		static int Media (string name, HttpListenerResponse response)
		{
			var ext = Path.GetExtension (name).ToLowerInvariant ();
			var blank = ext == ".mp3" ? null : ext == ".png" || ext == ".gif" ? "blank.png" : "blank.jpg";
			var file = new[] { name, name.Replace ("@2x", ""), blank }.Where (f => f != null)
				.Select (f => Path.Combine (data, "media", f)).FirstOrDefault (File.Exists);
			if (file == null)
				return response.StatusCode = 404;
			return Write (response, types [Path.GetExtension (file)], File.ReadAllBytes (file));
		}

		static int Write (HttpListenerResponse response, string type, byte[] bytes)
		{
			response.ContentType = type;
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write (bytes, 0, bytes.Length);
			return 200;
		}
	}
}
