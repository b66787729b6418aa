// Stand-in for the game's web server (http://game.example:8998/: GameService.svc and its files):
// answers every path the game's scripts call, with accounts, chips, tokens, jackpots and Tai Xiu
// rounds kept in memory. Seeded accounts: player1/secret and player2/secret.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

public static class GameServer
{
	// Test switches, set only by a test's own code.
	public static bool AcceptCardCharging;
	public static int TaiXiuStageSeconds = 5;
	public static int[] NextReels;
	public const string Otp = "123456";

	const string Url = "http://game.example:8998/Static/";
	const string AwardB = "200000=2000000,500000=5000000,1000000=10000000,2000000=20000000";
	const string AwardC = "10000=100000,20000=200000,50000=500000,100000=1000000,200000=2000000,500000=5000000";
	static readonly string[] Lines20 = { "11111", "00000", "22222", "11011", "11211", "00100", "22122", "02020", "20202", "10201",
		"21012", "01210", "12101", "10121", "21112", "01110", "12221", "10001", "22100", "00122" };
	static readonly string[] Lines15 = { "11111", "00000", "22222", "01210", "21012", "10001", "12221", "00122", "22100", "12101",
		"10121", "01110", "21112", "02020", "20202" };
	// Rooms 1-3, 4-6, 7-10 and 11: their services (the "payTableUrl" keys) and bonus games.
	static readonly string[] Services = { "VQS", "TQ", "TDK", "THAPNHI" }, BonusGames = { "GoldDigging", "KillBoss", "HaiDao", "Fireworks" };
	static readonly string[] Banks = { "Vietcombank", "Vietinbank", "Agribank", "Techcombank", "BIDV", "DongA Bank", "Sacombank", "MB Bank", "SCB" };
	static readonly int[] BankLines = { 90, 93, 96, 99, 102, 105, 125, 128, 131 };
	static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

	class Account
	{
		public int id, freeSpins, messages;
		public string name, password, password2 = "secret2", displayName, email, phone;
		public long chips;
		public List<object> history = new List<object>();
	}

	class Fail : Exception
	{
		public int code;
		public Fail(int code, string message) : base(message)
		{
			this.code = code;
		}
	}

	class DoubleDown
	{
		public Account acc;
		public long amount;
		public int round;
	}

