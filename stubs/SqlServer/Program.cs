// SQL Server stand-in for the site (SQL Server can't be had here). It listens on 127.0.0.1 and speaks enough TDS 7.4
// for Mono's System.Data.SqlClient: pre-login without encryption, login7, SQL batch, RPC of a named procedure and of
// sp_executesql, attention. All SQL runs on a SQLite file through Microsoft.Data.Sqlite; it keeps no answers of its own.
// A call of procedure NAME runs <procedures>/NAME.sql (SQLite dialect) with the call's parameters (missing ones NULL); a
// result whose columns are all named like the call's output parameters (with or without @) sets those instead of being sent.
// T-SQL that the site's SQL uses and SQLite lacks (GETDATE, ISNULL, TOP n, OFFSET/FETCH, N'..', db.dbo., @@ROWCOUNT, + on strings,
// INSERT INTO t SELECT past t's identity column ...) is rewritten or supplied as SQLite functions.
// Column types come from the declared (T-SQL) types, else from the values.
// A new database (no file at --db) is laid out from --schema, then given the rows of --data (the first rows of the site).
// Usage: dotnet SqlServer.dll --port 14330 --db <file.db> --schema db/schema.sql [--data db/website.sql] --procedures db/procedures
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

var opt = new Dictionary<string, string>();
for (int i = 0; i + 1 < args.Length; i += 2) opt[args[i].TrimStart('-')] = args[i + 1];
Server.Db = Path.GetFullPath(opt["db"]);
Server.Procs = Path.GetFullPath(opt.GetValueOrDefault("procedures", "db/procedures"));
if (!File.Exists(Server.Db)) {
	try {
		using var c = Server.Open(); using var cmd = c.CreateCommand();
		cmd.CommandText = Server.Rewrite(Regex.Replace(File.ReadAllText(opt["schema"]), @"\b(n?varchar|n?char|n?text)\b(\s*\([^)]*\))?", "$0 COLLATE NOCASE", RegexOptions.IgnoreCase));
		cmd.ExecuteNonQuery();
		if (opt.TryGetValue("data", out var data)) { cmd.CommandText = Server.Rewrite(File.ReadAllText(data), c); cmd.ExecuteNonQuery(); }
	} catch { SqliteConnection.ClearAllPools(); File.Delete(Server.Db); throw; }
}
var listener = new TcpListener(IPAddress.Loopback, int.Parse(opt.GetValueOrDefault("port", "14330")));
listener.Start();
Console.WriteLine($"SqlServer stand-in on 127.0.0.1:{opt.GetValueOrDefault("port", "14330")}, database {Server.Db}");
while (true) {
	var client = listener.AcceptTcpClient();
	new Thread(() => { try { new Session(client).Run(); } catch (Exception e) when (e is IOException or EndOfStreamException) { } finally { client.Close(); } }) { IsBackground = true }.Start();
}

