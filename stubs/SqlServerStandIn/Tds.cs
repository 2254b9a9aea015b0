// Stand-in for Microsoft SQL Server: TDS listener (pre-login, login, SQL batches, RPC sp_executesql) in front of PostgreSQL.
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

/// <summary>
/// Accepts TDS connections on the loopback address and gives each client its own thread. That
/// thread passes the client's SQL batches and RPC calls to a Session and writes rows, errors and
/// done tokens back in TDS packets. A --load argument instead runs T-SQL files through the same
/// Session interpreter, with no listener.
/// </summary>
static class Program
{
    static int Main(string[] a)
    {
        AppContext.SetSwitch("Npgsql.EnableSqlRewriting", false);
        Session.Init();
        if (a.Length > 0 && a[0] == "--load")
        {
            // loader: each T-SQL file (batches split on GO) runs through the same interpreter, starting in ReporteConsep
            foreach (var f in a.Skip(1))
                try { new Session("ReporteConsep").RunText(File.ReadAllText(f), null, new Capture()); Console.WriteLine("loaded " + f); }
                catch (Exception e) { Console.Error.WriteLine(f + ": " + Session.Map(e).Message); return 1; }
            return 0;
        }
        var l = new TcpListener(IPAddress.Loopback, int.Parse(Environment.GetEnvironmentVariable("CONSEP_TDS_PORT") ?? throw new Exception("CONSEP_TDS_PORT is not set")));
        l.Start(); Console.WriteLine("listening on " + l.LocalEndpoint);
        while (true) { var c = l.AcceptTcpClient(); new Thread(() => new Tds(c).Serve()) { IsBackground = true }.Start(); }
    }
}

class Tds : ISink
{
    static readonly byte[] Coll = { 9, 4, 0xD0, 0, 0x34 };
    readonly TcpClient cl; readonly Stream ns; Session S; int psize = 4096; bool rpc;
    readonly MemoryStream o = new(); readonly BinaryWriter w;
    public Tds(TcpClient c) { cl = c; ns = c.GetStream(); w = new BinaryWriter(o); }