	static Dictionary<string, Account> accounts, tokens;
	static Dictionary<int, long> jackpots;
	static Dictionary<int, DoubleDown> doubleDowns;
	static int nextId;
	static DateTime txStart;
	static readonly Random rng = new Random();
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static readonly Dictionary<string, Func<string[], Dictionary<string, string>, object>> routes = new Dictionary<string, Func<string[], Dictionary<string, string>, object>>
	{
		["Login"] = (a, f) =>
		{
			Field(f, "serviceId");
			if (!accounts.TryGetValue(Field(f, "accountName"), out var acc) || acc.password != Field(f, "password"))
			{
				throw new Fail(-2, "Wrong account name or password");
			}
			string token = Guid.NewGuid().ToString("N");
			tokens[token] = acc;
			return new { token, accountName = acc.name, acc.displayName, acc.email, acc.phone, acc.chips, acc1Chips = acc.chips, acc2Chips = 0, level = 1, currentPoint = 50, requiredPoint = 200, reward = "" };
		},
		["Logout"] = (a, f) => tokens.Remove(a[1]) ? new { } : throw new Fail(-1, "Not logged in"),
		["GetSettings"] = (a, f) =>
		{
			var tables = new Dictionary<string, string>();
			foreach (string service in Services)
			{
				tables[service] = Url + "paytable-" + service + ".png";
			}
			return new
			{
				allalioResources = Url + "resources.txt",
				startUpAds = Json(new { pic = Url + "ads.png", link = "http://game.example:8998/" }),
				lobbyEvents = Json(new[] { 1, 2 }.Select(i => new { image = Url + "event" + i + ".png", web = "http://game.example:8998/", title = "Event " + i, code = "EV" + i })),
				payTableUrl = Json(tables),
				awardBRates = AwardB,
				awardCRates = AwardC,
				cardCRates = "10.000 = 10.000 Sao,20.000 = 20.000 Sao,50.000 = 50.000 Sao,100.000 = 100.000 Sao,200.000 = 200.000 Sao,500.000 = 500.000 Sao",
				smsCRates = "40.000,20.000,12.000,8.000,6.000,4.000,2.000,800",
				smsCSyntax = Json(new { vinaphone = "GAME NAP {1} {0}", mobifone = "GAME NAP {1} {0}", viettel = "GAME NAP {1} {0}" }),
				enableIAP = true
			};
		},
		["CountNewUserMessages"] = (a, f) => new { count = Acc(a[1]).messages },
		["CardCharging"] = (a, f) =>
		{
			var acc = Acc(a[1]);
			if (a.Length < 6)
			{
				throw new Fail(-2, "Missing card, pin or serial");
			}
			if (!AcceptCardCharging)
			{
				throw new Fail(-5, "Card not accepted: payment not confirmed");
			}
			acc.chips += 100000;
			return new { value = 100000, coin = 100 };
		},
		["RequestBankAward"] = (a, f) =>
		{
			var acc = Acc(a[1]);
			if (a.Length < 9)
			{
				throw new Fail(-2, "Missing bank details");
			}
			return Award(acc, a[2], AwardB, null);
		},
		["RequestCardAward"] = (a, f) => Award(Acc(a[1]), a[3], AwardC, a[2]),
		["RequestCardAward2"] = (a, f) => a[4] == Otp ? Award(Acc(a[1]), a[3], AwardC, a[2]) : throw new Fail(-2, "Wrong verification code"),
		["PrepareTransferStar"] = (a, f) => Transfer(f, false, false),
		["PrepareTransferStar2"] = (a, f) => Transfer(f, true, false),
		["TransferStar"] = (a, f) => Transfer(f, false, true),
		["TransferStar2"] = (a, f) => Transfer(f, true, true),
		["ChangeLoginPassword"] = (a, f) =>
		{
			var acc = Acc(Field(f, "sessionId"));
			Field(f, "serviceId");
			if (acc.password != Field(f, "oldPassword"))
			{
				throw new Fail(-2, "Wrong old password");
			}
			acc.password = Field(f, "newPassword");
			return new { };
		},
		["ConfirmAndRecoverPassword2"] = (a, f) =>
		{
			if (!accounts.TryGetValue(Field(f, "accountName"), out var acc) || Field(f, "otpCode") != Otp)
			{
				throw new Fail(-2, "Wrong account name or verification code");
			}
			acc.password = Field(f, "password");
			return new { };
		},
		["SpinMobileCp2"] = (a, f) => Spin(f, false),
		["SpinMJ"] = (a, f) => Spin(f, true),
		["DoubleDownPlay"] = (a, f) =>
		{
			var acc = Acc(a[0]);
			int id = int.Parse(a[1]);
			int.Parse(a[2]);
			if (!doubleDowns.TryGetValue(id, out var d) || d.acc != acc)
			{
				throw new Fail(-2, "No double down to play");
			}
			Take(acc, d.amount, false);
			bool won = rng.Next(2) == 0;
			acc.chips += won ? d.amount : -d.amount;
			d.amount *= 2;
			d.round++;
			if (!won)
			{
				doubleDowns.Remove(id);
			}
			return new { acc.chips, win = won ? d.amount : 0, d.round };
		},
		["TaiXiuGameInfo"] = (a, f) =>
		{
			var (id, stage, remaining) = TaiXiuNow();
			int[] r = Round(id);
			bool shown = stage >= 2, balanced = stage >= 1;
			return new
			{
				taiXiuId = id, remaining, stage = new[] { "BET", "BAL", "PAY", "FIN" }[stage],
				detail = new { dice1 = shown ? r[0] : 0, dice2 = shown ? r[1] : 0, dice3 = shown ? r[2] : 0, taiUsers = r[3], xiuUsers = r[4], tai = r[5], xiu = r[6],
					taiRefund = balanced ? Math.Max(0, r[5] - r[6]) : 0, xiuRefund = balanced ? Math.Max(0, r[6] - r[5]) : 0 }
			};
		},
		["TaiXiuUserResult"] = (a, f) => new { Acc(a[0]).chips, win = 0 },
		["TaiXiuUserRefund"] = (a, f) => new { Acc(a[0]).chips, refund = 0 },
		["TaiXiuDailyLeaderboard"] = (a, f) => new { list = new[] { "Rong Vang", "Ho Bac", "Phuong Hoang", "Ky Lan", "Rua Than" }.Select((n, i) => new { displayName = n, totalBet = 50000000 / (i + 1) }) },
		["TaiXiuUserHistory"] = (a, f) => new { list = Acc(a[0]).history }
	};

