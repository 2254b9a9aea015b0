// Stand-in for Microsoft SQL Server: runs T-SQL batches (parsed with ScriptDom) on PostgreSQL, one schema a database.
using System.Globalization;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;

/// <summary>
/// Imitates a SQL Server session on PostgreSQL. Each T-SQL statement is parsed with ScriptDom.
/// Control flow, variables, transactions and procedure calls run here in C#, and every other
/// statement is rewritten by Rw into PostgreSQL text, with variables passed as numbered parameters.
/// Procedures are stored as source text in a table and parsed again on each call, and databases map
/// to schemas through the search path.
/// </summary>
class SqlError : Exception { public int No; public SqlError(string m, int no = 50000) : base(m) { No = no; } }
class Ret : Exception { }
// K: i int, l bigint, h smallint, b bit, s varchar, c char, d datetime, t date, n decimal, f float, u uniqueidentifier
record T(char K, int Len = -1, int P = 18, int S = 0);
class Var { public T T; public object V; }
class Result { public string[] Names; public Type[] Types; public List<object[]> Rows = new(); }
interface ISink { void Rows(Result r); void Done(long n, int cmd); }
class Capture : ISink { public List<Result> L = new(); public void Rows(Result r) => L.Add(r); public void Done(long n, int cmd) { } }
class Scope : Dictionary<string, Var> { public Scope() : base(StringComparer.OrdinalIgnoreCase) { } public List<string> Temps = new(); }

class Session
{
    static readonly CultureInfo IC = CultureInfo.InvariantCulture;
    const StringComparison OIC = StringComparison.OrdinalIgnoreCase;
    static NpgsqlDataSource Ds;
    public NpgsqlConnection C; public string Db, LoginDb; public long RowCount; public SqlError Err; public bool NoCount; int tran, tmp;