static class Server {
	public static string Db, Procs;
	static readonly string[] DateFormats = { "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd" };
	public static string DateText(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
	public static DateTime ToDate(object v) => v is string s ? DateTime.Parse(s, CultureInfo.InvariantCulture) : new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v));

	public static SqliteConnection Open() {
		var c = new SqliteConnection($"Data Source={Db};Default Timeout=30");
		c.Open();
		c.CreateFunction("GETDATE", () => DateText(DateTime.Now));
		c.CreateFunction("GETUTCDATE", () => DateText(DateTime.UtcNow));
		c.CreateFunction("SYSDATETIME", () => DateText(DateTime.Now));
		c.CreateFunction("NEWID", () => Guid.NewGuid().ToString().ToUpperInvariant(), false);
		// Registered with two arguments, so a CHARINDEX call with SQL Server's optional third
		// start-position argument finds no matching function in this stub. The search also always
		// ignores case, whatever the collation.
		c.CreateFunction("CHARINDEX", (string a, string b) => a == null || b == null ? 0 : b.IndexOf(a, StringComparison.OrdinalIgnoreCase) + 1);
		c.CreateFunction("LEFT", (string s, long n) => s?.Substring(0, (int)Math.Min(n, s.Length)));
		c.CreateFunction("RIGHT", (string s, long n) => s?.Substring(s.Length - (int)Math.Min(n, s.Length)));
		c.CreateFunction("YEAR", (object d) => d == null ? (long?)null : ToDate(d).Year);
		c.CreateFunction("MONTH", (object d) => d == null ? (long?)null : ToDate(d).Month);
		c.CreateFunction("DAY", (object d) => d == null ? (long?)null : ToDate(d).Day);
		// Only year, month, week, hour, minute and second are recognised. Any other part, such as
		// quarter or millisecond, adds n days in this stub, whereas SQL Server adds quarters or
		// milliseconds and rejects an unknown part.
		c.CreateFunction("DATEADD", (string part, double n, object d) => d == null ? null : DateText(Add(part, n, ToDate(d))));
		// Hours, minutes and seconds count whole elapsed units here, unlike SQL Server, which
		// counts boundaries crossed. From 10:59 to 11:01, DATEDIFF(hour, ...) gives 0 here and 1
		// in SQL Server. Weeks are elapsed days divided by 7 and floored, not Sunday boundaries.
		c.CreateFunction("DATEDIFF", (string part, object a, object b) => a == null || b == null ? (long?)null : Diff(part, ToDate(a), ToDate(b)));
		using (var p = c.CreateCommand()) { p.CommandText = "PRAGMA journal_mode=WAL"; p.ExecuteNonQuery(); }
		return c;
	}
	static DateTime Add(string part, double n, DateTime d) => part.ToLowerInvariant() switch {
		"year" or "yy" or "yyyy" => d.AddYears((int)n), "month" or "mm" or "m" => d.AddMonths((int)n), "week" or "wk" or "ww" => d.AddDays(7 * n),
		"hour" or "hh" => d.AddHours(n), "minute" or "mi" or "n" => d.AddMinutes(n), "second" or "ss" or "s" => d.AddSeconds(n), _ => d.AddDays(n) };
	static long Diff(string part, DateTime a, DateTime b) => part.ToLowerInvariant() switch {
		"year" or "yy" or "yyyy" => b.Year - a.Year, "month" or "mm" or "m" => (b.Year - a.Year) * 12 + b.Month - a.Month,
		"week" or "wk" or "ww" => (long)Math.Floor((b.Date - a.Date).TotalDays / 7), "hour" or "hh" => (long)(b - a).TotalHours,
		"minute" or "mi" or "n" => (long)(b - a).TotalMinutes, "second" or "ss" or "s" => (long)(b - a).TotalSeconds, _ => (long)(b.Date - a.Date).TotalDays };

	static string Sub(string s, string pattern, string by) => Regex.Replace(s, pattern, by, RegexOptions.IgnoreCase);
	// T-SQL to SQLite. String literals are set aside first (\u0001n\u0002) so that only the SQL around them is rewritten.
	public static string Rewrite(string sql, SqliteConnection db = null) {
		var lits = new List<string>();
		var s = Regex.Replace(sql, @"'(?:[^']|'')*'|--[^\n]*", m => { if (m.Value[0] == '-') return ""; lits.Add(m.Value); return "\u0001" + (lits.Count - 1) + "\u0002"; });
		s = Sub(s, @"((\[[^\]]+\]|\b\w+)\.)?(\[dbo\]|\bdbo)\.", "");
		s = Sub(s, @"\(\s*max\s*\)", "(-1)");
		s = Sub(s, @"\bISNULL\s*\(", "IFNULL(");
		s = Sub(s, @"\bLEN\s*\(", "LENGTH(");
		s = Sub(s, @"@@IDENTITY|\bSCOPE_IDENTITY\s*\(\s*\)", "last_insert_rowid()");
		s = Sub(s, @"@@ROWCOUNT\b", "changes()");
		s = Sub(s, @"\bN(?=\u0001)", "");
		s = Sub(s, @"\bWITH\s*\(\s*NOLOCK\s*\)", "");
		s = Sub(s, @"\bSET\s+NOCOUNT\s+(ON|OFF)\s*;?", "");
		s = Sub(s, @"\b(DATEADD|DATEDIFF)\s*\(\s*(\w+)\s*,", "$1('$2',");
		s = Sub(s, @"\bOFFSET\s*(\(.*?\)|\S+)\s*ROWS?\s+FETCH\s+(?:NEXT|FIRST)\s+(\S+)\s+ROWS?\s+ONLY", "LIMIT $2 OFFSET $1");
		s = Sub(s, @"\bSTRING_AGG\s*\(", "group_concat(");
		s = Sub(s, @"\u0002\s*\+(?!=)", "\u0002 ||");
		// Only a + with a string literal directly on one side becomes ||. So col1 + col2 over two
		// string columns stays +, and SQLite adds them as numbers where SQL Server would join the
		// strings.
		s = Sub(s, @"(?<![+=<>!])\+\s*\u0001", "|| \u0001");
		Match m;
		while ((m = Regex.Match(s, @"\bCONVERT\s*\(\s*(\w+(\s*\(\s*[-\w]+\s*\))?)\s*,", RegexOptions.IgnoreCase)).Success) {
			int end = Close(s, m.Index + m.Length), comma = Close(s, m.Index + m.Length, true);
			s = s[..m.Index] + "CAST(" + s[(m.Index + m.Length)..Math.Min(end, comma)] + " AS " + m.Groups[1].Value + s[end..];
		}
		for (int i = s.Length; (i = i <= 0 ? -1 : s.LastIndexOf("select", i - 1, StringComparison.OrdinalIgnoreCase)) >= 0;) {
			if (i > 0 && Word(s[i - 1]) || i + 6 < s.Length && Word(s[i + 6])) continue;
			int end = Close(s, i + 6, false, @"^from\b"), start = i + 6;
			var items = new List<string>();
			for (int c; start < end; start = c + 1) { c = Close(s, start, true); c = Math.Min(c, end); items.Add(s[start..c]); if (c == end) break; }
			items = items.Select(x => Regex.Replace(x, @"^(\s*)(\[\w+\]|[A-Za-z_]\w*)\s*=(?!=)\s*([\s\S]+?)(\s*)$", "$1$3 AS $2$4")).ToList();
			string list = string.Join(",", items);
			s = s[..(i + 6)] + list + s[end..];
			// ORDER BY name: SQL Server takes a selected column of that name first (s.id for "order by id" over joined tables).
			end = Close(s, i + 6 + list.Length, false, @"^(union|except|intersect|order\s+by)\b");
			if ((m = Regex.Match(s[end..], @"^order\s+by\b", RegexOptions.IgnoreCase)).Success) {
				int from = end + m.Length, to = Close(s, from, false, @"^(limit|offset|option|for)\b");
				string Selected(Match o) => items.Select(x => Regex.Match(x, @"^\s*((\[\w+\]|\w+)\.\[?" + o.Groups[2].Value + @"\]?)\s*$", RegexOptions.IgnoreCase))
					.FirstOrDefault(c => c.Success) is Match col ? o.Groups[1].Value + " " + col.Groups[1].Value : o.Value;
				s = s[..from] + Regex.Replace(s[from..to], @"(?<=^|,)(\s*)\[?(\w+)\]?(?=\s*(asc|desc)?\s*(,|$))", Selected, RegexOptions.IgnoreCase) + s[to..];
			}
		}
		// INSERT ... VALUES (...) SELECT ...: T-SQL needs no separator between the two statements.
		for (int i = 0; (m = Regex.Match(s[i..], @"\bVALUES\s*\(", RegexOptions.IgnoreCase)).Success;) {
			int end = Close(s, i + m.Index + m.Length);
			if (end < s.Length && Regex.IsMatch(s[(end + 1)..], @"^\s*SELECT\b", RegexOptions.IgnoreCase)) s = s[..(end + 1)] + ";" + s[(end + 1)..];
			i = Math.Min(end + 1, s.Length);
		}
		// INSERT INTO t SELECT ... without a column list, one value short of t's columns: SQL Server skips t's identity column.
		if (db != null) s = Regex.Replace(s, @"\bINSERT\s+INTO\s*(\[[^\]]+\]|\w+)\s*(?=SELECT\b)", m => {
			int at = m.Index + m.Length + 6, end = Close(s, at, false, @"^from\b"), n = 1;
			for (int c; (c = Close(s, at, true)) < end; at = c + 1) n++;
			using var cmd = db.CreateCommand(); cmd.CommandText = "SELECT name, pk > 0 AND lower(type) = 'integer' FROM pragma_table_info(@t)";
			cmd.Parameters.AddWithValue("@t", m.Groups[1].Value.Trim('[', ']'));
			var cols = new List<(string, bool)>();
			using (var rd = cmd.ExecuteReader()) while (rd.Read()) cols.Add((rd.GetString(0), rd.GetBoolean(1)));
			return cols.Count != n + 1 || !cols.Any(c => c.Item2) ? m.Value : $"{m.Value.TrimEnd()} ({string.Join(", ", cols.Where(c => !c.Item2).Select(c => $"[{c.Item1}]"))}) ";
		}, RegexOptions.IgnoreCase);
		// A PERCENT after TOP is matched and dropped. TOP 10 PERCENT therefore returns 10 rows in
		// this stub, not ten percent of the rows as in SQL Server.
		while ((m = Regex.Match(s, @"\bSELECT\s+(DISTINCT\s+)?TOP\s*(\(\s*(\S+?)\s*\)|(\S+))\s+(PERCENT\s+)?", RegexOptions.IgnoreCase)).Success) {
			int i = Close(s, m.Index + m.Length, false, @"^(union|except|intersect)\b");
			var sel = "SELECT " + m.Groups[1].Value + s[(m.Index + m.Length)..i] + " LIMIT " + (m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value) + " ";
			bool compound = Regex.IsMatch(s[i..], @"^(union|except|intersect)\b", RegexOptions.IgnoreCase) || Regex.IsMatch(s[..m.Index], @"\b(union(\s+all)?|except|intersect)\s*$", RegexOptions.IgnoreCase);
			s = s[..m.Index] + (compound ? "SELECT * FROM (" + sel + ") " : sel) + s[i..];
		}
		return Regex.Replace(s, "\u0001(\\d+)\u0002", x => lits[int.Parse(x.Groups[1].Value)]);
	}
	static bool Word(char c) => char.IsLetterOrDigit(c) || c is '_' or '@' or '$' or '#';
	// Where the expression that starts at i ends: at the ')' that closes its level, a ';', a top-level ',' (comma) or word (stop).
	static int Close(string s, int i, bool comma = false, string stop = null) {
		for (int depth = 0; i < s.Length; i++) {
			char c = s[i];
			if (c == '(') depth++;
			else if (c == ')') { if (depth-- == 0) return i; }
			else if (depth == 0 && (c == ';' || comma && c == ',' || stop != null && char.IsLetter(c) && !Word(s[i - 1]) && Regex.IsMatch(s.AsSpan(i), stop, RegexOptions.IgnoreCase))) return i;
		}
		return s.Length;
	}
}

