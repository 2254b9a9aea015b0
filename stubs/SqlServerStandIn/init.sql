-- Stand-in for Microsoft SQL Server: what T-SQL has and PostgreSQL spells otherwise, made once in a new database.
create extension if not exists citext;
create table public.standin_proc(sch text, name text, src text, primary key (sch, name));
update pg_cast set castcontext = 'a' where castsource = 'int4'::regtype and casttarget = 'bool'::regtype;
create function public.getdate() returns timestamp language sql volatile as $$select date_trunc('milliseconds', clock_timestamp()::timestamp)$$;
create function public.year(timestamp) returns int language sql immutable as $$select extract(year from $1)::int$$;
create function public.month(timestamp) returns int language sql immutable as $$select extract(month from $1)::int$$;
create function public.len(text) returns int language sql immutable as $$select length(rtrim($1))$$;
create function public.datefromparts(int, int, int) returns date language sql immutable as $$select make_date($1, $2, $3)$$;
create function public.dateadd(text, int, timestamp) returns timestamp language sql immutable as $$select $3 + ($2 || ' ' || $1)::interval$$;
-- CONVERT(varchar, x, style): dates by style, bit as 1/0, the rest as PostgreSQL prints them
create function public.tconv(timestamp, int) returns text language sql immutable as $$select to_char($1, case
  when $2 in (20, 120) then 'YYYY-MM-DD HH24:MI:SS' else 'Mon DD YYYY FMHH12:MIAM' end)$$;
create function public.tconv(date, int) returns text language sql immutable as $$select case when $2 in (0, 100) then to_char($1, 'Mon DD YYYY')
  when $2 in (20, 120) then to_char($1, 'YYYY-MM-DD') else public.tconv($1::timestamp, $2) end$$;
create function public.tconv(boolean, int) returns text language sql immutable as $$select case when $1 then '1' else '0' end$$;
create function public.tconv(text, int) returns text language sql immutable as $$select $1$$;
create function public.tconv(anyelement, int) returns text language sql immutable as $$select $1::text$$;
-- text taken as a number where SQL Server converts it to the other side's numeric type ('' is 0)
create function public.t2n(text) returns numeric language sql immutable as $$select case when btrim($1) = '' then 0 else btrim($1)::numeric end$$;
create function public.t_add(text, text) returns citext language sql immutable as $$select ($1 || $2)::citext$$;
create function public.ti_add(text, int) returns int language sql immutable as $$select public.t2n($1)::int + $2$$;
create function public.it_add(int, text) returns int language sql immutable as $$select $1 + public.t2n($2)::int$$;
create operator public.+ (leftarg = text, rightarg = text, function = public.t_add);
create operator public.+ (leftarg = text, rightarg = int, function = public.ti_add);
create operator public.+ (leftarg = int, rightarg = text, function = public.it_add);
do $$ declare o text; i int := 0; begin
  foreach o in array array['=', '<>', '<', '>', '<=', '>='] loop
    i := i + 1;
    execute format('create function public.cmp_ti%s(text, int) returns bool language sql immutable as ''select public.t2n($1) %s $2''', i, o);
    execute format('create function public.cmp_it%s(int, text) returns bool language sql immutable as ''select $1 %s public.t2n($2)''', i, o);
    execute format('create operator public.%s (leftarg = text, rightarg = int, function = public.cmp_ti%s)', o, i);
    execute format('create operator public.%s (leftarg = int, rightarg = text, function = public.cmp_it%s)', o, i);
    if i < 3 then
      execute format('create function public.cmp_bi%s(bool, int) returns bool language sql immutable as ''select $1 %s ($2 <> 0)''', i, o);
      execute format('create operator public.%s (leftarg = bool, rightarg = int, function = public.cmp_bi%s)', o, i);
    end if;
  end loop; end $$;
-- SUM of int is int in SQL Server (search_path puts public before pg_catalog)
create aggregate public.sum(int) (sfunc = int4pl, stype = int);
-- text goes into columns of other types the way SQL Server converts it implicitly
do $$ declare s text; d text; begin
  foreach s in array array['text', 'citext'] loop foreach d in array array['date', 'timestamp', 'int4', 'int8', 'int2', 'numeric', 'bool', 'float8'] loop
    begin execute format('create cast (%s as %s) with inout as assignment', s, d); exception when duplicate_object then null; end;
  end loop; end loop; end $$;