    static string Env(string n) => Environment.GetEnvironmentVariable(n) ?? throw new Exception(n + " is not set");
    public static void Init()
    {
        string cs = $"Host={Environment.GetEnvironmentVariable("CONSEP_PG_HOST") ?? "127.0.0.1"};Port={Env("CONSEP_PG_PORT")};Username=postgres;Database={Environment.GetEnvironmentVariable("CONSEP_PG_DB") ?? "consep"};Include Error Detail=true";
        using (var c = new NpgsqlConnection(cs + ";Pooling=false"))
        {
            c.Open();
            if (new NpgsqlCommand("select to_regclass('public.standin_proc') is null", c).ExecuteScalar() is true)
            {
                using var tx = c.BeginTransaction();
                foreach (var s in Regex.Split(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "init.sql")), @";\s*\n(?=\S)"))
                    if (s.Trim() != "") new NpgsqlCommand(s, c, tx).ExecuteNonQuery();
                tx.Commit();
            }
        }
        Ds = NpgsqlDataSource.Create(cs);
    }
    public Session(string db) { C = Ds.OpenConnection(); LoginDb = db.ToLowerInvariant(); Use(db); }
    public static string Q(string s) => "\"" + s.ToLowerInvariant().Replace("\"", "\"\"") + "\"";
    void Path_(string db) { Db = db.ToLowerInvariant(); Exec($"set search_path = {Q(Db)}, public, pg_catalog"); }
    public Action<string> Used;   // the client hears of a USE (ENVCHANGE)
    void Use(string db) { try { Exec($"create schema if not exists {Q(db)}"); } catch (PostgresException) { } Path_(db); Used?.Invoke(db); }
    public void Abort() { if (tran > 0) { tran = 0; try { Exec("rollback"); } catch { } } }
    public void Reset() { Abort(); NoCount = false; Exec("discard temp"); if (Db != LoginDb) Path_(LoginDb); }

    NpgsqlCommand Cmd(string sql, IEnumerable<object> ps)
    {
        var c = new NpgsqlCommand(sql, C);
        foreach (var p in ps) c.Parameters.Add(p as NpgsqlParameter ?? new NpgsqlParameter { Value = p ?? DBNull.Value });
        return c;
    }
    public int Exec(string sql, params object[] ps) { using var c = Cmd(sql, ps); return c.ExecuteNonQuery(); }
    object Scalar(string sql, IEnumerable<object> ps) { using var c = Cmd(sql, ps); var v = c.ExecuteScalar(); return v is DBNull ? null : v; }
    public List<string> Cols(string obj)
    {
        using var c = Cmd("select attname from pg_attribute where attrelid = to_regclass($1) and attnum > 0 and not attisdropped and attidentity = '' order by attnum", new[] { obj });
        using var rd = c.ExecuteReader(); var l = new List<string>(); while (rd.Read()) l.Add(rd.GetString(0)); return l;
    }
    /// <summary>
    /// Error numbers follow SQL Server, but apart from 208 and 207 the text is PostgreSQL's own; an
    /// overflow gives 245 here, where SQL Server reports 8115.
    /// </summary>
    public static SqlError Map(Exception e) => e switch
    {
        SqlError s => s,
        PostgresException { SqlState: "42P01" or "42703" } p => new SqlError(Regex.Replace(p.MessageText, "^(relation|column) \"(.*)\" does not exist$", m => $"Invalid {(m.Groups[1].Value == "column" ? "column" : "object")} name '{m.Groups[2].Value}'."), p.SqlState == "42P01" ? 208 : 207),
        PostgresException p => new SqlError(p.MessageText, p.SqlState switch { "23505" => 2627, "23502" => 515, "22P02" => 245, "42P07" => 2714, "42883" => 195, _ => 50000 }),
        FormatException or InvalidCastException or OverflowException => new SqlError("Conversion failed: " + e.Message, 245),
        _ => new SqlError(e.Message)
    };

    public static TSqlScript Parse(string sql)
    {
        var f = new TSql160Parser(true).Parse(new StringReader(sql), out var errs);
        if (errs.Count > 0) throw new SqlError($"Incorrect syntax (line {errs[0].Line}): {errs[0].Message}", 102);
        return (TSqlScript)f;
    }
    public void RunText(string sql, Scope v, ISink k) { foreach (var b in Parse(sql).Batches) try { Run(b.Statements, v ?? new Scope(), k); } catch (Ret) { } }
    void Run(IList<TSqlStatement> l, Scope v, ISink k) { foreach (var s in l) Stmt(s, v, k); }
    public static Var Get(Scope v, string n) => v.TryGetValue(n, out var x) ? x : throw new SqlError($"Must declare the scalar variable \"{n}\".", 137);

    void Stmt(TSqlStatement s, Scope v, ISink k)
    {
        switch (s)
        {
            case DeclareVariableStatement d:
                foreach (var e in d.Declarations) { var t = TypeOf(e.DataType, 1); v[e.VariableName.Value] = new Var { T = t, V = e.Value == null ? null : Conv(Eval(e.Value, v), t) }; }
                break;
            case SetVariableStatement sv: { var x = Get(v, sv.Variable.Name); x.V = Conv(Eval(sv.Expression, v), x.T); break; }
            case PredicateSetStatement ps when ps.Options.HasFlag(SetOptions.NoCount): NoCount = ps.IsOn; break;
            // PRINT sends no message, and these SET options have no effect here.
            case SetOnOffStatement or SetCommandStatement or SetTransactionIsolationLevelStatement or PrintStatement: break;
            case BeginEndBlockStatement b: Run(b.StatementList.Statements, v, k); break;
            case IfStatement i: if (Cond(i.Predicate, v)) Stmt(i.ThenStatement, v, k); else if (i.ElseStatement != null) Stmt(i.ElseStatement, v, k); break;
            case TryCatchStatement tc:
                {
                    // Undoing the whole TRY block at a savepoint differs from SQL Server, where
                    // the statements of the block that succeeded stay in the open transaction.
                    string sp = tran > 0 ? "sp" + ++tmp : null; if (sp != null) Exec("savepoint " + sp);
                    try { Run(tc.TryStatements.Statements, v, k); }
                    catch (Exception e) when (e is not Ret)
                    {
                        Err = Map(e); if (sp != null && tran > 0) Exec("rollback to savepoint " + sp);
                        Run(tc.CatchStatements.Statements, v, k);
                    }
                    break;
                }
            case ThrowStatement th:
                throw th.ErrorNumber == null ? Err ?? new SqlError("THROW without an error") : new SqlError(Str(Eval(th.Message, v)), Convert.ToInt32(Eval(th.ErrorNumber, v)));
            // The RETURN value is dropped, so a caller gets no status code.
            case ReturnStatement: throw new Ret();
            case BeginTransactionStatement: if (tran++ == 0) Exec("begin"); break;
            case CommitTransactionStatement: if (tran > 0 && --tran == 0) Exec("commit"); break;
            case RollbackTransactionStatement: if (tran > 0) { tran = 0; Exec("rollback"); } break;
            // USE creates a missing database instead of failing as SQL Server does, and CREATE
            // DATABASE skips one that already exists.
            case UseStatement u: Use(u.DatabaseName.Value); break;
            case CreateDatabaseStatement cd: Exec($"create schema if not exists {Q(cd.DatabaseName.Value)}"); break;
            case ProcedureStatementBody p:
                {
                    var n = p.ProcedureReference.Name; var src = string.Concat(Enumerable.Range(p.FirstTokenIndex, p.LastTokenIndex - p.FirstTokenIndex + 1).Select(i => p.ScriptTokenStream[i].Text));
                    // Creating a procedure that already exists replaces it, where SQL Server
                    // reports error 2714 unless ALTER is used.
                    Exec("insert into public.standin_proc values ($1, $2, $3) on conflict (sch, name) do update set src = excluded.src", n.DatabaseIdentifier?.Value.ToLowerInvariant() ?? Db, n.BaseIdentifier.Value.ToLowerInvariant(), src);
                    break;
                }
            case ExecuteStatement ex: Exec(ex.ExecuteSpecification, v, k); break;
            case SelectStatement ss when ss.QueryExpression is QuerySpecification q && q.SelectElements.Count > 0 && q.SelectElements[0] is SelectSetVariable:
                {
                    var rw = new Rw(this, v); object[] last = null; RowCount = 0;
                    using (var c = Cmd(rw.Run(ss), rw.P)) using (var rd = c.ExecuteReader())
                        while (rd.Read()) { last = new object[rd.FieldCount]; rd.GetValues(last); RowCount++; }
                    if (last != null)
                        for (int i = 0; i < last.Length; i++) { var x = Get(v, ((SelectSetVariable)q.SelectElements[i]).Variable.Name); x.V = Conv(last[i], x.T); }
                    break;
                }
            default: Pg(s, v, k); break;
        }
    }

    void Pg(TSqlStatement s, Scope v, ISink k)
    {
        var rw = new Rw(this, v);
        try
        {
            using var c = Cmd(rw.Run(s), rw.P); using var rd = c.ExecuteReader();
            if (rd.FieldCount > 0) { var r = Read(rd, s is SelectStatement ss ? Names(ss) : null); RowCount = r.Rows.Count; k.Rows(r); k.Done(RowCount, 0xC1); }
            else { rd.Close(); RowCount = Math.Max(0, rd.RecordsAffected); k.Done(rd.RecordsAffected, s is InsertStatement ? 0xC3 : s is DeleteStatement ? 0xC4 : 0xC5); }
        }
        finally { foreach (var d in rw.Drops) try { Exec("drop table if exists " + d); } catch { } }
    }
    static Result Read(NpgsqlDataReader rd, string[] nm)
    {
        int n = rd.FieldCount; var r = new Result { Names = new string[n], Types = new Type[n] };
        for (int i = 0; i < n; i++) { r.Types[i] = rd.GetFieldType(i); r.Names[i] = nm?.Length == n ? nm[i] : rd.GetName(i) == "?column?" ? "" : rd.GetName(i); }
        while (rd.Read()) { var row = new object[n]; for (int i = 0; i < n; i++) row[i] = rd.IsDBNull(i) ? null : rd.GetValue(i); r.Rows.Add(row); }
        return r;
    }
    // column names as SQL Server gives them: alias or column name in the select list's own case
    static string[] Names(SelectStatement s)
    {
        var q = s.QueryExpression;
        while (q is BinaryQueryExpression || q is QueryParenthesisExpression) q = q is BinaryQueryExpression b ? b.FirstQueryExpression : ((QueryParenthesisExpression)q).QueryExpression;
        if (q is not QuerySpecification qs || qs.SelectElements.Any(e => e is not SelectScalarExpression)) return null;
        return qs.SelectElements.Cast<SelectScalarExpression>().Select(e => e.ColumnName?.Value ?? (e.Expression is ColumnReferenceExpression c && c.MultiPartIdentifier != null ? c.MultiPartIdentifier.Identifiers[^1].Value : "")).ToArray();
    }

    public object Eval(ScalarExpression e, Scope v)
    {
        switch (e)
        {
            case IntegerLiteral i: return long.TryParse(i.Value, out var l) && l is <= int.MaxValue and >= int.MinValue ? (int)l : (object)decimal.Parse(i.Value, IC);
            case StringLiteral s: return s.Value;
            case NullLiteral: return null;
            case VariableReference r: return Get(v, r.Name).V;
        }
        var rw = new Rw(this, v); return Scalar("select " + rw.Run(e), rw.P);
    }
    bool Cond(BooleanExpression b, Scope v) { var rw = new Rw(this, v); return Scalar("select " + rw.Run(b), rw.P) is true; }

    void Exec(ExecuteSpecification es, Scope v, ISink k)
    {
        var pr = (ExecutableProcedureReference)es.ExecutableEntity; var n = pr.ProcedureReference.ProcedureReference.Name;
        var args = pr.Parameters.Select(p => (p.Variable?.Name, Eval(p.ParameterValue, v))).ToList();
        if (n.BaseIdentifier.Value.Equals("sp_executesql", OIC)) ExecSql(Str(args[0].Item2), args.Count > 1 ? Str(args[1].Item2) : null, args.Skip(2).ToList(), k);
        else Call(n, args, k);
    }
    public void CallName(string name, List<(string, object)> args, ISink k) =>
        Call(((ExecutableProcedureReference)((ExecuteStatement)Parse("exec " + name).Batches[0].Statements[0]).ExecuteSpecification.ExecutableEntity).ProcedureReference.ProcedureReference.Name, args, k);
    static object Arg(List<(string n, object v)> args, string name, int i, Func<object> def)
    {
        int j = args.FindIndex(a => name.Equals(a.n, OIC));
        return j >= 0 ? args[j].v : i < args.Count && args[i].n == null ? args[i].v : def();
    }
    public void ExecSql(string sql, string decl, List<(string, object)> args, ISink k)
    {
        var sc = new Scope();
        if (!string.IsNullOrWhiteSpace(decl))
        {
            // OUTPUT markers are removed, so output parameters never pass values back to the
            // caller.
            var d = (DeclareVariableStatement)Parse("declare " + Regex.Replace(decl, @"\s+out(put)?\b", "", RegexOptions.IgnoreCase)).Batches[0].Statements[0];
            int i = 0;
            foreach (var e in d.Declarations) { var t = TypeOf(e.DataType, 1); sc[e.VariableName.Value] = new Var { T = t, V = Conv(Arg(args, e.VariableName.Value, i++,
                () => throw new SqlError($"The parameterized query '({decl})' expects the parameter '{e.VariableName.Value}', which was not supplied.", 8178)), t) }; }
        }
        try { RunText(sql, sc, k); } finally { Drop(sc); }
    }
    void Drop(Scope sc) { foreach (var t in sc.Temps) try { Exec("drop table if exists " + t); } catch { } }
    void Call(SchemaObjectName n, List<(string, object)> args, ISink k)
    {
        string sch = n.DatabaseIdentifier?.Value.ToLowerInvariant() ?? Db;
        var src = Scalar("select src from public.standin_proc where sch = $1 and name = $2", new[] { sch, n.BaseIdentifier.Value.ToLowerInvariant() }) as string
            ?? throw new SqlError($"Could not find stored procedure '{n.BaseIdentifier.Value}'.", 2812);
        var p = (ProcedureStatementBody)Parse(src).Batches[0].Statements[0];
        var sc = new Scope(); int i = 0; string old = Db; bool nc = NoCount;
        // A parameter with no argument and no default gets null, where SQL Server fails with error
        // 201.
        foreach (var d in p.Parameters) { var t = TypeOf(d.DataType, 1); sc[d.VariableName.Value] = new Var { T = t, V = Conv(Arg(args, d.VariableName.Value, i++, () => d.Value == null ? null : Eval(d.Value, sc)), t) }; }
        if (sch != Db) Path_(sch);
        try { Run(p.StatementList.Statements, sc, k); } catch (Ret) { } finally { Drop(sc); NoCount = nc; if (Db != old) Path_(old); }
    }
    // the rows an EXEC or OPENQUERY gives, kept in a temporary table for the statement that reads them
    public Result Capture(Action<ISink> a)
    {
        var c = new Capture(); a(c); if (c.L.Count == 0) throw new SqlError("The query returned no result set.");
        foreach (var r in c.L.Skip(1)) c.L[0].Rows.AddRange(r.Rows); return c.L[0];
    }
    public Result CaptureExec(ExecuteSpecification es, Scope v) => Capture(k => Exec(es, v, k));
    public Result CaptureText(string sql) => Capture(k => RunText(sql, null, k));
    public string Materialize(Result r)
    {
        string t = Q("#sx" + ++tmp);
        Exec($"create temp table {t} (" + string.Join(", ", r.Names.Select((n, i) => Q(n == "" ? "c" + i : n) + " " + PgOf(r.Types[i]))) + ")");
        foreach (var row in r.Rows) Exec($"insert into {t} values (" + string.Join(", ", row.Select((_, i) => "$" + (i + 1))) + ")", row);
        return t;
    }
    static string PgOf(Type t) => t == typeof(int) ? "int" : t == typeof(long) ? "bigint" : t == typeof(short) ? "smallint" : t == typeof(bool) ? "boolean" : t == typeof(decimal) ? "numeric"
        : t == typeof(double) ? "float8" : t == typeof(DateTime) ? "timestamp" : t == typeof(DateOnly) ? "date" : t == typeof(Guid) ? "uuid" : "citext";

    public string Obj(SchemaObjectName n)
    {
        string d = n.DatabaseIdentifier?.Value, s = n.SchemaIdentifier?.Value, b = n.BaseIdentifier.Value;
        // A schema other than dbo is treated as a database name, so a schema and a database of the
        // same name share one PostgreSQL schema.
        if (d == null && s != null && !s.Equals("dbo", OIC)) d = s;
        return (d != null && !b.StartsWith('#') ? Q(d) + "." : "") + Q(b);
    }
    public static T TypeOf(DataTypeReference d, int dl)
    {
        var ps = (d as ParameterizedDataTypeReference)?.Parameters;
        int A(int i, int def) => ps != null && ps.Count > i ? (ps[i] is MaxLiteral ? -1 : int.Parse(ps[i].Value)) : def;
        return d.Name.BaseIdentifier.Value.ToLowerInvariant() switch
        {
            "int" => new('i'), "bigint" => new('l'), "smallint" or "tinyint" => new('h'), "bit" => new('b'),
            "char" or "nchar" => new('c', A(0, dl)), "varchar" or "nvarchar" or "sysname" => new('s', A(0, dl)),
            "datetime" or "datetime2" or "smalldatetime" or "datetimeoffset" => new('d'), "date" => new('t'),
            "decimal" or "numeric" => new('n', -1, A(0, 18), A(1, 0)), "money" => new('n', -1, 19, 4), "smallmoney" => new('n', -1, 10, 4),
            "float" or "real" => new('f'), "uniqueidentifier" => new('u'), _ => new('s')
        };
    }
    public static string Pg(T t) => t.K switch { 'i' => "int", 'l' => "bigint", 'h' => "smallint", 'b' => "boolean", 'd' => "timestamp(3)", 't' => "date", 'n' => $"numeric({t.P},{t.S})", 'f' => "float8", 'u' => "uuid", _ => "citext" };
    public static string Npg(T t) => t.K switch { 'i' => "integer", 'l' => "bigint", 'h' => "smallint", 'b' => "boolean", 'd' => "timestamp without time zone", 't' => "date", 'n' => "numeric", 'f' => "double precision", 'u' => "uuid", _ => "citext" };
    public static object Conv(object v, T t)
    {
        if (v == null || v is DBNull) return null;
        switch (t.K)
        {
            case 'i': case 'l': case 'h':
                // A string such as '1.5' is truncated to 1, while SQL Server refuses it as a
                // failed conversion.
                long l = v switch { string s => (long)decimal.Parse(s.Trim() == "" ? "0" : s.Trim(), IC), bool b => b ? 1 : 0, _ => (long)decimal.Truncate(Convert.ToDecimal(v, IC)) };
                return t.K == 'i' ? checked((int)l) : t.K == 'h' ? checked((short)l) : l;
            // Only '1', 'true' and 'True' give true, and any other string gives false; SQL Server
            // also takes other casings such as 'TRUE' and fails on text it cannot read.
            case 'b': return v switch { string s => s.Trim() is "1" or "true" or "True", bool b => b, _ => Convert.ToDecimal(v, IC) != 0 };
            case 'd': case 't':
                var dt = v switch { string s => DateTime.Parse(s, IC), DateOnly o => o.ToDateTime(default), _ => Convert.ToDateTime(v, IC) };
                return t.K == 't' ? dt.Date : dt;
            case 'n': return Math.Round(v is string s2 ? decimal.Parse(s2, IC) : Convert.ToDecimal(v, IC), t.S);
            case 'f': return Convert.ToDouble(v, IC);
            case 'u': return v is Guid ? v : Guid.Parse(Str(v));
            default:
                var x = Str(v); if (t.Len >= 0 && x.Length > t.Len) x = x[..t.Len];
                return t.K == 'c' && t.Len > 0 ? x.PadRight(t.Len) : x;
        }
    }
    /// <summary>
    /// The day is zero-padded here, while SQL Server's default style pads a one-digit day with a
    /// space.
    /// </summary>
    public static string Str(object v) => v switch { null => null, DateTime d => d.ToString("MMM dd yyyy h:mmtt", IC), bool b => b ? "1" : "0", IFormattable f => f.ToString(null, IC), _ => v.ToString() };
}