record Result(string[] Names, string[] Types, List<object[]> Rows);

class Session {
	readonly NetworkStream ns;
	readonly SqliteConnection db = Server.Open();
	int packetSize = 4096;
	public Session(TcpClient c) { ns = c.GetStream(); }

	byte[] ReadN(int n) { var b = new byte[n]; ns.ReadExactly(b); return b; }
	public void Run() {
		using (db) while (true) {
			var ms = new MemoryStream(); byte type, status;
			do { var h = ReadN(8); type = h[0]; status = h[1]; ms.Write(ReadN((h[2] << 8 | h[3]) - 8)); } while ((status & 1) == 0);
			var r = new Rd(ms.ToArray()); var w = new Wr();
			switch (type) {
				case 0x12: PreLogin(w); break;
				case 0x10: Login(w); break;
				case 0x01: r.SkipHeaders(); Batch(w, r.Chars((r.B.Length - r.P) / 2)); break;
				case 0x03: r.SkipHeaders(); Rpc(w, r); break;
				case 0x06: w.Done(0xFD, 0x20, 0, 0); break;
				default: w.Error($"TDS packet type {type} is not supported by the stand-in", ""); w.Done(0xFD, 2, 0, 0); break;
			}
			var d = w.M.ToArray(); int id = 1, max = packetSize - 8;
			for (int o = 0; o < d.Length || o == 0; o += max) {
				int n = Math.Min(max, d.Length - o); bool last = o + n >= d.Length;
				ns.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0x33, (byte)id++, 0 });
				ns.Write(d, o, n);
				if (last) break;
			}
		}
	}

	void PreLogin(Wr w) {
		byte[][] opts = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, Array.Empty<byte>(), new byte[] { 0 } };
		int off = opts.Length * 5 + 1;
		for (int i = 0; i < opts.Length; i++) { w.U8((byte)i); w.BE16(off); w.BE16(opts[i].Length); off += opts[i].Length; }
		w.U8(0xFF);
		foreach (var o in opts) w.Bytes(o);
	}

	/// <summary>
	/// Every login7 is answered with success without being read. User name, password and requested
	/// database are never checked, whereas SQL Server rejects bad credentials.
	/// </summary>
	void Login(Wr w) {
		w.EnvChange(1, "SyroVia", "master");
		w.U8(0xE3); w.U16(8); w.U8(7); w.U8(5); w.Bytes(Wr.Collation); w.U8(0);
		// The packet size the client asks for in login7 is not read. 4096 is always announced and
		// used for replies, while SQL Server adopts a size the client requests within its allowed
		// range.
		w.EnvChange(4, packetSize.ToString(), packetSize.ToString());
		var l = new Wr(); l.U8(1); l.Bytes(new byte[] { 0x74, 0, 0, 4 }); l.BVar("Microsoft SQL Server"); l.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
		w.U8(0xAD); w.U16((int)l.M.Length); w.Bytes(l.M.ToArray());
		w.Done(0xFD, 0, 0, 0);
	}

	void Batch(Wr w, string sql) {
		try {
			var (results, changes) = Exec(sql, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
			foreach (var res in results) { w.Result(res); w.Done(0xFD, 0x11, 0xC1, res.Rows.Count); }
			w.Done(0xFD, changes >= 0 ? 0x10 : 0, 0, Math.Max(changes, 0));
		} catch (Exception e) { w.Error(e.Message, ""); w.Done(0xFD, 2, 0, 0); }
	}

	void Rpc(Wr w, Rd r) {
		while (r.P < r.B.Length) {
			int nl = r.U16(); string name = nl == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "unknown") : r.Chars(nl);
			r.U16();
			var ps = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase); var pos = new List<object>(); var outs = new List<string>();
			while (r.P < r.B.Length && r.B[r.P] != 0x80 && r.B[r.P] != 0xFF && r.B[r.P] != 0xFE) {
				string pn = r.Chars(r.U8()); byte st = r.U8(); object v = r.Value();
				if (pn.Length == 0) pos.Add(v); else { ps[pn] = v; if ((st & 1) != 0) outs.Add(pn); }
			}
			if (r.P < r.B.Length) r.U8();
			name = Regex.Replace(name, @"^(\[?dbo\]?\.)|[\[\]]", "", RegexOptions.IgnoreCase);
			try {
				string sql;
				if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) sql = (string)(pos.Count > 0 ? pos[0] : ps.GetValueOrDefault("@stmt"));
				else {
					var file = Directory.GetFiles(Server.Procs, "*.sql").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase));
					if (file == null) throw new Exception($"Could not find stored procedure '{name}'.") { HResult = 2812 };
					sql = File.ReadAllText(file);
				}
				var (results, changes) = Exec(sql, ps);
				var outVals = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
				foreach (var res in results) {
					if (outs.Count > 0 && res.Names.All(n => outs.Any(o => o.TrimStart('@').Equals(n.TrimStart('@'), StringComparison.OrdinalIgnoreCase))) && res.Rows.Count > 0) {
						for (int i = 0; i < res.Names.Length; i++) outVals[res.Names[i].TrimStart('@')] = res.Rows[0][i];
						continue;
					}
					w.Result(res); w.Done(0xFF, 0x11, 0xC1, res.Rows.Count);
				}
				if (changes >= 0) w.Done(0xFF, 0x11, 0, changes);
				// The procedure's return status is always sent as 0, whereas SQL Server sends the
				// value the procedure returned.
				w.U8(0x79); w.U32(0);
				foreach (var o in outs) w.ReturnValue(o, outVals.TryGetValue(o.TrimStart('@'), out var ov) ? ov : ps[o]);
				w.Done(0xFE, r.P < r.B.Length ? 1 : 0, 0xE0, 0);
			} catch (Exception e) { w.Error(e.Message, name, e.HResult == 2812 ? 2812 : 50000); w.Done(0xFE, 2 | (r.P < r.B.Length ? 1 : 0), 0xE0, 0); }
		}
	}

	(List<Result>, int) Exec(string sql, Dictionary<string, object> ps) {
		sql = Server.Rewrite(sql, db);
		using var cmd = db.CreateCommand(); cmd.CommandText = sql;
		var bare = Regex.Replace(sql, @"'(?:[^']|'')*'", "''");
		foreach (var n in Regex.Matches(bare, @"(?<![@\w])@\w+").Select(m => m.Value).Distinct(StringComparer.OrdinalIgnoreCase)) {
			var v = ps.GetValueOrDefault(n);
			// Decimal arguments are bound as double, so a value such as 0.1m reaches SQLite with
			// binary rounding, while SQL Server keeps decimal values exact.
			cmd.Parameters.AddWithValue(n, v switch { null => DBNull.Value, DateTime d => Server.DateText(d), decimal m => (double)m, bool b => b ? 1 : 0, Guid g => g.ToString().ToUpperInvariant(), _ => v });
		}
		var results = new List<Result>();
		SqliteDataReader rd;
		try { rd = cmd.ExecuteReader(); } catch (SqliteException e) { Console.Error.WriteLine($"{e.Message} in:\n{sql}"); throw; }
		using var _ = rd;
		do {
			if (rd.FieldCount == 0) continue;
			var names = Enumerable.Range(0, rd.FieldCount).Select(rd.GetName).ToArray();
			var types = Enumerable.Range(0, rd.FieldCount).Select(i => { try { return rd.GetDataTypeName(i).ToLowerInvariant(); } catch { return ""; } }).ToArray();
			var rows = new List<object[]>();
			while (rd.Read()) { var row = new object[rd.FieldCount]; rd.GetValues(row); rows.Add(row.Select(x => x is DBNull ? null : x).ToArray()); }
			results.Add(new Result(names, types, rows));
		} while (rd.NextResult());
		return (results, rd.RecordsAffected);
	}
}

