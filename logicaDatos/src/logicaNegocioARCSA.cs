/*
 * Runs the monthly ARCSA reporting reads and updates against the ReporteConsep database through
 * Dapper. Most SQL text comes from ConsultasSQL builders fed with the year and month. Each method
 * opens and disposes its own connection, maps the rows to a model list, and turns any exception
 * into null (or false for the two updates). Closing a period is built here directly as one batch
 * that marks movements, detail, header and period rows with state 'C'.
 */
using conexion;
using conexion.Entidades;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace logicaDatos
{
    public class logicaNegocioARCSA
    {
        /// <summary>
        /// Guard for the string year and month before they reach the SQL builders: null or
        /// non-integer text such as "3.5" or "2024a" fails, while "03" passes as 3. Only the format
        /// is checked, so "13" as a month still passes.
        /// </summary>
        private static bool EsNumero(string valor)
        {
            return valor != null && int.TryParse(valor, out _);
        }
        public List<MovimientosModel> consultarMovimientos(int anio, int mes)
        {
            ObtenerConexion d = new ObtenerConexion("ReporteConsep");

            try
            {
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();

                    // No parameter object is passed; anio and mes reach the database only through
                    // the text the builder returns.
                    return connection.Query<MovimientosModel>(ConsultasSQL.VerMovimientosSQL(anio, mes)).ToList();
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        public List<MovimientosModel> CargarMovimientos(int anio, int mes, int top)
        {
            ObtenerConexion d = new ObtenerConexion("ReporteConsep");

            try
            {
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();
                    try
                    {
                        // The inner catch lets a failed query fall through to the final return
                        // null, the same result the outer catch gives when opening the connection
                        // fails.
                        return connection.Query<MovimientosModel>(ConsultasSQL.SelectCargarMovimientosSQL(anio, mes, top)).ToList();

                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception)
            {

            }
            // Shared null result for both connection failures and query failures.
            return null;
        }

        public bool UpDateFechaMovModel(DateTime fecha, int anio, int codigo)
        {
            ObtenerConexion d = new ObtenerConexion("ReporteConsep");
            try
            {
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();
                    // The update goes through Query and its rows are discarded; true below only
                    // means the statement ran without an exception, not that any row changed.
                    connection.Query(ConsultasSQL.UpDateFechaMovSQL(fecha, anio, codigo));
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
        
        public List<ReporteDetalleModel> VerReporteDetalle(string anio, string mes)
        {
            ObtenerConexion d = new ObtenerConexion("ReporteConsep");
            try
            {
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();

                    // The check runs after the connection is already open. Bad input therefore
                    // opens a connection but returns null before any SQL is built. For example,
                    // anio "2024" with mes "abc" returns null.
                    if (!EsNumero(anio) || !EsNumero(mes))
                    {
                        return null;
                    }

                    string cadena = ConsultasSQL.VerReporteDetalleSQL(anio, mes);
                    return connection.Query<ReporteDetalleModel>(cadena).ToList();
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        public List<ReporteDetalleModel> CrearReporteDetalleModel(string anio, string mes)
        {
            ObtenerConexion d = new ObtenerConexion("ReporteConsep");
            try
            {
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();

                    // Same guard as VerReporteDetalle, applied before CrearReporteDetalleSQL
                    // builds its text.
                    if (!EsNumero(anio) || !EsNumero(mes))
                    {
                        return null;
                    }

                    string cadena = ConsultasSQL.CrearReporteDetalleSQL(anio, mes);
                    return connection.Query<ReporteDetalleModel>(cadena).ToList();
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        public List<MovimientosMesAnteriorModell> MovimientosMesAnteriors(int anio, int mes)
        {
            ObtenerConexion d = new ObtenerConexion("ReporteConsep");

            try
            {
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();

                    return connection.Query<MovimientosMesAnteriorModell>(ConsultasSQL.MovimientosMesAnteriorSQL(anio, mes)).ToList();
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        public List<ReporteCabeceraModel> reporteCabeceraModel(int anio, int mes, string usuario)
        {
            ObtenerConexion d = new ObtenerConexion("ReporteConsep");

            try
            {
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();

                    // Unlike the other builders, this one also receives the user name along with
                    // the year and month.
                    return connection.Query<ReporteCabeceraModel>(ConsultasSQL.ReporteCabeceraSQL(anio, mes, usuario)).ToList();
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        public bool UpdateCerrarPeriodo(int anio, int mes, string user)
        {
            ObtenerConexion d = new ObtenerConexion("ReporteConsep");
            try
            {
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();

                    // anio and mes are ints, so they concatenate as plain digits. For example,
                    // anio 2024 and mes 3 give "year(fecha_mov)=2024 and month(fecha_mov)=3". The
                    // closing user goes in as the @user parameter instead. The throw inside the
                    // SQL catch block re-raises the error after the rollback, so the C# catch
                    // below returns false.
                    string cadena = "begin transaction; begin try" +
                        " update GEN_RPT_MovimientosFull set estado = 'C' where year(fecha_mov)="+ anio +" and month(fecha_mov)="+ mes +";" +
                        "update GEN_RPT_ReporteDetalle set rep_estado = 'C' where rep_anio = "+anio+" and rep_mes = "+mes +";" +
                        "update GEN_RPT_ReporteCabecera set cab_estado = 'C' where cab_anio = "+ anio +" and cab_mes = "+mes+ ";" +
                        "update CONSEP_Periodo set per_estado = 'C',per_usuario_cierre=@user,per_fecha_cierre=GETDATE()  where per_anio = "+anio+" and per_mes ="+mes+";" +
                        "commit transaction; end try begin catch rollback transaction; throw; end catch;";
                    // All four updates run in one transaction, so a failure partway rolls back the
                    // tables already closed and the month stays open everywhere.
                    connection.Query(cadena, new { user = user });
                    // Reached only when the whole batch committed.
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public List<ArchivoArcsaModell> ArchivosArcsa(int anio, int mes)
        {
            ObtenerConexion d = new ObtenerConexion("ReporteConsep");

            try
            {
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();

                    // Returns null on any failure, so callers cannot tell an empty month from an
                    // error without checking for null.
                    return connection.Query<ArchivoArcsaModell>(ConsultasSQL.GenerarArchivoArcsaSQL(anio, mes)).ToList();
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        public List<MetTxtModel> Cab_MetModels(int anio, int mes)
        {
            ObtenerConexion d = new ObtenerConexion("ReporteConsep");

            try
            {
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();

                    // Header rows share MetTxtModel with the detail rows from Det_MetModels, so
                    // both map to the same shape.
                    return connection.Query<MetTxtModel>(ConsultasSQL.CabMetTxtSQL(anio, mes)).ToList();
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        public List<MetTxtModel> Det_MetModels(int anio, int mes)
        {
            ObtenerConexion d = new ObtenerConexion("ReporteConsep");

            try
            {
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();

                    // Detail counterpart of Cab_MetModels, using the same year and month.
                    return connection.Query<MetTxtModel>(ConsultasSQL.DetMetTxtSQL(anio, mes)).ToList();
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        public List<PeriodosActivos> ConsultarPeriodo()
        {
            ObtenerConexion d = new ObtenerConexion("ReporteConsep");
            try
            {
                List<PeriodosActivos> periodos;
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();

                     // Dapper buffers results by default, so the list is fully read before the
                     // connection is disposed at the end of the using block.
                     periodos = connection.Query<PeriodosActivos>(ConsultasSQL.PeriodoActivoSQL()).AsList();
                }
                // Returned outside the using block; this works because the rows were already
                // materialized.
                return periodos;
            }
            catch (Exception)
            {
            }
            return null;
        }

        public List<PeriodosActivos> PeriodosCerradosAnio()
        {
            ObtenerConexion d = new ObtenerConexion("ReporteConsep");
            try
            {
                List<PeriodosActivos> periodos;
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();

                    // The builder takes no arguments, so which periods and which year are returned
                    // is decided entirely inside its SQL text.
                    periodos = connection.Query<PeriodosActivos>(ConsultasSQL.PeriodosCerradosAnioSQL()).AsList();
                }
                return periodos;
            }
            catch (Exception)
            {
            }
            // Null here means the query or the connection failed; a run with no matching periods
            // returns an empty list instead.
            return null;
        }
    }
}