// Rewrites one statement or expression to PostgreSQL text, token by token, guided by the ScriptDom tree.
class Rw : TSqlFragmentVisitor
{
    readonly Session S; readonly Scope V; IList<TSqlParserToken> tk; string[] rep, pre, post; bool[] lk, dead;
    public List<NpgsqlParameter> P; Dictionary<string, int> pi; public List<string> Drops;
    public Rw(Session s, Scope v, Rw parent = null) { S = s; V = v; P = parent?.P ?? new(); pi = parent?.pi ?? new(StringComparer.OrdinalIgnoreCase); Drops = parent?.Drops ?? new(); }
    static string Q(string s) => Session.Q(s);
    public string Run(TSqlFragment f)
    {
        tk = f.ScriptTokenStream; int a = f.FirstTokenIndex, b = f.LastTokenIndex, n = tk.Count;
        rep = new string[n]; pre = new string[n]; post = new string[n]; lk = new bool[n]; dead = new bool[n];
        for (int i = a; i <= b; i++)
            if (tk[i].TokenType == TSqlTokenType.UnicodeStringLiteral) rep[i] = tk[i].Text.Substring(1);
            else if (tk[i].TokenType == TSqlTokenType.Collate) Blank(i, Next(i));
        f.Accept(this);
        var sb = new StringBuilder();
        for (int i = a; i <= b; i++)
        {
            var x = pre[i] + (rep[i] ?? tk[i].Text) + post[i];
            if (x != "" && sb.Length > 0 && W(sb[^1]) && W(x[0])) sb.Append(' ');   // 2024AND: two T-SQL tokens, one PostgreSQL error
            sb.Append(x);
        }
        return sb.ToString().TrimEnd().TrimEnd(';');
    }
    static bool W(char c) => char.IsLetterOrDigit(c) || c == '_';
    bool Ws(int i) => tk[i].TokenType is TSqlTokenType.WhiteSpace or TSqlTokenType.SingleLineComment or TSqlTokenType.MultilineComment;
    int Next(int i) { do i++; while (i < tk.Count - 1 && Ws(i)); return i; }
    int Prev(int i) { do i--; while (i > 0 && Ws(i)); return i; }
    void Set(int i, string s) { if (!lk[i]) { rep[i] = s; lk[i] = true; } }
    void Blank(int a, int b) { for (int i = a; i <= b; i++) { Set(i, ""); dead[i] = true; } }
    void Span(TSqlFragment f, string s) { Set(f.FirstTokenIndex, s); Blank(f.FirstTokenIndex + 1, f.LastTokenIndex); dead[f.FirstTokenIndex] = true; }
    void Pre(int i, string s) { if (!dead[i]) pre[i] += s; }
    void Post(int i, string s) { if (!dead[i]) post[i] = s + post[i]; }
    string Param(string key, string type, object v)
    {
        if (!pi.TryGetValue(key, out var k)) { P.Add(new NpgsqlParameter { DataTypeName = type, Value = v ?? DBNull.Value }); pi[key] = k = P.Count; }
        return "$" + k;
    }