class Rd {
	public byte[] B; public int P;
	public Rd(byte[] b) { B = b; }
	public byte U8() => B[P++];
	public int U16() { P += 2; return BitConverter.ToUInt16(B, P - 2); }
	public int I32() { P += 4; return BitConverter.ToInt32(B, P - 4); }
	public byte[] Bytes(int n) { P += n; return B[(P - n)..P]; }
	public string Chars(int n) => Encoding.Unicode.GetString(Bytes(n * 2));
	public void SkipHeaders() { if (B.Length >= 4 && BitConverter.ToInt32(B, 0) is var n && n >= 4 && n <= 1000) P = n; }
	byte[] Plp() {
		if (BitConverter.ToUInt64(B, P) == ulong.MaxValue) { P += 8; return null; }
		P += 8; var ms = new MemoryStream();
		for (int n; (n = I32()) != 0;) ms.Write(Bytes(n));
		return ms.ToArray();
	}
	// One TYPE_INFO and its value, as an RPC parameter carries it.
	public object Value() {
		byte t = U8();
		int fixedLen = t switch { 0x1F => 0, 0x30 => 1, 0x32 => 1, 0x34 => 2, 0x38 => 4, 0x3A => 4, 0x3B => 4, 0x3C => 8, 0x3D => 8, 0x3E => 8, 0x7A => 4, 0x7F => 8, _ => -1 };
		int len; byte scale = 0; byte[] d;
		if (fixedLen >= 0) { len = fixedLen; t = t switch { 0x30 or 0x34 or 0x38 or 0x7F => 0x26, 0x32 => 0x68, 0x3B or 0x3E => 0x6D, 0x3D or 0x3A => 0x6F, 0x3C or 0x7A => 0x6E, _ => t }; }
		else if (t is 0x26 or 0x68 or 0x6D or 0x6F or 0x6E or 0x24) { U8(); len = U8(); }
		else if (t is 0x6A or 0x6C) { U8(); U8(); scale = U8(); len = U8(); }
		else if (t == 0x28) len = U8();
		else if (t is 0x29 or 0x2A or 0x2B) { scale = U8(); len = U8(); }
		else if (t is 0xE7 or 0xA7 or 0xEF or 0xAF or 0xA5 or 0xAD) {
			int max = U16(); if (t is not (0xA5 or 0xAD)) P += 5;
			if (max == 0xFFFF) d = Plp(); else { len = U16(); d = len == 0xFFFF ? null : Bytes(len); }
			return d == null ? null : t is 0xE7 or 0xEF ? Encoding.Unicode.GetString(d) : t is 0xA7 or 0xAF ? Encoding.Latin1.GetString(d) : d;
		} else if (t is 0x63 or 0x23 or 0x22) {
			I32(); if (t != 0x22) P += 5;
			len = I32(); if (len == -1) return null; d = Bytes(len);
			return t == 0x63 ? Encoding.Unicode.GetString(d) : t == 0x23 ? Encoding.Latin1.GetString(d) : d;
		} else throw new Exception($"parameter type 0x{t:X2} is not supported by the stand-in");
		if (len == 0 && t != 0x1F) return null;
		d = Bytes(len);
		switch (t) {
			case 0x1F: return null;
			case 0x26: return len switch { 1 => (long)d[0], 2 => BitConverter.ToInt16(d), 4 => BitConverter.ToInt32(d), _ => BitConverter.ToInt64(d) };
			case 0x68: return d[0] != 0;
			case 0x6D: return len == 4 ? BitConverter.ToSingle(d) : BitConverter.ToDouble(d);
			case 0x6E: return (len == 4 ? BitConverter.ToInt32(d) : ((long)BitConverter.ToInt32(d) << 32) | BitConverter.ToUInt32(d, 4)) / 10000m;
			case 0x24: return new Guid(d);
			case 0x6F: return len == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(d)).AddMinutes(BitConverter.ToUInt16(d, 2))
				: new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(d)).AddTicks((long)Math.Round(BitConverter.ToUInt32(d, 4) * (10000000m / 300)));
			case 0x6A: case 0x6C: {
				var mag = new System.Numerics.BigInteger(d.AsSpan(1), isUnsigned: true);
				return (d[0] == 1 ? 1 : -1) * (decimal)mag / (decimal)Math.Pow(10, scale);
			}
			default: {
				var date = t == 0x29 ? DateTime.MinValue : new DateTime(1, 1, 1).AddDays(d[^(t == 0x2B ? 5 : 3)] | d[^(t == 0x2B ? 4 : 2)] << 8 | d[^(t == 0x2B ? 3 : 1)] << 16);
				if (t == 0x28) return date;
				ulong ticks = 0; int tl = len - (t == 0x29 ? 0 : 3) - (t == 0x2B ? 2 : 0);
				for (int i = tl - 1; i >= 0; i--) ticks = ticks << 8 | d[i];
				return date.AddTicks((long)ticks * (long)Math.Pow(10, 7 - scale));
			}
		}
	}
}