	public static IDisposable Start(int port)
	{
		lock (routes)
		{
			accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
			tokens = new Dictionary<string, Account>();
			jackpots = new Dictionary<int, long>();
			doubleDowns = new Dictionary<int, DoubleDown>();
			nextId = 5000;
			txStart = DateTime.UtcNow;
			for (int i = 1; i <= 2; i++)
			{
				accounts["player" + i] = new Account { id = 1000 + i, name = "player" + i, password = "secret", displayName = "Player " + i,
					email = "player" + i + "@example.com", phone = "090000000" + i, chips = 50000000 / i, messages = 3 - i };
			}
			for (int id = 998; id <= 999; id++)
			{
				int[] r = Round(id);
				bool tai = id % 2 == 0, taiWon = r[0] + r[1] + r[2] >= 11;
				accounts["player1"].history.Add(new { taiXiuId = id, start = DateText(txStart.AddMinutes(id - 1000)), tai, bet = 10000, refund = 0,
					dice1 = r[0], dice2 = r[1], dice3 = r[2], win = tai == taiWon ? 19600 : 0 });
			}
		}
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(async () =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch
				{
					break;
				}
				_ = Task.Run(() => Serve(context));
			}
		});
		return listener;
	}

	public static void Main(string[] args)
	{
		int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8998");
		Start(port);
		Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	static void Serve(HttpListenerContext c)
	{
		string[] segs = c.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
		string last = segs.LastOrDefault() ?? "";
		byte[] body;
		c.Response.ContentType = "application/json; charset=utf-8";
		if (last.EndsWith(".png"))
		{
			body = Png;
			c.Response.ContentType = "image/png";
		}
		else if (last == "resources.txt")
		{
			body = Encoding.UTF8.GetBytes(string.Join("\n", Enumerable.Range(0, 140).Select(i => Array.IndexOf(BankLines, i) >= 0 ? Banks[Array.IndexOf(BankLines, i)]
				: Array.IndexOf(BankLines, i - 1) >= 0 ? "Account holder: Game Company\\nAccount number: 0011000" + i + "\\nBranch: Ha Noi" : "Line " + i)));
			c.Response.ContentType = "text/plain; charset=utf-8";
		}
		else
		{
			var form = new Dictionary<string, string>();
			foreach (string pair in new StreamReader(c.Request.InputStream).ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = pair.Split('=', 2);
				form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
			}
			int i = Array.FindIndex(segs, routes.ContainsKey);
			JsonObject answer;
			try
			{
				if (i < 0)
				{
					c.Response.StatusCode = 404;
					throw new Fail(-404, "Unknown path");
				}
				lock (routes)
				{
					answer = JsonSerializer.SerializeToNode(routes[segs[i]](segs[(i + 1)..], form), options).AsObject();
				}
				answer["status"] = new JsonObject { ["code"] = 0, ["message"] = "OK" };
			}
			catch (Exception e)
			{
				answer = new JsonObject { ["status"] = new JsonObject { ["code"] = e is Fail fail ? fail.code : -2, ["message"] = e is Fail ? e.Message : "Missing or bad field" } };
			}
			body = Encoding.UTF8.GetBytes(answer.ToJsonString(options));
		}
		c.Response.ContentLength64 = body.Length;
		c.Response.OutputStream.Write(body);
		c.Response.Close();
	}

	static string Json(object o) => JsonSerializer.Serialize(o, options);

	static string Field(Dictionary<string, string> form, string key) =>
		form.TryGetValue(key, out string v) && v != "" ? v : throw new Fail(-2, "Missing field " + key);

	static Account Acc(string token) => tokens.TryGetValue(token, out var acc) ? acc : throw new Fail(-1, "Session expired, please log in again");

	static void Take(Account acc, long amount, bool take)
	{
		if (amount <= 0)
		{
			throw new Fail(-2, "Bad amount");
		}
		if (acc.chips < amount)
		{
			throw new Fail(-3, "Not enough chips");
		}
		acc.chips -= take ? amount : 0;
	}

	static object Award(Account acc, string money, string rates, string provider)
	{
		string[] rate = rates.Split(',').Select(p => p.Split('=')).FirstOrDefault(p => p[0] == money) ?? throw new Fail(-2, "Unknown award amount");
		long deposit = long.Parse(rate[1]);
		Take(acc, deposit, true);
		return new { requestId = ++nextId, provider, money = long.Parse(money), deposit };
	}

	static object Transfer(Dictionary<string, string> f, bool otp, bool confirm)
	{
		var acc = Acc(Field(f, "sessionId"));
		if (otp)
		{
			Field(f, "serviceId");
		}
		if (!accounts.TryGetValue(Field(f, "toUser"), out var to) || to == acc)
		{
			throw new Fail(-2, "Unknown receiver");
		}
		if (otp ? confirm && Field(f, "otpCode") != Otp : Field(f, "password2") != acc.password2)
		{
			throw new Fail(-2, otp ? "Wrong verification code" : "Wrong transaction password");
		}
		long amount = long.Parse(Field(f, "amount")), fee = amount / 100;
		Take(acc, amount, confirm);
		if (!confirm)
		{
			return new { amount = amount - fee, fee };
		}
		Field(f, "note");
		to.chips += amount - fee;
		return new { toUserId = to.id };
	}

	// Room bets as the game has them: 10000, 100, 1000, 10000, 100, ... from room 0.
	static int Bet(int room) => (int)Math.Pow(10, 2 + (room + 2) % 3);

	static long Jackpot(int key) => jackpots.TryGetValue(key, out long v) ? v : 10000000;

	static object Spin(Dictionary<string, string> f, bool mj)
	{
		var acc = Acc(Field(f, "token"));
		int room = mj ? 11 : int.Parse(Field(f, "slotsId")), bet = Bet(room), jk = mj ? 301 : room;
		if (!mj && (room < 1 || room > 10))
		{
			throw new Fail(-2, "Unknown room");
		}
		if (!mj)
		{
			Field(f, "cpId");
			Field(f, "deviceId");
			Field(f, "imei");
		}
		string[] shapes = mj ? Lines15 : Lines20;
		int[] lines = JsonSerializer.Deserialize<int[]>(Field(f, "betLines")).Distinct().ToArray();
		if (lines.Length == 0 || lines.Any(l => l < 1 || l > shapes.Length))
		{
			throw new Fail(-2, "Bad bet lines");
		}
		long stake = (long)bet * lines.Length, win = 0;
		if (acc.freeSpins > 0)
		{
			acc.freeSpins--;
		}
		else
		{
			Take(acc, stake, true);
		}
		jackpots[jk] = Jackpot(jk) + stake / 100;
		int[] r = NextReels ?? Enumerable.Range(0, 15).Select(_ => rng.Next(1, mj ? 13 : 8)).ToArray();
		NextReels = null;
		int free = 0;
		bool jackpot = false;
		object bonus = null;
		var payLines = new List<object>();
		foreach (int line in lines)
		{
			int[] cells = Enumerable.Range(0, 5).Select(k => (shapes[line - 1][k] - '0') * 5 + k).ToArray();
			int s = r[cells[0]], n = 1;
			while (n < 5 && r[cells[n]] == s)
			{
				n++;
			}
			if (n < 3)
			{
				continue;
			}
			// Symbol 1 five times: jackpot; 2: bonus game; 3: free spins; others pay bet x symbol x (count - 2).
			int type = s == 1 && n == 5 ? 1 : s == 2 ? 2 : s == 3 ? 3 : 0;
			long w = type == 0 ? (long)bet * s * (n - 2) : 0;
			if (type == 1 && !jackpot)
			{
				jackpot = true;
				w = Jackpot(jk);
				jackpots[jk] = 10000000;
			}
			if (type == 2 && bonus == null)
			{
				bonus = Bonus(acc, bet, room >= 11 ? 3 : room >= 7 ? 2 : room >= 4 ? 1 : 0);
			}
			free += type == 3 ? n : 0;
			win += w;
			payLines.Add(new { line, matched = cells.Take(n), type, winChips = w });
		}
		acc.chips += win;
		acc.freeSpins += free;
		int dd = 0;
		if (win > 0)
		{
			doubleDowns[dd = ++nextId] = new DoubleDown { acc = acc, amount = win };
		}
		var result = new Dictionary<string, object> { ["freeSpins"] = free, ["winChips"] = win, ["slots"] = Enumerable.Range(0, 5).Select(k => new[] { r[k], r[5 + k], r[10 + k] }),
			["payLines"] = payLines.Count > 0 ? payLines : null, ["bonusGame"] = bonus, ["doubledownId"] = dd };
		result[mj ? "isWinJackpots" : "isWinJackpot"] = mj ? new[] { jackpot, false, false } : jackpot;
		return new Dictionary<string, object> { ["result"] = result, ["chips"] = acc.chips, ["coins"] = 0,
			[mj ? "jackpots" : "jackpot"] = mj ? new[] { 301, 302, 303 }.Select(k => new { id = k, value = Jackpot(k) }) : Jackpot(jk) };
	}

	// Fireworks (the 15-line game): a prize x bet per shot, 0 ends the round. Digging games: an item
	// per dig, 1 key (free dig, multiplier +1), 2 luck followed by its amount, 4 gold. The bonus is
	// paid into the chips at once.
	static object Bonus(Account acc, int bet, int game)
	{
		bool fireworks = game == 3;
		int times = fireworks ? 4 : rng.Next(3, 6), mult = 1, keys = 0;
		var data = new List<int>();
		long won = 0;
		for (int digs = 0; digs < times; digs++)
		{
			int item = fireworks ? new[] { 0, 1, 2, 3, 5, 10 }[rng.Next(6)] : keys < 2 && rng.Next(5) == 0 ? 1 : rng.Next(2) == 0 ? 2 : 4;
			data.Add(item);
			if (fireworks && item == 0)
			{
				break;
			}
			if (!fireworks && item == 1)
			{
				keys++;
				mult++;
				digs--;
				continue;
			}
			int value = !fireworks && item == 2 ? new[] { 10, 15, 20 }[rng.Next(3)] : item;
			if (!fireworks && item == 2)
			{
				data.Add(value);
			}
			won += (long)value * bet * mult;
		}
		acc.chips += won;
		return new { gameId = BonusGames[game], times, data };
	}

	static (int id, int stage, int remaining) TaiXiuNow()
	{
		double t = (DateTime.UtcNow - txStart).TotalSeconds, s = TaiXiuStageSeconds;
		int k = (int)(t / s);
		return (1000 + k / 4, k % 4, (int)Math.Ceiling(s - t % s));
	}

	// Dice 1-3, players on Tai and Xiu, chips on Tai and Xiu of a round.
	static int[] Round(int id)
	{
		var r = new Random(id);
		return new[] { r.Next(1, 7), r.Next(1, 7), r.Next(1, 7), r.Next(5, 50), r.Next(5, 50), r.Next(100, 500) * 1000, r.Next(100, 500) * 1000 };
	}

	static string DateText(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
}