    byte[] ReadN(int n) { var b = new byte[n]; for (int i = 0, r; i < n; i += r) if ((r = ns.Read(b, i, n - i)) <= 0) return null; return b; }
    public void Serve()
    {
        try
        {
            while (true)
            {
                var ms = new MemoryStream(); byte type = 0, st = 0;
                for (bool first = true; ; first = false)
                {
                    var h = ReadN(8); if (h == null) return;
                    if (first) { type = h[0]; st = h[1]; }
                    ms.Write(ReadN((h[2] << 8 | h[3]) - 8)); if ((h[1] & 1) != 0) break;
                }
                var d = ms.ToArray();
                if ((type == 1 || type == 3) && (st & 0x18) != 0) S.Reset();
                switch (type)
                {
                    case 0x12: o.Write(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 15, 0, 7, 0xD0, 0, 0, 2, 0, 0 }); break;
                    case 0x10: Login(d); break;
                    case 0x01: rpc = false; Run(() => S.RunText(Encoding.Unicode.GetString(d, Hl(d), d.Length - Hl(d)), null, this)); break;
                    case 0x03: Rpc(d); break;
                    case 0x06: Done(0xFD, 0x20, 0, 0); break;
                    default: Done(0xFD, 0, 0, 0); break;
                }
                Flush();
            }
        }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally { S?.C.Dispose(); cl.Dispose(); }
    }
    static int Hl(byte[] d) => BitConverter.ToInt32(d, 0);
    void BVar(string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
    void Env(byte t, string nv, string ov) { w.Write((byte)0xE3); w.Write((ushort)(3 + 2 * (nv.Length + ov.Length))); w.Write(t); BVar(nv); BVar(ov); }
    void Done(byte tok, int st, int cmd, long n) { w.Write(tok); w.Write((ushort)st); w.Write((ushort)cmd); w.Write(n); }
    public void Done(long n, int cmd) => Done(rpc ? (byte)0xFF : (byte)0xFD, n >= 0 && !S.NoCount ? 0x11 : 0x01, cmd, Math.Max(n, 0));
    void Error(SqlError e)
    {
        var m = e.Message.Length > 2000 ? e.Message[..2000] : e.Message;
        w.Write((byte)0xAA); w.Write((ushort)(14 + m.Length * 2)); w.Write(e.No); w.Write((byte)1); w.Write((byte)16);
        w.Write((ushort)m.Length); w.Write(Encoding.Unicode.GetBytes(m)); w.Write((byte)0); w.Write((byte)0); w.Write(1);
    }
    void Flush()
    {
        var d = o.ToArray(); o.SetLength(0); int max = psize - 8, off = 0; byte id = 1;
        do
        {
            int n = Math.Min(max, d.Length - off); var p = new byte[n + 8];
            p[0] = 4; p[1] = (byte)(off + n >= d.Length ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = id++;
            Array.Copy(d, off, p, 8, n); ns.Write(p); off += n;
        } while (off < d.Length);
    }
    /// <summary>
    /// Any user name and password are accepted, since only the TDS version, packet size and
    /// database name are read from the login record; SQL Server authenticates the login and rejects
    /// bad credentials.
    /// </summary>
    void Login(byte[] d)
    {
        uint ver = BitConverter.ToUInt32(d, 4); psize = Math.Clamp(BitConverter.ToInt32(d, 8), 512, 32767);
        int ib = BitConverter.ToUInt16(d, 68), cch = BitConverter.ToUInt16(d, 70);
        var db = cch > 0 ? Encoding.Unicode.GetString(d, ib, cch * 2) : "master";
        try { S = new Session(db); }
        catch (Exception e) { Error(Session.Map(e)); Done(0xFD, 2, 0, 0); return; }
        S.Used = n => Env(1, n, "");
        Env(1, db, "master"); Env(4, psize.ToString(), "4096");
        w.Write((byte)0xE3); w.Write((ushort)8); w.Write((byte)7); w.Write((byte)5); w.Write(Coll); w.Write((byte)0);
        const string prog = "Microsoft SQL Server";
        w.Write((byte)0xAD); w.Write((ushort)(10 + prog.Length * 2)); w.Write((byte)1);
        w.Write(BitConverter.GetBytes(ver).Reverse().ToArray()); BVar(prog); w.Write(new byte[] { 15, 0, 7, 0xD0 });
        Done(0xFD, 0, 0, 0);
    }
    void Run(Action a)
    {
        bool err = false;
        try { a(); } catch (Exception e) { S.Abort(); Error(Session.Map(e)); err = true; Console.Error.WriteLine(e.Message); }
        if (rpc) { w.Write((byte)0x79); w.Write(0); }
        Done(rpc ? (byte)0xFE : (byte)0xFD, err ? 2 : 0, 0, 0);
    }

    void Rpc(byte[] d)
    {
        rpc = true; var r = new BinaryReader(new MemoryStream(d)); r.BaseStream.Position = Hl(d);
        // Of the procedures sent by id, only id 10 is recognised, as sp_executesql; any other id
        // becomes the name "?", while SQL Server accepts its whole set of well-known procedure
        // ids.
        int nl = r.ReadUInt16(); string name = nl == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : "?") : Encoding.Unicode.GetString(r.ReadBytes(nl * 2));
        r.ReadUInt16();
        var ps = new List<(string, object)>();
        // a parameter sent with the default flag (SqlClient does so for a null Value) is not supplied
        while (r.BaseStream.Position < d.Length && d[r.BaseStream.Position] is not (0xFF or 0x80)) { var (n, v, dflt) = Param(r); if (!dflt) ps.Add((n, v)); }
        Run(() =>
        {
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) S.ExecSql((string)ps[0].Item2, ps.Count > 1 ? (string)ps[1].Item2 : null, ps.Skip(2).ToList(), this);
            else if (name.Equals("sp_reset_connection", StringComparison.OrdinalIgnoreCase)) S.Reset();
            else S.CallName(name, ps, this);
        });
    }
    static long U(BinaryReader r, int n) { long v = 0; for (int i = 0; i < n; i++) v |= (long)r.ReadByte() << (8 * i); return v; }
    static DateTime Dt(BinaryReader r, int len) => len == 4
        ? new DateTime(1900, 1, 1).AddDays(r.ReadUInt16()).AddMinutes(r.ReadUInt16())
        : new DateTime(1900, 1, 1).AddDays(r.ReadInt32()).AddTicks((long)Math.Round(r.ReadUInt32() * 10000000.0 / 300));
    static decimal Money(BinaryReader r, int len) => len == 4 ? r.ReadInt32() / 10000m : ((long)r.ReadInt32() << 32 | r.ReadUInt32()) / 10000m;
    static byte[] Plp(BinaryReader r)
    {
        if (r.ReadUInt64() == ulong.MaxValue) return null;
        var m = new MemoryStream(); for (uint n; (n = r.ReadUInt32()) != 0;) m.Write(r.ReadBytes((int)n)); return m.ToArray();
    }
    static (string, object, bool) Param(BinaryReader r)
    {
        string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2)); byte st = r.ReadByte(), t = r.ReadByte(); int len;
        object v;
        switch (t)
        {
            case 0x30: v = (int)r.ReadByte(); break;
            case 0x32: v = r.ReadByte() != 0; break;
            case 0x34: v = (int)r.ReadInt16(); break;
            case 0x38: v = r.ReadInt32(); break;
            case 0x7F: v = r.ReadInt64(); break;
            case 0x3E: v = r.ReadDouble(); break;
            case 0x3B: v = (double)r.ReadSingle(); break;
            case 0x3D: v = Dt(r, 8); break;
            case 0x3A: v = Dt(r, 4); break;
            case 0x3C: v = Money(r, 8); break;
            case 0x7A: v = Money(r, 4); break;
            case 0x26 or 0x68 or 0x6D or 0x6E or 0x6F or 0x24:
                r.ReadByte(); len = r.ReadByte();
                v = len == 0 ? null : t switch
                {
                    0x26 => len switch { 1 => (int)r.ReadByte(), 2 => (int)r.ReadInt16(), 4 => r.ReadInt32(), _ => (object)r.ReadInt64() },
                    0x68 => r.ReadByte() != 0, 0x6D => len == 4 ? r.ReadSingle() : r.ReadDouble(), 0x6E => Money(r, len), 0x6F => Dt(r, len), _ => new Guid(r.ReadBytes(16))
                };
                break;
            case 0x6A or 0x6C:
                {
                    r.ReadByte(); r.ReadByte(); int sc = r.ReadByte(); len = r.ReadByte();
                    if (len == 0) { v = null; break; }
                    bool pos = r.ReadByte() == 1; var dv = (decimal)new BigInteger(r.ReadBytes(len - 1), true) / (decimal)BigInteger.Pow(10, sc);
                    v = pos ? dv : -dv; break;
                }
            case 0x28: len = r.ReadByte(); v = len == 0 ? null : new DateTime(1, 1, 1).AddDays(U(r, 3)); break;
            case 0x29 or 0x2A or 0x2B:
                {
                    int sc = r.ReadByte(); len = r.ReadByte();
                    if (len == 0) { v = null; break; }
                    long ticks = U(r, t == 0x29 ? len : t == 0x2A ? len - 3 : len - 5) * (long)Math.Pow(10, 7 - sc);
                    if (t == 0x29) { v = TimeSpan.FromTicks(ticks); break; }
                    var dt = new DateTime(1, 1, 1).AddDays(U(r, 3)).AddTicks(ticks);
                    v = t == 0x2B ? dt.AddMinutes(r.ReadInt16()) : dt; break;
                }
            case 0xE7 or 0xEF or 0xA7 or 0xAF or 0xA5 or 0xAD or 0x63 or 0x23 or 0x22:
                {
                    bool lng = t is 0x63 or 0x23 or 0x22, txt = t is not (0xA5 or 0xAD or 0x22);
                    int max = lng ? r.ReadInt32() : r.ReadUInt16(); if (txt) r.ReadBytes(5);
                    byte[] b;
                    if (lng) { len = r.ReadInt32(); b = len < 0 ? null : r.ReadBytes(len); }
                    else if (max == 0xFFFF) b = Plp(r);
                    else { len = r.ReadUInt16(); b = len == 0xFFFF ? null : r.ReadBytes(len); }
                    v = b == null || !txt ? b : t is 0xE7 or 0xEF or 0x63 ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
                    break;
                }
            // A parameter type outside the cases above fails the whole RPC call with this error,
            // where SQL Server would accept it.
            default: throw new SqlError($"Parameter {name}: TDS type 0x{t:X2} is not supported.");
        }
        return (name, v, (st & 2) != 0);
    }

    /// <summary>
    /// Column metadata comes from the CLR types of the result rather than from declared column
    /// types. Integers are sent as intn, floating values as 8-byte floats, dates as datetime and
    /// decimals always with precision 38. Everything else becomes nvarchar(4000), or nvarchar(max)
    /// once a value is longer than 4000 characters.
    /// </summary>
    public void Rows(Result r)
    {
        int n = r.Names.Length; var k = new char[n]; var sc = new byte[n];
        w.Write((byte)0x81); w.Write((ushort)n);
        for (int i = 0; i < n; i++)
        {
            var t = r.Types[i]; w.Write(0); w.Write((ushort)1);
            k[i] = t == typeof(int) ? 'i' : t == typeof(long) ? 'l' : t == typeof(short) ? 'h' : t == typeof(bool) ? 'b' : t == typeof(double) || t == typeof(float) ? 'f'
                : t == typeof(decimal) ? 'n' : t == typeof(DateTime) || t == typeof(DateOnly) ? 'd' : 's';
            switch (k[i])
            {
                case 'i': case 'l': case 'h': w.Write((byte)0x26); w.Write((byte)(k[i] == 'i' ? 4 : k[i] == 'l' ? 8 : 2)); break;
                case 'b': w.Write((byte)0x68); w.Write((byte)1); break;
                case 'f': w.Write((byte)0x6D); w.Write((byte)8); break;
                case 'd': w.Write((byte)0x6F); w.Write((byte)8); break;
                case 'n':
                    sc[i] = (byte)r.Rows.Where(x => x[i] != null).Select(x => (int)((decimal)x[i]).Scale).DefaultIfEmpty(0).Max();
                    w.Write((byte)0x6A); w.Write((byte)17); w.Write((byte)38); w.Write(sc[i]); break;
                default:
                    if (r.Rows.Any(x => x[i] != null && Session.Str(x[i]).Length > 4000)) k[i] = 'm';
                    w.Write((byte)0xE7); w.Write((ushort)(k[i] == 'm' ? 0xFFFF : 8000)); w.Write(Coll); break;
            }
            BVar(r.Names[i]);
        }
        foreach (var row in r.Rows) { w.Write((byte)0xD1); for (int i = 0; i < n; i++) Val(k[i], sc[i], row[i]); }
    }
    void Val(char k, byte sc, object v)
    {
        if (v == null) { if (k == 'm') w.Write(ulong.MaxValue); else if (k == 's') w.Write((ushort)0xFFFF); else w.Write((byte)0); return; }
        switch (k)
        {
            case 'i': w.Write((byte)4); w.Write(Convert.ToInt32(v)); break;
            case 'l': w.Write((byte)8); w.Write(Convert.ToInt64(v)); break;
            case 'h': w.Write((byte)2); w.Write(Convert.ToInt16(v)); break;
            case 'b': w.Write((byte)1); w.Write((byte)((bool)v ? 1 : 0)); break;
            case 'f': w.Write((byte)8); w.Write(Convert.ToDouble(v)); break;
            case 'd':
                var dt = v is DateOnly o ? o.ToDateTime(default) : (DateTime)v;
                w.Write((byte)8); w.Write((dt.Date - new DateTime(1900, 1, 1)).Days); w.Write((uint)Math.Round(dt.TimeOfDay.Ticks * 300.0 / 10000000)); break;
            case 'n':
                {
                    var dv = (decimal)v; var bits = decimal.GetBits(dv); int e = (bits[3] >> 16) & 0xFF;
                    var m = (new BigInteger((uint)bits[2]) << 64) | (new BigInteger((uint)bits[1]) << 32) | (uint)bits[0];
                    m = sc >= e ? m * BigInteger.Pow(10, sc - e) : m / BigInteger.Pow(10, e - sc);
                    var b = m.ToByteArray(true); w.Write((byte)17); w.Write((byte)(dv >= 0 ? 1 : 0)); w.Write(b); w.Write(new byte[16 - b.Length]); break;
                }
            default:
                var bs = Encoding.Unicode.GetBytes(Session.Str(v));
                if (k == 'm') { w.Write((ulong)bs.Length); if (bs.Length > 0) { w.Write(bs.Length); w.Write(bs); } w.Write(0); }
                else { w.Write((ushort)bs.Length); w.Write(bs); }
                break;
        }
    }
}
