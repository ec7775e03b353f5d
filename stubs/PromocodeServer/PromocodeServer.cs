/*
 * Stand-in for the game's promo-code server, listening on 127.0.0.1 only. Each user gets a code of
 * their own, and may redeem one other user's code, once. Replies are JSON; a refused request gets
 * {"error": <localization key>} with a 4xx status.
 *   GET  /promocode?userId=ID[&userId=ID2]  -> {"promocode", "redeemGoldReward", "shareGoldReward", "redeemed"}
 *   POST /redeem  (form body userId=ID&code=CODE) -> {"code", "redeemGoldReward"}
 * Start: dotnet run --project stubs/PromocodeServer -- --port 5075
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public class PromocodeServer {
	public const int REDEEM_GOLD_REWARD = 100;
	public const int SHARE_GOLD_REWARD = 50;
	private const string CODE_CHARACTERS = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

	private readonly Dictionary<string, string> codeByUser = new Dictionary<string, string>();
	private readonly Dictionary<string, string> ownerByCode = new Dictionary<string, string>();
	private readonly HashSet<string> redeemedUsers = new HashSet<string>();
	private readonly Random random = new Random();
	private HttpListener listener;

	public static void Main(string[] args) {
		int port = 5075;
		int index = Array.IndexOf(args, "--port");
		if (index >= 0 && index + 1 < args.Length) {
			port = int.Parse(args[index + 1]);
		}
		PromocodeServer server = new PromocodeServer();
		server.Start(port);
		Console.WriteLine("Promo-code server listening on http://127.0.0.1:" + port + "/ (Ctrl+C stops it)");
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start(int port) {
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() {
		listener.Close();
	}

	private void Serve() {
		while (true) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (Exception) {
				return; // Stop closed the listener.
			}
			try {
				int status = 200;
				string reply;
				lock (codeByUser) {
					reply = Answer(context.Request, ref status);
				}
				byte[] body = Encoding.UTF8.GetBytes(reply);
				context.Response.StatusCode = status;
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			} catch (Exception) {
				// The caller went away, or Stop closed the listener while this answer was on its way.
			}
		}
	}

	private string Answer(HttpListenerRequest request, ref int status) {
		NameValueCollection parameters = request.QueryString;
		if (request.HttpMethod == "POST") {
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
				parameters = HttpUtility.ParseQueryString(reader.ReadToEnd());
			}
		}
		string[] userIds = parameters.GetValues("userId");
		if (userIds == null) {
			return Error(400, "Promocode.RequestFailed", ref status);
		}

		if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/promocode") {
			return "{\"promocode\": " + Quote(CodeOf(userIds)) + ", \"redeemGoldReward\": " + REDEEM_GOLD_REWARD
				+ ", \"shareGoldReward\": " + SHARE_GOLD_REWARD + ", \"redeemed\": " + (HasRedeemed(userIds) ? "true" : "false") + "}";
		}
		if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/redeem") {
			string code = (parameters["code"] ?? "").Trim().ToUpperInvariant();
			string owner;
			if (!ownerByCode.TryGetValue(code, out owner)) {
				return Error(404, "Promocode.UnknownCode", ref status);
			}
			if (Array.IndexOf(userIds, owner) >= 0) {
				return Error(400, "Promocode.OwnCode", ref status);
			}
			if (HasRedeemed(userIds)) {
				return Error(409, "Promocode.AlreadyRedeemed", ref status);
			}
			redeemedUsers.UnionWith(userIds);
			return "{\"code\": " + Quote(code) + ", \"redeemGoldReward\": " + REDEEM_GOLD_REWARD + "}";
		}
		return Error(404, "Promocode.RequestFailed", ref status);
	}

	/// <summary>
	/// The code of the user known by any of these IDs; a new user gets a fresh code, owned by the
	/// first ID.
	/// </summary>
	private string CodeOf(string[] userIds) {
		string code = null;
		foreach (string userId in userIds) {
			if (code == null) {
				codeByUser.TryGetValue(userId, out code);
			}
		}
		if (code == null) {
			do {
				char[] characters = new char[6];
				for (int i = 0; i < characters.Length; i++) {
					characters[i] = CODE_CHARACTERS[random.Next(CODE_CHARACTERS.Length)];
				}
				code = new string(characters);
			} while (ownerByCode.ContainsKey(code));
			ownerByCode[code] = userIds[0];
		}
		foreach (string userId in userIds) {
			codeByUser[userId] = code;
		}
		return code;
	}

	private bool HasRedeemed(string[] userIds) {
		return Array.Exists(userIds, redeemedUsers.Contains);
	}

	private static string Error(int code, string key, ref int status) {
		status = code;
		return "{\"error\": " + Quote(key) + "}";
	}

	private static string Quote(string text) {
		return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
	}
}