    public override void Visit(Identifier n) => Set(n.FirstTokenIndex, Q(n.Value));
    public override void Visit(SchemaObjectName n) => Span(n, S.Obj(n));
    public override void Visit(ColumnReferenceExpression c)
    {
        var ids = c.MultiPartIdentifier?.Identifiers;
        if (ids?.Count > 2) Blank(c.FirstTokenIndex, ids[^2].FirstTokenIndex - 1);
    }
    public override void Visit(VariableReference r) { var x = Session.Get(V, r.Name); Span(r, Param(r.Name, Session.Npg(x.T), x.V)); }
    public override void Visit(GlobalVariableExpression g)
    {
        var n = g.Name.ToLowerInvariant();
        // Every other @@ variable, such as @@TRANCOUNT or @@ERROR, reads as null instead of its
        // SQL Server value.
        Span(g, n == "@@rowcount" ? Param(n, "integer", (int)S.RowCount) : "null");
    }
    public override void Visit(FunctionCall f)
    {
        string n = f.FunctionName.Value.ToLowerInvariant();
        switch (n)
        {
            case "isnull": n = "coalesce"; break;
            case "count": Pre(f.FirstTokenIndex, "("); Post(f.LastTokenIndex, ")::int"); break;
            case "dateadd" when f.Parameters[0] is ColumnReferenceExpression or IdentifierLiteral:
                var c = f.Parameters[0]; var u = tk[c.FirstTokenIndex].Text.ToLowerInvariant();
                Span(c, "'" + (u switch { "dd" or "d" => "day", "mm" or "m" => "month", "yy" or "yyyy" => "year", "hh" => "hour", "mi" or "n" => "minute", "ss" or "s" => "second", _ => u }) + "'");
                break;
        }
        Set(f.FunctionName.FirstTokenIndex, n);
    }
    public override void Visit(ConvertCall c) => Conv(c, c.DataType, c.Parameter, c.Style);
    public override void Visit(CastCall c) => Conv(c, c.DataType, c.Parameter, null);
    void Conv(TSqlFragment w, DataTypeReference d, ScalarExpression p, ScalarExpression st)
    {
        var t = Session.TypeOf(d, 30); string a, z;
        if (t.K is 's' or 'c') { a = (t.Len < 0 ? "" : t.K == 'c' ? "rpad" : "left") + "(tconv(("; z = "), " + ((st as Literal)?.Value ?? "0") + ")" + (t.Len < 0 ? ")" : ", " + t.Len + ")"); }
        else { a = "cast(("; z = ") as " + Session.Pg(t) + ")"; }
        Blank(w.FirstTokenIndex, p.FirstTokenIndex - 1); Blank(p.LastTokenIndex + 1, w.LastTokenIndex);
        Pre(p.FirstTokenIndex, a); Post(p.LastTokenIndex, z);
    }
    public override void Visit(DataTypeReference d) => Span(d, Session.Pg(Session.TypeOf(d, 1)));
    public override void Visit(QuerySpecification q)
    {
        var t = q.TopRowFilter; if (t == null) return;
        var e = new Rw(S, V, this).Run(t.Expression);
        // TOP becomes a plain LIMIT, so PERCENT and WITH TIES are not applied.
        Blank(t.FirstTokenIndex, t.LastTokenIndex); Pre(q.FirstTokenIndex, "("); Post(q.LastTokenIndex, " limit " + e + ")");
    }
    public override void Visit(SelectScalarExpression s)
    {
        var c = s.ColumnName; if (c == null) return;
        if (c.FirstTokenIndex < s.Expression.FirstTokenIndex) { Blank(c.FirstTokenIndex, s.Expression.FirstTokenIndex - 1); Post(s.Expression.LastTokenIndex, " as " + Q(c.Value)); }
        else if (c.ValueExpression != null) Set(c.FirstTokenIndex, Q(c.Value));
    }
    public override void Visit(SelectSetVariable s) => Blank(s.FirstTokenIndex, s.Expression.FirstTokenIndex - 1);
    public override void Visit(SelectStatement s)
    {
        if (s.Into == null) return;
        var b = s.Into.BaseIdentifier.Value; bool tmp = b.StartsWith('#');
        Blank(Prev(s.Into.FirstTokenIndex), s.Into.LastTokenIndex);
        Pre(s.FirstTokenIndex, "create " + (tmp ? "temp " : "") + "table " + S.Obj(s.Into) + " as ");
        if (tmp && !b.StartsWith("##")) V.Temps.Add(Q(b));
    }
    public override void Visit(CreateTableStatement c)
    {
        var b = c.SchemaObjectName.BaseIdentifier.Value;
        if (b.StartsWith('#')) { Set(Next(c.FirstTokenIndex), "temp table"); if (!b.StartsWith("##")) V.Temps.Add(Q(b)); }
        for (int i = c.FirstTokenIndex; i <= c.LastTokenIndex; i++)
            if (tk[i].Text.ToUpperInvariant() is "CLUSTERED" or "NONCLUSTERED" or "ASC" or "DESC") Blank(i, i);
        if (c.OnFileGroupOrPartitionScheme != null) Blank(Prev(c.OnFileGroupOrPartitionScheme.FirstTokenIndex), c.OnFileGroupOrPartitionScheme.LastTokenIndex);
        if (c.TextImageOn != null) Blank(Prev(c.TextImageOn.FirstTokenIndex), c.TextImageOn.LastTokenIndex);
    }
    /// <summary>
    /// The seed and increment are dropped, and explicit values are accepted, where SQL Server needs
    /// IDENTITY_INSERT for them.
    /// </summary>
    public override void Visit(ColumnDefinition c) { if (c.IdentityOptions != null) Span(c.IdentityOptions, "generated by default as identity"); }
    public override void Visit(NamedTableReference t)
    {
        if (t.TableHints.Count == 0) return;
        int a = t.TableHints[0].FirstTokenIndex, b = t.TableHints[^1].LastTokenIndex, p = Prev(a), n = Next(b);
        if (tk[p].TokenType == TSqlTokenType.LeftParenthesis) { a = p; p = Prev(p); if (tk[p].TokenType == TSqlTokenType.With) a = p; }
        if (tk[n].TokenType == TSqlTokenType.RightParenthesis) b = n;
        // Table hints such as NOLOCK are removed and have no effect.
        Blank(a, b);
    }
    public override void Visit(UpdateSpecification u)
    {
        if (u.FromClause == null || u.Target is not NamedTableReference tg) return;
        var refs = u.FromClause.TableReferences; var tn = tg.SchemaObject.BaseIdentifier.Value;
        string Nm(TableReference r, bool alias) => r is NamedTableReference nt ? (alias ? nt.Alias?.Value : null) ?? nt.SchemaObject.BaseIdentifier.Value : null;
        int k = refs.ToList().FindIndex(r => tn.Equals(Nm(r, true), StringComparison.OrdinalIgnoreCase));
        if (k < 0) k = refs.ToList().FindIndex(r => tn.Equals(Nm(r, false), StringComparison.OrdinalIgnoreCase));
        if (k < 0) return;
        var m = (NamedTableReference)refs[k];
        Span(tg, S.Obj(m.SchemaObject) + " as " + Q(Nm(m, true)));
        if (refs.Count == 1) Blank(u.FromClause.FirstTokenIndex, u.FromClause.LastTokenIndex);
        else if (k == 0) Blank(m.FirstTokenIndex, refs[1].FirstTokenIndex - 1);
        else Blank(refs[k - 1].LastTokenIndex + 1, m.LastTokenIndex);
    }
    public override void Visit(AssignmentSetClause a)
    {
        var ids = a.Column?.MultiPartIdentifier?.Identifiers;
        if (ids?.Count > 1) Blank(a.Column.FirstTokenIndex, ids[^1].FirstTokenIndex - 1);
    }
    public override void Visit(MergeStatement m)
    {
        int i = m.FirstTokenIndex;
        if (tk[Next(i)].TokenType != TSqlTokenType.Into) Post(i, " into");
        for (; i < m.LastTokenIndex; i++)
            if (tk[i].TokenType == TSqlTokenType.By && tk[Next(i)].Text.Equals("target", StringComparison.OrdinalIgnoreCase)) Blank(i, Next(i));
    }
    public override void Visit(InsertSpecification s)
    {
        if (s.InsertSource is ExecuteInsertSource e) { var t = S.Materialize(S.CaptureExec(e.Execute, V)); Drops.Add(t); Span(e, "select * from " + t); }
        if (s.Columns.Count == 0 && s.Target is NamedTableReference nt)
        {
            var cols = S.Cols(S.Obj(nt.SchemaObject));
            if (cols.Count > 0) Post(nt.LastTokenIndex, " (" + string.Join(", ", cols.Select(Q)) + ")");
        }
    }
    public override void Visit(OpenQueryTableReference o)
    {
        var t = S.Materialize(S.CaptureText(o.Query.Value)); Drops.Add(t);
        Span(o, t + (o.Alias != null ? " as " + Q(o.Alias.Value) : ""));
    }
}