class Wr {
	public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
	public MemoryStream M = new();
	public void U8(byte b) => M.WriteByte(b);
	public void U16(int v) => M.Write(BitConverter.GetBytes((ushort)v));
	public void BE16(int v) { U8((byte)(v >> 8)); U8((byte)v); }
	public void U32(int v) => M.Write(BitConverter.GetBytes(v));
	public void U64(long v) => M.Write(BitConverter.GetBytes(v));
	public void Bytes(byte[] b) => M.Write(b);
	public void BVar(string s) { U8((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
	public void EnvChange(byte type, string nv, string ov) { U8(0xE3); U16(3 + 2 * (nv.Length + ov.Length)); U8(type); BVar(nv); BVar(ov); }
	public void Done(byte token, int status, int cmd, long count) { U8(token); U16(status); U16(cmd); U64(count); }
	/// <summary>
	/// Every error goes out with state 1 and severity 16, and with number 50000 unless the caller
	/// passes another (only 2812 is passed). SQL Server instead sends the engine's own number,
	/// state and severity.
	/// </summary>
	public void Error(string msg, string proc, int number = 50000) {
		var e = new Wr(); e.U32(number); e.U8(1); e.U8(16); e.U16(msg.Length); e.Bytes(Encoding.Unicode.GetBytes(msg)); e.BVar("SyroVia"); e.BVar(proc); e.U32(1);
		U8(0xAA); U16((int)e.M.Length); Bytes(e.M.ToArray());
	}

	// The kind of a column: its declared T-SQL type where it has one, else what its values are; a value that doesn't fit makes it text.
	static char Kind(string decl, IEnumerable<object> vals) {
		char k = decl switch {
			"int" or "integer" or "smallint" or "tinyint" => 'i', "bigint" => 'l', "bit" => 'b', "float" or "real" => 'f',
			"decimal" or "numeric" or "money" or "smallmoney" => 'm', "datetime" or "datetime2" or "date" or "smalldatetime" => 'd',
			"nvarchar" or "varchar" or "nchar" or "char" or "ntext" or "uniqueidentifier" => 's', _ => '?' };
		var vs = vals.Where(v => v != null).ToList();
		if (k == '?') k = vs.Count == 0 ? 's' : vs.All(v => v is long) ? 'i' : vs.All(v => v is long or double) ? 'f' : vs.All(v => v is byte[]) ? 'x'
			: vs.All(v => v is string t && Regex.IsMatch(t, @"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d(\.\d+)?$")) ? 'd' : 's';
		if (k == 'i' && vs.Any(v => v is long n && (n > int.MaxValue || n < int.MinValue))) k = 'l';
		try { foreach (var v in vs) Conv(k, v); } catch { return 's'; }
		return k;
	}
	static object Conv(char k, object v) => k switch {
		'i' => Convert.ToInt32(v, CultureInfo.InvariantCulture), 'l' => Convert.ToInt64(v, CultureInfo.InvariantCulture),
		'b' => v is string s ? (s == "1" || bool.Parse(s)) : Convert.ToInt64(v) != 0, 'f' => Convert.ToDouble(v, CultureInfo.InvariantCulture),
		'm' => Convert.ToDecimal(v, CultureInfo.InvariantCulture), 'd' => Server.ToDate(v),
		'x' => (byte[])v, _ => v is byte[] b ? Encoding.UTF8.GetString(b) : Convert.ToString(v, CultureInfo.InvariantCulture) };

	void TypeInfo(char k, int scale, bool max) {
		switch (k) {
			case 'i': U8(0x26); U8(4); break; case 'l': U8(0x26); U8(8); break; case 'b': U8(0x68); U8(1); break;
			case 'f': U8(0x6D); U8(8); break; case 'm': U8(0x6A); U8(17); U8(38); U8((byte)scale); break; case 'd': U8(0x6F); U8(8); break;
			case 'x': U8(0xA5); U16(0xFFFF); break;
			default: U8(0xE7); U16(max ? 0xFFFF : 8000); Bytes(Collation); break;
		}
	}
	void Val(char k, object v, int scale, bool max) {
		if (v != null) v = Conv(k, v);
		if (v == null) { if (max || k == 'x') U64(-1); else if (k == 's') U16(0xFFFF); else U8(0); return; }
		switch (k) {
			case 'i': U8(4); U32((int)v); break; case 'l': U8(8); U64((long)v); break; case 'b': U8(1); U8((byte)((bool)v ? 1 : 0)); break;
			case 'f': U8(8); M.Write(BitConverter.GetBytes((double)v)); break;
			case 'm': {
				var m = Math.Round((decimal)v, scale); var mag = System.Numerics.BigInteger.Abs(new System.Numerics.BigInteger(m * (decimal)Math.Pow(10, scale)));
				var b = new byte[16]; mag.TryWriteBytes(b, out _, isUnsigned: true); U8(17); U8((byte)(m < 0 ? 0 : 1)); Bytes(b); break;
			}
			case 'd': {
				var d = (DateTime)v; var day = d.Date - new DateTime(1900, 1, 1); U8(8); U32((int)day.TotalDays);
				U32((int)Math.Round(d.TimeOfDay.Ticks * 300m / 10000000m)); break;
			}
			default: {
				var b = v as byte[] ?? Encoding.Unicode.GetBytes((string)v);
				if (!max) { U16(b.Length); Bytes(b); break; }
				U64(b.Length); if (b.Length > 0) { U32(b.Length); Bytes(b); } U32(0); break;
			}
		}
	}
	static int Scale(char k, IEnumerable<object> vals) => k != 'm' ? 0 : Math.Min(10, vals.Where(v => v != null)
		.Select(v => { var s = Convert.ToDecimal(v, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture); int i = s.IndexOf('.'); return i < 0 ? 0 : s.Length - i - 1; }).DefaultIfEmpty(2).Max());
	static bool Max(char k, IEnumerable<object> vals) => k == 's' && vals.Any(v => v != null && Convert.ToString(Conv('s', v)).Length > 4000);

	public void Result(Result r) {
		int n = r.Names.Length;
		var kinds = new char[n]; var scales = new int[n]; var maxes = new bool[n];
		U8(0x81); U16(n);
		for (int i = 0; i < n; i++) {
			var col = r.Rows.Select(row => row[i]);
			kinds[i] = Kind(r.Types[i], col); scales[i] = Scale(kinds[i], col); maxes[i] = Max(kinds[i], col);
			U32(0); U16(0x09); TypeInfo(kinds[i], scales[i], maxes[i]); BVar(r.Names[i]);
		}
		foreach (var row in r.Rows) { U8(0xD1); for (int i = 0; i < n; i++) Val(kinds[i], row[i], scales[i], maxes[i]); }
	}
	// RETURNVALUE of an output parameter, from what the procedure selected under the parameter's name (else its input value).
	public void ReturnValue(string name, object v) {
		var vals = new[] { v is DateTime d ? Server.DateText(d) : v is bool bo ? (bo ? 1L : 0L) : v is int iv ? (long)iv : v };
		char k = Kind("", vals); int sc = Scale(k, vals); bool mx = Max(k, vals);
		U8(0xAC); U16(0); BVar(name); U8(1); U32(0); U16(0x09); TypeInfo(k, sc, mx); Val(k, vals[0], sc, mx);
	}
}
