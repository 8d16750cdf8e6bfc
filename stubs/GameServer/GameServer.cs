// Stand-in for the game's server (a game server is not rebuilt): an HTTP server on 127.0.0.1 that
// answers the methods NorronorRESTManager and SELLEREXUserDetails call, as JSON whose "data" their
// callbacks read, from its own state: saved matches, profiles, statistics, awards and custom data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MiniJSON;

public sealed class GameServer : IDisposable
{
	private readonly HttpListener _listener = new HttpListener();
	private readonly object _lock = new object();
	private readonly List<Dictionary<string, object>> _matches = new List<Dictionary<string, object>>();
	private readonly Dictionary<string, Dictionary<string, object>> _profiles = new Dictionary<string, Dictionary<string, object>>();
	private readonly Dictionary<string, Dictionary<string, object>> _statistics = new Dictionary<string, Dictionary<string, object>>();
	private readonly Dictionary<string, Dictionary<string, object>> _awards = new Dictionary<string, Dictionary<string, object>>();
	private readonly Dictionary<string, string> _customData = new Dictionary<string, string>();

	/// <summary>The address to set as NorronorRESTManager.url.</summary>
	public readonly string Url;

	public GameServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/json/";
		_listener.Prefixes.Add(Url);
		_listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	/// <summary>Records an award the portal gave a user, for Awards/GetByUserId.</summary>
	public void AddAward(int aUserId, int anAwardId, DateTime aDate)
	{
		lock (_lock)
		{
			Dictionary<string, object> awards;
			if (!_awards.TryGetValue(aUserId.ToString(), out awards)) _awards[aUserId.ToString()] = awards = new Dictionary<string, object>();
			awards[awards.Count.ToString()] = new Dictionary<string, object> { { "award", anAwardId }, { "dateawarded", aDate.ToString("yyyy-MM-dd HH:mm:ss") } };
		}
	}

	private void Serve()
	{
		while (_listener.IsListening)
		{
			HttpListenerContext context;
			try { context = _listener.GetContext(); }
			catch (HttpListenerException) { return; }
			catch (ObjectDisposedException) { return; }
			string reply;
			lock (_lock) reply = Json.Serialize(Answer(context.Request.QueryString["method"], Json.Deserialize(context.Request.QueryString["params"] ?? "{}") as Dictionary<string, object>));
			byte[] body = Encoding.UTF8.GetBytes(reply);
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	private Dictionary<string, object> Answer(string aMethod, Dictionary<string, object> aParams)
	{
		string user = Convert.ToString(aParams.ContainsKey("user_id") ? aParams["user_id"] : 0);
		object data;
		switch (aMethod)
		{
			case "WorldSoccer/Match/Save":
				_matches.Add(new Dictionary<string, object> {
					{ "user_id", aParams["user_id"] }, { "challenge", aParams["challenge"] },
					{ "range", 0 }, { "replay_id", _matches.Count + 1 }, { "data", aParams["data"] } });
				data = true;
				break;
			case "WorldSoccer/Match/Get":
				data = (object)_matches.LastOrDefault(m => Equals(m["challenge"], aParams["challenge"])) ?? false;
				break;
			case "WorldSoccer/Match/Tournament":
				List<Dictionary<string, object>> saved = _matches.Where(m => Equals(m["challenge"], aParams["challenge"])).ToList();
				int count = saved.Count == 0 ? 0 : Convert.ToInt32(aParams["matchcount"]);
				data = Enumerable.Range(0, count).Select(i => (object)saved[i % saved.Count]).ToList();
				break;
			case "WorldSoccer/Player/Profile/Save":
				_profiles[user] = Values(aParams);
				data = true;
				break;
			case "WorldSoccer/Player/Profile/Get":
				data = _profiles.ContainsKey(user) ? (object)_profiles[user] : false;
				break;
			case "WorldSoccer/Player/Statistics/Save":
				_statistics[user] = Values(aParams);
				data = true;
				break;
			case "WorldSoccer/Player/Statistics/Get":
				data = _statistics.ContainsKey(user) ? (object)_statistics[user] : false;
				break;
			case "Awards/GetByUserId":
				data = new Dictionary<string, object> { { "awards", _awards.ContainsKey(user) ? _awards[user] : new Dictionary<string, object>() } };
				break;
			case "Currency/User/Balance/Save":
				data = true;
				break;
			case "CustomGameUserData/Set":
				_customData[Convert.ToString(aParams["game_id"])] = Convert.ToString(aParams["data"]);
				data = true;
				break;
			case "CustomGameUserData/Get":
				string stored;
				data = _customData.TryGetValue(Convert.ToString(aParams["game_id"]), out stored) ? Json.Deserialize(stored) : new Dictionary<string, object>();
				break;
			default:
				return new Dictionary<string, object> { { "data", false }, { "error", "unknown method " + aMethod } };
		}
		return new Dictionary<string, object> { { "data", data } };
	}

	/// <summary>A saved record: the call's values without the call's own keys.</summary>
	private static Dictionary<string, object> Values(Dictionary<string, object> aParams)
	{
		return aParams.Where(p => p.Key != "app_id" && p.Key != "user_id").ToDictionary(p => p.Key, p => p.Value);
	}

	public void Dispose()
	{
		_listener.Close();
	}
}
