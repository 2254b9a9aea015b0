/*
 * Builds SQL Server batches for a monthly report of product movements, runs them and carries their
 * rows in plain property classes. conexionBDD keeps one connection string and opens a new
 * connection for each call, so no connection state is shared between calls. ConsultasSQL only
 * returns text with year, month and other values spliced into it, and several batches delete and
 * rebuild a month's rows before selecting, so running them changes tables. The detail report is
 * built from GEN_RPT_MovimientosFull, so the movements load for a month has to run before
 * CrearReporteDetalleSQL for that month. ObtenerConexion looks up a named connection string in the
 * application configuration.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Security.Cryptography;
using System.Configuration;
using System.Globalization;

// 📌 Data Transfer Objects (DTOs)
namespace conexion.Entidades
{
    /// <summary>
    /// Property names match the GEN_RPT_ReporteCabecera columns returned by ReporteCabeceraSQL and
    /// GenerarArchivoArcsaSQL, although those queries return both date columns as text.
    /// </summary>
    public class ArchivoArcsaModell
    {
        public int cab_nro_empresa { get; set; }
        public int cab_codigo_articulo_consep { get; set; }
        public string cab_descripcion { get; set; }
        public int cab_anio { get; set; }
        public int cab_mes { get; set; }
        public int cab_saldo_inicial { get; set; }
        public int cab_saldo_final { get; set; }
        public int cab_diferencia_si_sf { get; set; }
        public int cab_movimientos_mes { get; set; }
        public int cab_diferencia { get; set; }
        public string cab_usuario_carga { get; set; }
        public string cab_usuario_actualiza { get; set; }
        public DateTime cab_fecha_carga { get; set; }
        public DateTime cab_fecha_actualiza { get; set; }
        public string cab_estado { get; set; }
    }

    /// <summary>
    /// Holds one output line, matching the single codigo column returned by CabMetTxtSQL and
    /// DetMetTxtSQL.
    /// </summary>
    public class MetTxtModel
    {
        public string codigo { get; set; }
    }

    /// <summary>
    /// Property names match CONSEP_PAR_ParametrosEmpresa columns; the queries here read only the
    /// CONSEP codes, business name and licence from that table.
    /// </summary>
    public class ParametrosEmpresaModel
    {
        public string emp_ruc { get; set; }
        public string emp_razon_social { get; set; }
        public string emp_licencia_consep { get; set; }
        public string emp_codigo_empresa_consep { get; set; }
        public string emp_codigo_sin_movimiento { get; set; }
        public string emp_usuario_actualiza { get; set; }
        public string emp_fecha_creacion { get; set; }
        public string emp_fecha_actualizacion { get; set; }
    }

    /// <summary>
    /// Matches the origen, cuantos, cantidad and cantidad_total columns of the two summary rows
    /// returned by MovimientosMesAnteriorSQL.
    /// </summary>
    public class MovimientosMesAnteriorModell
    {
        public string origen { get; set; }
        public int cuantos { get; set; }
        public int cantidad { get; set; }
        public int cantidad_total { get; set; }
    }
}

namespace conexion
{
    // 📌 Clase de conexión a la base de datos
    public class conexionBDD
    {
        /// <summary>
        /// Set once by the constructor and read by every later call, each of which opens its own
        /// connection with it.
        /// </summary>
        private string connectionString;

        /// <summary>
        /// The four values go into the string exactly as given, so only these keys are set and
        /// everything else, such as pooling, keeps the SqlClient defaults.
        /// </summary>
        public conexionBDD(string server, string database, string user, string password)
        {
            connectionString = $"Server={server};Database={database};User Id={user};Password={password};";
        }

        /// <summary>
        /// Opens a connection and disposes it straight away, only to report the outcome on the
        /// console; it neither returns nor rethrows, so a caller cannot tell success from failure.
        /// </summary>
        public void Connect()
        {
            using (SqlConnection conexion = new SqlConnection(connectionString))
            {
                try
                {
                    conexion.Open();
                    Console.WriteLine("Conexión exitosa a la base de datos.");
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error al conectar a la base de datos: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs any batch text and returns the rows of its first result set; with a multi-statement
        /// batch the earlier deletes and inserts take effect before those rows come back.
        /// </summary>
        public DataTable consultar(string consulta)
        {
            DataTable dataTable = new DataTable();
            using (SqlConnection conexion = new SqlConnection(connectionString))
            {
                using (SqlCommand command = new SqlCommand(consulta, conexion))
                {
                    try
                    {
                        // Open sits inside the try, so a server that cannot be reached ends in the
                        // catch and a null result, not in an exception.
                        conexion.Open();
                        using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                        {
                            adapter.Fill(dataTable);
                        }
                        // When the batch produces no result set the table comes back empty rather
                        // than null.
                        return dataTable;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error al ejecutar la consulta: " + ex.Message);
                    }
                }
            }
            // Reached only after the catch, so null means opening or filling threw; callers have
            // to check for null before reading rows.
            return null;
        }
    }

    // 📌 Clase con consultas SQL
    public static class ConsultasSQL
    {
        /// <summary>
        /// Parses and reprints the value as an invariant integer, so " 07" becomes "7"; text that
        /// is not a number throws FormatException, values beyond int range throw OverflowException
        /// and null throws ArgumentNullException, all before any SQL is built.
        /// </summary>
        private static string Numero(string valor)
        {
            return int.Parse(valor, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Turns null into an empty string, doubles every single quote and wraps the result as a
        /// Unicode literal, so a'b becomes N'a''b'.
        /// </summary>
        private static string Texto(string valor)
        {
            return "N'" + (valor ?? string.Empty).Replace("'", "''") + "'";
        }
        /// <summary>
        /// Returns up to five periods with state 'A', newest per_codigo first; char(2) pads a
        /// one-digit month with a trailing space, while month 11 gives '11-' followed by the
        /// four-digit year.
        /// </summary>
        public static string PeriodoActivoSQL()
        {
            return "select top 5 convert(char(2),per_mes,120)+'-'+convert(char(4),per_anio,120) as periodo, per_mes_nombre+' - '+convert(char(4),per_anio,120) as nombre_periodo from dbo.CONSEP_Periodo where per_estado = 'A' order by per_codigo desc;";
        }
        /// <summary>
        /// Numbers every period by per_codigo and turns state 'C' into Cerrado, 'A' into Abierto
        /// and any other value into Desconocido; style 20 prints dates as yyyy-mm-dd hh:mi:ss.
        /// </summary>
        public static string PeriodosSQL()
        {
            return @"SELECT 
                ROW_NUMBER() OVER (ORDER BY per_codigo) AS nro,
                per_codigo, 
                per_mes,
                per_anio,
                per_mes_nombre,
                per_descripcion,
                CASE 
                    WHEN per_estado = 'C' THEN 'Cerrado'
                    WHEN per_estado = 'A' THEN 'Abierto'
                    ELSE 'Desconocido' 
                END AS estado_modificado,
                per_usuario_creacion,
                per_usuario_cierre,
                CONVERT(varchar(19), per_fecha_creacion, 20) AS per_fecha_creacion,
                CONVERT(varchar(19), per_fecha_cierre, 20) AS per_fecha_cierre 
            FROM 
                CONSEP_Periodo;";
        }
        /// <summary>
        /// Same periodo and nombre_periodo format as PeriodoActivoSQL, but for up to thirteen
        /// periods with state 'C'.
        /// </summary>
        public static string PeriodosCerradosAnioSQL()
        {
            return "select top 13 convert(char(2),per_mes,120)+'-'+convert(char(4),per_anio,120) as periodo, per_mes_nombre+' - '+convert(char(4),per_anio,120) as nombre_periodo from dbo.CONSEP_Periodo where per_estado = 'C' order by per_codigo desc;";
        }
        /// <summary>
        /// Reads one month of stored movements without changing them; repetido counts rows of that
        /// month with the same product, the same calendar day (the first ten characters of style
        /// 120) and the same invoice series, so a row that is unique gets 1 and each duplicate gets
        /// 2 or more.
        /// </summary>
        public static string VerMovimientosSQL(int anio, int mes)
        {
            return @"
               SELECT mov_codigo, oficina, codigo_consep,tipo_mov,descripcion,naturaleza,codigo_producto,convert(varchar(19),fecha_mov,120) as fecha_mov, egreso as cantidad,Cantidad_Total,descripcion_a,idbodega,Serie_Factura,nombre_razon,
               (select count(*) from GEN_RPT_MovimientosFull where year(fecha_mov)="+ anio + " and month(fecha_mov)="+mes + " and codigo_producto=f.codigo_producto and convert(varchar(10),fecha_mov,120)=convert(varchar(10),f.fecha_mov,120)\r\n               and Serie_Factura = f.Serie_Factura)as repetido,anio="+anio + ",mes="+mes + @"
               from dbo.GEN_RPT_MovimientosFull f where year(fecha_mov)="+anio + " and month(fecha_mov)="+mes + ";\r\n                 ";
        }
        /// <summary>
        /// Deletes the month from GEN_RPT_MovimientosFull before inserting the remote procedure's
        /// rows for it, so running it twice replaces the month instead of adding its rows a second
        /// time; it then returns up to top rows in the same shape as VerMovimientosSQL.
        /// </summary>
        public static string SelectCargarMovimientosSQL(int anio,int mes,int top)
        {
            return "\r\n            DELETE FROM dbo.GEN_RPT_MovimientosFull \r\n                WHERE YEAR(fecha_mov) ="+anio+"AND MONTH(fecha_mov) = "+mes+";\r\n            INSERT INTO GEN_RPT_MovimientosFull \r\n               EXEC EASY.EasyGestionEmpresarial.dbo.PA_CONSEP_MovimientosPsicotropicos "+anio+", "+mes+";\r\n\r\n            SELECT TOP "+top+ @"
                mov_codigo, 
                oficina, 
                codigo_consep, 
                tipo_mov, 
                descripcion, 
                naturaleza, 
                codigo_producto, 
                CONVERT(varchar(19), fecha_mov, 120) AS fecha_mov, 
                egreso AS cantidad, 
                Cantidad_Total, 
                descripcion_a, 
                idbodega, 
                Serie_Factura, 
                nombre_razon,
                (SELECT COUNT(*) 
                FROM GEN_RPT_MovimientosFull 
                WHERE YEAR(fecha_mov) = " + anio + @"
                AND MONTH(fecha_mov) = " + mes + @" 
                AND codigo_producto = f.codigo_producto 
                AND CONVERT(varchar(10), fecha_mov, 120) = CONVERT(varchar(10), f.fecha_mov, 120) 
                AND Serie_Factura = f.Serie_Factura) AS repetido ,anio=" + anio + ",mes=" + mes + @"
                FROM dbo.GEN_RPT_MovimientosFull f 
                WHERE YEAR(fecha_mov) ="+anio+" \r\n                AND MONTH(fecha_mov) = "+mes+";\r\n                ";
        }
        /// <summary>
        /// Only the date part of fecha is used, so the time becomes midnight; the lookup assigns
        /// mov_codigo and Serie_Factura from one matching row of that year, and if none matches
        /// both stay NULL, the equality tests match nothing and no row changes; an error inside the
        /// update rolls back and THROW passes it on, which consultar turns into null.
        /// </summary>
        public static string UpDateFechaMovSQL(DateTime fecha, int anio, int MovCodigo)
        {
            return "\r\n                DECLARE @startDate DATE = DATEFROMPARTS("+fecha.Year+","+fecha.Month+","+fecha.Day+");\r\n                DECLARE @nueva_fecha DATETIME=@startDate; \r\n                DECLARE @anio INT ="+anio+";\r\n                DECLARE @mov_codigo INT="+MovCodigo+ @";

	                --VARIABLES PARA ACTUALIZAR
	                DECLARE @SerieFactura VARCHAR(25);
	                DECLARE @MovCodigo VARCHAR(20);

	                SELECT TOP 20
		                @MovCodigo=mov_codigo, 
		                @SerieFactura=Serie_Factura
	                FROM dbo.GEN_RPT_MovimientosFull f 
	                WHERE YEAR(fecha_mov) =@anio
	                And mov_codigo= @mov_codigo
	                --SELECT @MovCodigo AS MovCodigo, @SerieFactura AS SerieFactura;
	                BEGIN TRANSACTION;
	                BEGIN TRY
		                UPDATE dbo.GEN_RPT_MovimientosFull
		                SET fecha_mov = @nueva_fecha 
		                WHERE Serie_Factura = @SerieFactura
		                And mov_codigo=@MovCodigo;
		                COMMIT TRANSACTION;
	                END TRY
	                BEGIN CATCH
		                ROLLBACK TRANSACTION;
		                THROW;
	                END CATCH;";
        }
        /// <summary>
        /// Rebuilds GEN_RPT_ReporteDetalle for one month: it deletes those rows, copies movements
        /// whose codigo_consep is active in GEN_RPT_CatalogoProductos, maps tipo_mov to mov_consep
        /// through GEN_RPT_Movimiento, strips punctuation and accented letters from names, marks a
        /// licence of '0', blank or NULL as 'X', then fills those licences from
        /// arc_autorizacion_psico in the remote article table.
        /// </summary>
        public static string CrearReporteDetalleSQL(string anio,string mes)
        {
            // Both values go through Numero first, so a non-numeric year or month throws here and
            // no batch is produced.
            anio = Numero(anio);
            mes = Numero(mes);
            // The closing select matches VerReporteDetalleSQL; for a licence of 30 characters the
            // column takes substring(s, 8, 30), the last 23 characters, which is also what
            // right(s, 23) gives in codigo; a series of 25 characters becomes substring(s, 6, 25),
            // its last 20.
            return @"DECLARE @anio varchar(4)="+anio+@";
            DECLARE @mes varchar(2)="+mes+@";
            DECLARE @codigo varchar(20),
                    @razon_social VARCHAR(255),
                    @licencia VARCHAR(100),
                    @codigo_sin_movimiento INT;

            SELECT @codigo = emp_codigo_empresa_consep,
                    @razon_social = emp_razon_social,
                    @licencia = emp_licencia_consep,
                    @codigo_sin_movimiento = emp_codigo_sin_movimiento
            FROM CONSEP_PAR_ParametrosEmpresa;

            delete from GEN_RPT_ReporteDetalle where rep_anio=@anio and rep_mes=@mes;

            insert into GEN_RPT_ReporteDetalle 
            select [codigo_consep],[oficina],[tipo_mov],
            [descripcion],[naturaleza],[codigo_producto],
            [fecha_mov],[egreso],[cantidad_total],
            [descripcion_a],[idbodega],[serie_factura],
            [numero_idcliente],[id_bodega],[nombre_razon],
            [licencia_consep],[estado],[mov_razon_social],
            [mov_licencia],[mov_consep],year(fecha_mov)as anio,month(fecha_mov) as mes from GEN_RPT_MovimientosFull where year(fecha_mov)=@anio and month(fecha_mov)=@mes AND CODIGO_CONSEP IN (select distinct codigo_consep from [dbo].[GEN_RPT_CatalogoProductos] WHERE cat_estado=1)

            update GEN_RPT_ReporteDetalle  set rep_tipo_mov_actualizado = mov_consep 
            from GEN_RPT_Movimiento m, GEN_RPT_ReporteDetalle r 
            where r.rep_tipo_mov=m.mov_codigo and r.rep_anio=@anio and r.rep_mes=@mes;

            update dbo.GEN_RPT_ReporteDetalle set rep_nombre_razon = replace(rep_nombre_razon,'.','') where rep_nombre_razon like '%.%' and rep_anio=@anio and rep_mes=@mes
            update GEN_RPT_ReporteDetalle set rep_nombre_razon = replace(rep_nombre_razon,'ñ','n') where rep_nombre_razon like '%ñ%' and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_nombre_razon = replace(rep_nombre_razon,'á','a') where rep_nombre_razon like '%á%' and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_nombre_razon = replace(rep_nombre_razon,'é','e') where rep_nombre_razon like '%é%' and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_nombre_razon = replace(rep_nombre_razon,'í','i') where rep_nombre_razon like '%í%' and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_nombre_razon = replace(rep_nombre_razon,'ó','o') where rep_nombre_razon like '%ó%' and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_nombre_razon = replace(rep_nombre_razon,'ú','u') where rep_nombre_razon like '%ú%' and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_nombre_razon = replace(rep_nombre_razon,'?','n') where rep_nombre_razon like '%?%' and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_nombre_razon = replace(rep_nombre_razon,'  ',' ') where rep_nombre_razon like '%  %' and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_nombre_razon = replace(rep_nombre_razon,':','') where rep_nombre_razon like '%:%' and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_nombre_razon = replace(rep_nombre_razon,',','') where rep_nombre_razon like '%,%' and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_nombre_razon = replace(rep_nombre_razon,';','') where rep_nombre_razon like '%;%' and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_nombre_razon = replace(rep_nombre_razon,'/','') where rep_nombre_razon like '%/%' and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_licencia_consep='X' where rtrim(rep_licencia_consep)='0' and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_licencia_consep='X' where rtrim(rep_licencia_consep)= '' and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_licencia_consep='X' where rep_licencia_consep is null and rep_anio=@anio and rep_mes=@mes
            update dbo.GEN_RPT_ReporteDetalle set rep_nombre_razon = replace(rep_nombre_razon,'''','') where rep_nombre_razon like '%''%' and rep_anio=@anio and rep_mes=@mes

            declare @cod_prod INT;
            declare @licencia2 varchar(150);

            select  @cod_prod= arc_codigo , 
            @licencia2=arc_autorizacion_psico
            from Easy.easygestionempresarial.[dbo].[SI_Articulo_Complemento] 
            where arc_codigo  collate Modern_Spanish_CI_AS in(select rep_codigo_producto from GEN_RPT_ReporteDetalle where rep_anio=@anio and rep_mes=@mes and rep_licencia_consep='x');

            update GEN_RPT_ReporteDetalle set rep_licencia_consep = a.arc_autorizacion_psico 
            from Easy.easygestionempresarial.[dbo].[SI_Articulo_Complemento] a, GEN_RPT_ReporteDetalle r
            where r.rep_anio=@anio and r.rep_mes=@mes and r.rep_codigo_producto=a.arc_codigo collate Modern_Spanish_CI_AS and r.rep_licencia_consep = 'x';
                select top 3000 rep_codigo,@codigo as rep_codigo_empresa, rep_codigo_consep, "+anio+" as rep_anio,"+mes+@" as rep_mes,row_number() over(PARTITION BY rep_codigo_consep order by rep_codigo_consep)
                    as rep_secuencial, rep_tipo_mov_actualizado as rep_tipo_mov, case when len(rep_serie_factura) > 20 then substring(rep_serie_factura, len(rep_serie_factura)-19,len(rep_serie_factura)) else rep_serie_factura end as rep_serie_factura,
                    case when len(rep_licencia_consep) > 20 then convert(varchar(50),substring(rep_licencia_consep, len(rep_licencia_consep)-22,len(rep_licencia_consep)))else convert(varchar(50), rep_licencia_consep) end as rep_licencia_consep,
                    case when rep_naturaleza = 'I' then rep_cantidad else 0 end as rep_ingreso, case when rep_naturaleza = 'E' then rep_cantidad else 0 end as rep_egreso,convert(varchar(100),substring(rep_nombre_razon, 1,45)) as rep_nombre_razon,
                    @codigo+'|'+convert(varchar(10),rep_codigo_consep,120)+'|'+rep_anio+'|'+rep_mes+'|'+convert(varchar(5),row_number() over(PARTITION BY rep_codigo_consep order by rep_codigo_consep),120)+'|'+
                    convert(varchar(5),rep_tipo_mov_actualizado,120)+'|'+right(rep_serie_factura,20)+'|'+right(rep_licencia_consep,23)+'|'+convert(varchar(10),case when rep_naturaleza = 'I' then rep_cantidad else 0 end,120)+'|'+convert(varchar(10),case when rep_naturaleza = 'E' then rep_cantidad else 0 end,120)+'|'+
                    convert(varchar(100),substring(rep_nombre_razon, 1,45)) as codigo from GEN_RPT_ReporteDetalle where rep_anio= "+anio+" and rep_mes="+mes+ @" order by rep_codigo_consep;
            ";
        }
        /// <summary>
        /// Reads the already built month without rebuilding it; rep_secuencial restarts at 1 for
        /// each rep_codigo_consep, and naturaleza 'I' fills ingreso while 'E' fills egreso, so an
        /// 'E' row with cantidad 5 shows ingreso 0, egreso 5 and ends codigo with |0|5| and the
        /// name cut to 45 characters.
        /// </summary>
        public static string VerReporteDetalleSQL(string anio, string mes)
        {
            // Numero normalises both values, so a month given as "03" reaches the SQL as 3.
            anio = Numero(anio);
            mes = Numero(mes);
            // If CONSEP_PAR_ParametrosEmpresa is empty, @codigo stays NULL and, with SQL Server's
            // default null concatenation, every codigo comes back NULL; at most 3000 rows are
            // returned.
            return "DECLARE @anio varchar(4)="+anio+@";
            DECLARE @mes varchar(2)="+mes+ @";

            DECLARE @codigo varchar(20),
                    @razon_social VARCHAR(255),
                    @licencia VARCHAR(100),
                    @codigo_sin_movimiento INT;
            SELECT @codigo = emp_codigo_empresa_consep,
                   @razon_social = emp_razon_social,
                   @licencia = emp_licencia_consep,
                   @codigo_sin_movimiento = emp_codigo_sin_movimiento
            FROM CONSEP_PAR_ParametrosEmpresa;

            select top 3000 rep_codigo,@codigo as rep_codigo_empresa, rep_codigo_consep, "+anio+" as rep_anio,"+mes+@" as rep_mes,row_number() over(PARTITION BY rep_codigo_consep order by rep_codigo_consep)
                as rep_secuencial, rep_tipo_mov_actualizado as rep_tipo_mov, case when len(rep_serie_factura) > 20 then substring(rep_serie_factura, len(rep_serie_factura)-19,len(rep_serie_factura)) else rep_serie_factura end as rep_serie_factura,
                case when len(rep_licencia_consep) > 20 then convert(varchar(50),substring(rep_licencia_consep, len(rep_licencia_consep)-22,len(rep_licencia_consep)))else convert(varchar(50), rep_licencia_consep) end as rep_licencia_consep,
                case when rep_naturaleza = 'I' then rep_cantidad else 0 end as rep_ingreso, case when rep_naturaleza = 'E' then rep_cantidad else 0 end as rep_egreso,convert(varchar(100),substring(rep_nombre_razon, 1,45)) as rep_nombre_razon,
                @codigo+'|'+convert(varchar(10),rep_codigo_consep,120)+'|'+rep_anio+'|'+rep_mes+'|'+convert(varchar(5),row_number() over(PARTITION BY rep_codigo_consep order by rep_codigo_consep),120)+'|'+
                convert(varchar(5),rep_tipo_mov_actualizado,120)+'|'+right(rep_serie_factura,20)+'|'+right(rep_licencia_consep,23)+'|'+convert(varchar(10),case when rep_naturaleza = 'I' then rep_cantidad else 0 end,120)+'|'+convert(varchar(10),case when rep_naturaleza = 'E' then rep_cantidad else 0 end,120)+'|'+
                convert(varchar(100),substring(rep_nombre_razon, 1,45)) as codigo from GEN_RPT_ReporteDetalle where rep_anio= "+anio+" and rep_mes="+mes+" order by rep_codigo_consep;";
        }
        /// <summary>
        /// Returns two summary rows for one month: one from the remote procedure read through
        /// OPENQUERY on the EASY linked server and one from the stored GEN_RPT_MovimientosFull
        /// rows, where egreso is summed as cantidad.
        /// </summary>
        public static string MovimientosMesAnteriorSQL(int anio,int mes)
        {
            // OPENQUERY takes only a literal, so the year and month are cast into the text of @sql
            // and run with sp_executesql; SELECT INTO creates the global temporary table there, so
            // it must not already exist when the batch starts, and it is dropped after the final
            // select.
            return @"
            DECLARE @sql NVARCHAR(MAX);
            SET @sql = N'SELECT ''Movimientos actuales del mes anterior (Transaccional)'' AS origen, 
                       COUNT(*) AS cuantos, 
                       SUM(cantidad) AS cantidad, 
                       SUM(cantidad_total) AS cantidad_total
                       INTO ##Temp_ComparacionMesAnterior  -- Tabla temporal global
                       FROM OPENQUERY(EASY, 
                       ''EXECUTE EasyGestionEmpresarial.dbo.PA_CONSEP_MovimientosPsicotropicos ' 
                       + CAST("+anio+ @" AS NVARCHAR) + ', ' + CAST("+mes+ @" AS NVARCHAR) + ''')';
            EXEC sp_executesql @sql;
            INSERT INTO ##Temp_ComparacionMesAnterior (origen, cuantos, cantidad, cantidad_total)
            SELECT 
                'Movimentos FULL (guardados el mes anterior)' AS origen, 
                COUNT(*) AS cuantos, 
                SUM(egreso) AS cantidad, 
                SUM(cantidad_total) AS cantidad_total 
            FROM ReporteConsep.dbo.gen_rpt_movimientosfull 
            WHERE YEAR(fecha_mov) =  "+anio+" AND MONTH(fecha_mov) =  "+mes+@";

            -- Ver los datos insertados en la tabla temporal global
            SELECT * FROM ##Temp_ComparacionMesAnterior;
            DROP TABLE ##Temp_ComparacionMesAnterior;
            ";
        }
        /// <summary>
        /// Runs PA_Consep_GeneraReporteCabecera for the month with the user name quoted by Texto,
        /// then returns that month's GEN_RPT_ReporteCabecera rows with both dates as style 20 text.
        /// </summary>
        public static string ReporteCabeceraSQL(int anio,int mes,string usuario)
        {
            return @"
            
            EXEC PA_Consep_GeneraReporteCabecera @_Anio_Actual = "+anio+", @_Mes_Actual = "+mes+", @_Usuario= "+Texto(usuario)+";\r\n                  SELECT " + @"
                    cab_nro_empresa,
                    cab_codigo_articulo_consep,
                    cab_descripcion,
                    cab_anio,
                    cab_mes,
                    cab_saldo_inicial,
                    cab_saldo_final,
                    cab_diferencia_si_sf,
                    cab_movimientos_mes,
                    cab_diferencia,
                    cab_usuario_carga,
                    cab_usuario_actualiza,
                    CONVERT(VARCHAR(19), cab_fecha_carga, 20) AS cab_fecha_carga,
                    CONVERT(VARCHAR(19), cab_fecha_actualiza, 20) AS cab_fecha_actualiza,
                    cab_estado
                FROM 
                    GEN_RPT_ReporteCabecera
                 WHERE 
                cab_anio = " + anio + " AND cab_mes = " + mes + ";\r\n                 ";
        }
        /// <summary>
        /// Same columns and filter as the select in ReporteCabeceraSQL, but without running the
        /// procedure, so it returns whatever header rows are already stored for the month.
        /// </summary>
        public static string GenerarArchivoArcsaSQL(int anio, int mes)
        {
            return "\r\n            SELECT " + @"
                cab_nro_empresa,
                cab_codigo_articulo_consep,
                cab_descripcion,
                cab_anio,
                cab_mes,
                cab_saldo_inicial,
                cab_saldo_final,
                cab_diferencia_si_sf,
                cab_movimientos_mes,
                cab_diferencia,
                cab_usuario_carga,
                cab_usuario_actualiza,
                CONVERT(VARCHAR(19), cab_fecha_carga, 20) AS cab_fecha_carga,
                CONVERT(VARCHAR(19), cab_fecha_actualiza, 20) AS cab_fecha_actualiza,
                cab_estado 
            FROM 
                GEN_RPT_ReporteCabecera 
            WHERE 
                cab_anio = "+anio+" \r\n                AND cab_mes = "+mes+";\r\n\r\n            ";
        }
        /// <summary>
        /// Gives one line per header row whose article is active in the catalog, in the form
        /// company|article|year|month|initial balance|final balance| with a closing pipe.
        /// </summary>
        public static string CabMetTxtSQL(int anio,int mes)
        {
            return "\r\n            select cab_nro_empresa+'|'+convert(varchar(15),cab_codigo_articulo_consep)+'|'+cab_anio+'|'+cab_mes+'|'+convert(varchar(15),cab_saldo_inicial)+'|'+convert(varchar(15),cab_saldo_final)+'|'  as codigo \r\n            from GEN_RPT_ReporteCabecera where cab_anio = "+anio+" and cab_mes ="+mes+ " and cab_codigo_articulo_consep in(select codigo_consep from GEN_RPT_CatalogoProductos where cat_estado=1);\r\n\r\n            ";
        }
        /// <summary>
        /// Collects the month's detail lines for active catalog products in #tmp, then adds one
        /// line for each active product with no detail rows that month, using sequence 1, the
        /// company's codigo_sin_movimiento as type, X as series, 0 for both quantities and the
        /// company name; the variables are declared with 5, 30, 15 and 20 characters, and longer
        /// values are cut on assignment, so the name can never reach the 45-character limit; lines
        /// come back ordered by codigo_consep.
        /// </summary>
        public static string DetMetTxtSQL(int anio,int mes)
        {
            return "DECLARE @codigo VARCHAR(5);\r\n            DECLARE @razon_social VARCHAR(30);\r\n            DECLARE @licencia VARCHAR(15);\r\n            DECLARE @codigo_sin_movimiento VARCHAR(20);\r\n\r\n            SELECT \r\n                @codigo = emp_codigo_empresa_consep, \r\n                @razon_social = emp_razon_social, \r\n                @licencia = emp_licencia_consep, \r\n                @codigo_sin_movimiento = emp_codigo_sin_movimiento  \r\n            FROM \r\n                CONSEP_PAR_ParametrosEmpresa;\r\n\r\n\t           select ''+@codigo+'|'+convert(varchar(10),rep_codigo_consep,120)+'|'+rep_anio+'|'+rtrim(rep_mes)+'|'+convert(varchar(10),row_number() over(PARTITION BY rep_codigo_consep order by rep_codigo_consep),120)+'|'+convert(varchar(10),rep_tipo_mov_actualizado,120)+'|'+right(rep_serie_factura,20)+'|'+right(rep_licencia_consep,23)+'|'+convert(varchar(10),case when rep_naturaleza = 'I' then rep_cantidad else 0 end,120)+'|'+convert(varchar(10),case when rep_naturaleza = 'E' then rep_cantidad else 0 end,120)+'|'+substring(rep_nombre_razon, 1,45) as codigo, rep_codigo_consep as codigo_consep into #tmp from dbo.GEN_RPT_ReporteDetalle where rep_anio='"+anio+"' and rep_mes='"+mes+"' and rep_codigo_consep in(select codigo_consep from GEN_RPT_CatalogoProductos where cat_estado=1)\r\n\tinsert into #tmp select distinct ''+@codigo+'|'+convert(varchar(10),codigo_consep,120)+'|'+concat ("+anio+",'')+'|'+concat("+mes+",'')+'|1|'+ @codigo_sin_movimiento+'|X|'+right(' '+@licencia+'',20)+'|0|0|'+substring(''+@razon_social+'', 1,45) as codigo, codigo_consep from GEN_RPT_CatalogoProductos where cat_estado=1 and codigo_consep not in(select rep_codigo_consep from GEN_RPT_ReporteDetalle where rep_anio = "+anio+" and rep_mes = "+mes+");\r\n\tselect codigo from #tmp order by codigo_consep;\r\n\t            DROP TABLE #tmp;";
        }
    }

    /// <summary>
    /// Looks up a connection string by name in the application configuration instead of building
    /// one from its parts.
    /// </summary>
    public class ObtenerConexion
    {
        /// <summary>
        /// Stays null when no configured entry has the requested name, since the constructor then
        /// assigns nothing.
        /// </summary>
        public string connectionString { get; set; }
        public ObtenerConexion(string nameConnectionString)
        {
            // The == comparison is ordinal and case-sensitive, and the return stops at the first
            // entry whose name matches.
            foreach (ConnectionStringSettings cs in ConfigurationManager.ConnectionStrings)
            {
                if (cs.Name == nameConnectionString) {
                    this.connectionString = cs.ToString();
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Has only an empty parameterless constructor and no members, so an instance holds no state.
    /// </summary>
    public class ReportesSQL {
        public ReportesSQL() {

        }
    }
}
