// Stand-in for the game's server and its download server (see Program.cs). The account lives in
// memory and changes as the requests ask; the packs are drawn from the same table bundles the game
// downloads (DATA_DIR/patch/<device>/db/<device>_db_<table>.unity3d, asset JSON layout).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

public class GameServer
{
	// Result codes (the game's ERROR_CODE numbers).
	public const int OK = 0;
	public const int NO_ID = -21;                    // unknown mail, goods or medal
	public const int ALREADY_PAID_START_PACK = -47;  // the tutorial draw was already made
	public const int WM_OR_SC_IS_LOW = -66;          // not enough currency
	public const int SLOT_MAX_PURCHASES = -68;       // slot extension at its limit
	public const int CARD_SPACE_SHORTAGE = -77;      // the cards do not fit the free slots
	public const int FREE_GACHA_USED = -78;          // today's free draw is used
	public const int INCORRECT_STEPS = -106;         // bad argument (e.g. BattleDrop type)

	// Item ids a mail or goods can carry besides cards (the game's SPC_ITEM_ID).
	const int ITEM_FINAL_TICKET = 1500019, ITEM_CARD_SLOT5 = 1500021, ITEM_CARD_SLOT1 = 1500022,
		ITEM_DECK_SLOT = 1500023, ITEM_SP = 1500029, ITEM_ENA = 1500031, ITEM_WM = 1500033, ITEM_CARD = 1500034;

	public class Card
	{
		public long db_idx;
		public int card_id;
		public int level = 1;
		public int skill_level = 1;
		public bool wake_up;
		public int rebirth;
	}

	public class Mail
	{
		public long idx;
		public int kind;
		public int amount = 1;
		public string y_nick;
		public Card card;
	}

	public class Deck
	{
		public long lrig;
		public List<long> cards = new List<long>();
	}

	public class Account
	{
		public string nick;
		public int attendance;
		public string attendance_date;
		public Dictionary<string, int> currency = new Dictionary<string, int>();
		public int card_slot;
		public int deck_slot;
		public Dictionary<string, int> buy_count = new Dictionary<string, int>();
		public Dictionary<string, bool> free_gacha = new Dictionary<string, bool>();
		public List<int> first_in = new List<int>();
		public List<int> collection = new List<int>();
		public Dictionary<string, int> items = new Dictionary<string, int>();
		public List<Card> cards = new List<Card>();
		public Deck deck = new Deck();
		public List<Mail> mails = new List<Mail>();
		public int winning_streak;
		public bool final_entered;
		public bool tutorial_gacha;
		public List<int> missions = new List<int>();
		public bool created;
	}

	class Error : Exception
	{
		public int Code;
		public Error(int code) : base("result " + code) { Code = code; }
	}

	HttpListener m_listener;
	Thread m_thread;
	string m_dataDir;
	string m_patchDir;
	Random m_random = new Random();
	Dictionary<string, JsonData> m_tables = new Dictionary<string, JsonData>();
	readonly object m_lock = new object();

	public Account Data { get; private set; }

	public static GameServer Start(int port, string dataDir)
	{
		GameServer server = new GameServer();
		server.m_dataDir = Path.GetFullPath(dataDir);
		server.m_patchDir = Path.Combine(server.m_dataDir, "patch");
		server.Data = JsonMapper.ToObject<Account>(File.ReadAllText(Path.Combine(server.m_dataDir, "account.json")));
		server.m_listener = new HttpListener();
		server.m_listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
		server.m_listener.Start();
		server.m_thread = new Thread(server.Loop);
		server.m_thread.IsBackground = true;
		server.m_thread.Start();
		return server;
	}

	public void Stop()
	{
		try
		{
			m_listener.Stop();
			m_listener.Close();
		}
		catch (ObjectDisposedException) { }
	}

	void Loop()
	{
		while (m_listener.IsListening)
		{
			HttpListenerContext ctx;
			try
			{
				ctx = m_listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
		}
	}

	void Handle(HttpListenerContext ctx)
	{
		try
		{
			string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
			if (ctx.Request.HttpMethod == "POST" && path.StartsWith("/api/"))
			{
				string body;
				using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
					body = reader.ReadToEnd();
				Reply(ctx, 200, "application/json", Encoding.UTF8.GetBytes(Answer(path.Substring(5), body)));
			}
			else if (ctx.Request.HttpMethod == "GET")
			{
				string file = Path.GetFullPath(Path.Combine(m_patchDir, path.TrimStart('/')));
				if (file.StartsWith(m_patchDir + Path.DirectorySeparatorChar) && File.Exists(file))
					Reply(ctx, 200, "application/octet-stream", File.ReadAllBytes(file));
				else
					Reply(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
			}
			else
				Reply(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e);
			try { Reply(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { }
		}
	}

	static void Reply(HttpListenerContext ctx, int status, string type, byte[] bytes)
	{
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = type;
		ctx.Response.ContentLength64 = bytes.Length;
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		ctx.Response.OutputStream.Close();
	}

	/// <summary>
	/// One request: {"args": [...]} in, {"result": n, ...changes} out. A request that fails
	/// changes nothing (the account is copied and restored).
	/// </summary>
	public string Answer(string req, string body)
	{
		JsonData args = JsonMapper.ToObject(string.IsNullOrEmpty(body) ? "{}" : body);
		args = args.IsObject && args.Keys.Contains("args") ? args["args"] : new JsonData();
		args.SetJsonType(JsonType.Array);

		lock (m_lock)
		{
			string saved = JsonMapper.ToJson(Data);
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["result"] = OK;
			try
			{
				switch (req)
				{
					case "GetUserInfo": answer["user"] = Data; break;
					case "MessageBox": MessageBox(args, answer); break;
					case "StartGacha": StartGacha(answer); break;
					case "CardStore": CardStore(Int(args[0]), Str(args[1]), Int(args[2]), answer); break;
					case "ItemStore": ItemStore(Int(args[0]), answer); break;
					case "StoreChk": StoreChk(Int(args[0]), Int(args[1])); break;
					case "BattleDrop": BattleDrop(Int(args[0]), answer); break;
					case "Attendance": Attendance(answer); break;
					case "Mission": Mission(Int(args[0]), answer); break;
					case "Join": answer["created"] = Data.created = true; break;
					default: throw new Error(NO_ID);
				}
			}
			catch (Error e)
			{
				Data = JsonMapper.ToObject<Account>(saved);
				answer.Clear();
				answer["result"] = e.Code;
			}
			Console.Error.WriteLine("[GameServer] {0} {1} -> {2}", req, args.ToJson(), answer["result"]);
			return JsonMapper.ToJson(answer);
		}
	}

	static int Int(JsonData d)
	{
		if (d.IsLong) return (int)(long)d;
		if (d.IsDouble) return (int)(double)d;
		return (int)d;
	}

	static long Long(JsonData d)
	{
		if (d.IsInt) return (int)d;
		return (long)d;
	}

	static string Str(JsonData d)
	{
		return d.IsString ? (string)d : d.ToJson();
	}

	static bool Has(JsonData row, string key)
	{
		return row.IsObject && row.Keys.Contains(key) && row[key] != null;
	}

	// ---------------------------------------------------------------- account helpers

	int Currency(string name)
	{
		int value;
		Data.currency.TryGetValue(name, out value);
		return value;
	}

	void Charge(string currency, int price)
	{
		if (Currency(currency) < price)
			throw new Error(WM_OR_SC_IS_LOW);
		Data.currency[currency] = Currency(currency) - price;
	}

	void CheckSlots(int newCards)
	{
		if (Data.cards.Count + newCards > Data.card_slot)
			throw new Error(CARD_SPACE_SHORTAGE);
	}

	Card AddCard(int cardID, long dbIdx, List<Card> added)
	{
		long next = 1;
		foreach (Card c in Data.cards)
			next = Math.Max(next, c.db_idx + 1);
		foreach (Mail m in Data.mails)
			if (m.card != null)
				next = Math.Max(next, m.card.db_idx + 1);

		Card card = new Card();
		card.card_id = cardID;
		card.db_idx = (dbIdx > 0 && Data.cards.Find(c => c.db_idx == dbIdx) == null) ? dbIdx : next;
		Data.cards.Add(card);
		added.Add(card);
		if (!Data.collection.Contains(cardID))
			Data.collection.Add(cardID);
		return card;
	}

	/// <summary>
	/// What a mail or goods gives: a card (its own row, or a card id), a currency, slots, or an item.
	/// </summary>
	void Grant(int kind, int amount, Card card, List<Card> added)
	{
		if (card != null)
		{
			Card c = AddCard(card.card_id, card.db_idx, added);
			c.level = card.level;
			c.skill_level = card.skill_level;
			c.wake_up = card.wake_up;
			c.rebirth = card.rebirth;
			return;
		}
		if (IsCard(kind))
		{
			for (int i = 0; i < amount; i++)
				AddCard(kind, 0, added);
			return;
		}
		switch (kind)
		{
			case ITEM_SP: Data.currency["SP"] = Currency("SP") + amount; break;
			case ITEM_WM: Data.currency["WM"] = Currency("WM") + amount; break;
			case ITEM_ENA: Data.currency["ENA"] = Currency("ENA") + amount; break;
			case ITEM_FINAL_TICKET: Data.currency["TICKET"] = Currency("TICKET") + amount; break;
			case ITEM_CARD_SLOT5: Data.card_slot += 5 * amount; break;
			case ITEM_CARD_SLOT1: Data.card_slot += amount; break;
			case ITEM_DECK_SLOT: Data.deck_slot += amount; break;
			default:
				int have;
				Data.items.TryGetValue(kind.ToString(), out have);
				Data.items[kind.ToString()] = have + amount;
				break;
		}
	}

	void AddChanges(Dictionary<string, object> answer, List<Card> added)
	{
		answer["currency"] = Data.currency;
		answer["card_slot"] = Data.card_slot;
		answer["deck_slot"] = Data.deck_slot;
		answer["buy_count"] = Data.buy_count;
		answer["free_gacha"] = Data.free_gacha;
		answer["items"] = Data.items;
		answer["new_cards"] = added;
	}

	// ---------------------------------------------------------------- requests

	/// <summary>
	/// [idx] takes one mail; [-8, [{"idx": n}, ...]] takes those mails. Every mail must exist and
	/// the cards must fit the free slots.
	/// </summary>
	void MessageBox(JsonData args, Dictionary<string, object> answer)
	{
		List<long> ids = new List<long>();
		if (args.Count >= 2 && args[1].IsArray)
		{
			foreach (JsonData row in args[1])
				ids.Add(row.IsObject ? Long(row["idx"]) : Long(row));
		}
		else if (args.Count == 1 && !args[0].IsArray)
			ids.Add(Long(args[0]));
		else
			throw new Error(INCORRECT_STEPS);

		List<Mail> mails = new List<Mail>();
		int cardCount = 0;
		foreach (long idx in ids)
		{
			Mail mail = Data.mails.Find(m => m.idx == idx);
			if (mail == null)
				throw new Error(NO_ID);
			mails.Add(mail);
			if (mail.card != null)
				cardCount++;
			else if (IsCard(mail.kind))
				cardCount += mail.amount;
		}
		CheckSlots(cardCount);

		List<Card> added = new List<Card>();
		foreach (Mail mail in mails)
		{
			Grant(mail.kind, mail.amount, mail.card, added);
			Data.mails.Remove(mail);
		}
		AddChanges(answer, added);
		answer["taken_mails"] = ids;
	}

	/// <summary>
	/// The tutorial draw: once, free, the first booster of the Store table.
	/// </summary>
	void StartGacha(Dictionary<string, object> answer)
	{
		if (Data.tutorial_gacha)
			throw new Error(ALREADY_PAID_START_PACK);

		JsonData goods = null;
		foreach (JsonData row in Rows("Store", null))
			if (Int(row["store_type"]) == 1 && (goods == null || Int(row["store_id"]) < Int(goods["store_id"])))
				goods = row;
		if (goods == null)
			throw new Error(NO_ID);

		Data.tutorial_gacha = true;
		Draw(goods, Str(goods["bill_type"]), answer);
	}

	/// <summary>
	/// A booster (1), starter pack (2) or free booster (6) of goods_id paid in currency.
	/// </summary>
	void CardStore(int goodsID, string currency, int storeType, Dictionary<string, object> answer)
	{
		JsonData goods = null;
		foreach (JsonData row in Rows("Store", null))
			if (Int(row["goods_id"]) == goodsID && Str(row["bill_type"]) == currency && Int(row["store_type"]) == storeType)
				goods = row;
		if (goods == null || (storeType != 1 && storeType != 2 && storeType != 6))
			throw new Error(NO_ID);

		if (storeType == 6)
		{
			bool free;
			if (!Data.free_gacha.TryGetValue(currency, out free) || !free)
				throw new Error(FREE_GACHA_USED);
			Data.free_gacha[currency] = false;
		}
		Charge(currency, Int(goods["price"]));
		Draw(goods, currency, answer);
	}

	void Draw(JsonData goods, string currency, Dictionary<string, object> answer)
	{
		List<int> cardIDs = new List<int>();
		int storeType = Int(goods["store_type"]);
		if (storeType == 2)
		{
			foreach (JsonData row in Rows("Starterpack", null))
				if (Int(row["starter_id"]) == Int(goods["itemID"]))
					for (int i = 0; i < Int(row["amount"]); i++)
						cardIDs.Add(Int(row["card_id"]));
		}
		else
		{
			for (int i = 0; i < Int(goods["count"]); i++)
				cardIDs.Add(DrawCard(currency, Int(goods["goods_id"])));
		}
		CheckSlots(cardIDs.Count);

		List<Card> added = new List<Card>();
		List<long> drawn = new List<long>();
		foreach (int cardID in cardIDs)
			drawn.Add(AddCard(cardID, 0, added).db_idx);

		AddChanges(answer, added);
		answer["drawn"] = drawn;
		answer["gatcha_type"] = storeType == 2 ? "STARTER" : (currency == "WM" ? "IGNITION" : "NORMAL");
	}

	/// <summary>
	/// One card: a rarity row of the pack's currency (Gacha table, by probability; a row with a
	/// goods_id column must match the goods), then a card of that row's GachaLineUp sheet.
	/// </summary>
	int DrawCard(string currency, int goodsID)
	{
		List<JsonData> lines = new List<JsonData>();
		double total = 0;
		foreach (JsonData row in Rows("Gacha", null))
		{
			if (Str(row["currency"]) != currency || Num(row["probability"]) <= 0)
				continue;
			if (Has(row, "goods_id") && Int(row["goods_id"]) != goodsID)
				continue;
			lines.Add(row);
			total += Num(row["probability"]);
		}
		if (lines.Count == 0)
			throw new Error(NO_ID);

		double pick = m_random.NextDouble() * total;
		JsonData line = lines[lines.Count - 1];
		foreach (JsonData row in lines)
		{
			pick -= Num(row["probability"]);
			if (pick < 0)
			{
				line = row;
				break;
			}
		}

		List<JsonData> cards = Rows("GachaLineUp", Str(line["lineup"]));
		if (cards.Count == 0)
			throw new Error(NO_ID);
		JsonData card = cards[m_random.Next(cards.Count)];
		return Int(Has(card, "card_id") ? card["card_id"] : card["id"]);
	}

	static double Num(JsonData d)
	{
		if (d.IsDouble) return (double)d;
		if (d.IsLong) return (long)d;
		return (int)d;
	}

	/// <summary>
	/// Slot extensions (store_type 3: goods 0 card slots, goods 1 deck slots, up to
	/// exchange_limit_num purchases) and other goods (store_type 4: gives itemID x count).
	/// </summary>
	void ItemStore(int goodsID, Dictionary<string, object> answer)
	{
		JsonData goods = null;
		foreach (JsonData row in Rows("Store", null))
			if (Int(row["goods_id"]) == goodsID && (Int(row["store_type"]) == 3 || Int(row["store_type"]) == 4))
				goods = row;
		if (goods == null)
			throw new Error(NO_ID);

		List<Card> added = new List<Card>();
		if (Int(goods["store_type"]) == 3)
		{
			string limit = goodsID == 0 ? "SLOT" : "DECK";
			int bought;
			Data.buy_count.TryGetValue(limit, out bought);
			if (bought >= Int(goods["exchange_limit_num"]))
				throw new Error(SLOT_MAX_PURCHASES);
			Charge(Str(goods["bill_type"]), Int(goods["price"]));
			Data.buy_count[limit] = bought + 1;
			if (goodsID == 0)
				Data.card_slot += Int(goods["count"]);
			else
				Data.deck_slot += Int(goods["count"]);
		}
		else
		{
			Charge(Str(goods["bill_type"]), Int(goods["price"]));
			Grant(Int(goods["itemID"]), Int(goods["count"]), null, added);
		}
		AddChanges(answer, added);
	}

	/// <summary>
	/// Whether a medal purchase may go on to billing: the Medal row exists at that price. Grants
	/// nothing.
	/// </summary>
	void StoreChk(int id, int price)
	{
		foreach (JsonData row in Rows("Medal", null))
			if (Int(row["id"]) == id)
			{
				if (Int(row["price"]) != price)
					throw new Error(INCORRECT_STEPS);
				return;
			}
		throw new Error(NO_ID);
	}

	/// <summary>
	/// Leaving a preliminary (0), final (1) or time-attack (2) battle: the win streak and the
	/// finals entry end.
	/// </summary>
	void BattleDrop(int type, Dictionary<string, object> answer)
	{
		if (type < 0 || type > 2)
			throw new Error(INCORRECT_STEPS);
		Data.winning_streak = 0;
		Data.final_entered = false;
		answer["winning_streak"] = Data.winning_streak;
		answer["final_entered"] = Data.final_entered;
	}

	/// <summary>
	/// The login bonus: the Reward table's Daily row of the account's attendance day (item 1500034
	/// is the card of its main_param), once a day; a repeat the same day grants nothing, and the
	/// first claim of a later day moves on to the next day.
	/// </summary>
	void Attendance(Dictionary<string, object> answer)
	{
		List<Card> added = new List<Card>();
		string today = DateTime.Today.ToString("yyyy-MM-dd");
		if (Data.attendance_date != today)
		{
			// A later day than the last claim is the calendar's next day.
			if (Data.attendance_date != null)
				Data.attendance++;
			JsonData row = Rows("Reward", "Daily").Find(r => Int(r["PT"]) == Data.attendance);
			if (row == null)
				throw new Error(NO_ID);
			for (int i = 0; Has(row, "item_" + i + "_id"); i++)
			{
				int kind = Int(row["item_" + i + "_id"]);
				Grant(kind == ITEM_CARD ? Int(row["item_" + i + "_main_param"]) : kind, Int(row["item_" + i + "_amount"]), null, added);
			}
			Data.attendance_date = today;
		}
		AddChanges(answer, added);
		answer["attendance"] = Data.attendance;
	}

	/// <summary>
	/// A completed mission's claim, once: its Mission table rewards (reward_N x count_N).
	/// </summary>
	void Mission(int id, Dictionary<string, object> answer)
	{
		JsonData row = Rows("Mission", null).Find(r => Int(r["mission_idx"]) == id);
		if (row == null || Data.missions.Contains(id))
			throw new Error(NO_ID);
		List<Card> added = new List<Card>();
		for (int i = 1; i <= 3; i++)
			if (Int(row["reward_" + i]) != 0)
				Grant(Int(row["reward_" + i]), Int(row["count_" + i]), null, added);
		Data.missions.Add(id);
		AddChanges(answer, added);
		answer["missions"] = Data.missions;
	}

	// ---------------------------------------------------------------- tables

	bool IsCard(int id)
	{
		foreach (string table in new string[] { "CardUnit", "CardSpell" })
			foreach (JsonData row in Rows(table, null))
				if (Int(row["card_id"]) == id)
					return true;
		return false;
	}

	/// <summary>
	/// The rows of a table's sheet (the first sheet when sheetName is null), read from its bundle.
	/// </summary>
	List<JsonData> Rows(string table, string sheetName)
	{
		List<JsonData> rows = new List<JsonData>();
		JsonData asset = Table(table);
		if (asset == null || !Has(asset, "sheets"))
			return rows;
		foreach (JsonData sheet in asset["sheets"])
		{
			if (sheetName != null && (!Has(sheet, "name") || Str(sheet["name"]) != sheetName))
				continue;
			if (Has(sheet, "list"))
				foreach (JsonData row in sheet["list"])
					rows.Add(row);
			break;
		}
		return rows;
	}

	JsonData Table(string table)
	{
		JsonData asset;
		if (m_tables.TryGetValue(table, out asset))
			return asset;

		asset = null;
		if (Directory.Exists(m_patchDir))
		{
			string[] files = Directory.GetFiles(m_patchDir, "*_db_" + table.ToLower() + ".unity3d", SearchOption.AllDirectories);
			if (files.Length > 0)
			{
				JsonData file = JsonMapper.ToObject(File.ReadAllText(files[0]));
				if (file.Keys.Contains(table))
					asset = file[table];
				else
					foreach (string key in file.Keys)
					{
						asset = file[key];
						break;
					}
			}
		}
		m_tables[table] = asset;
		return asset;
	}
}
