/*
 * Runs logicaNegocioARCSA, LogicaNegocioAdministracion and LogicaSeguridad against the
 * ReporteConsep database and checks what they read and write. Muestra.Reset runs the sample script
 * again from the DatosTests constructor, so each test sees the same rows whatever ran before it.
 * The dates come from today, so Mes1 and Mes2 are always one and two months back, whatever day the
 * suite runs. Q reads tables directly through conexionBDD for the checks that the business classes
 * don't expose.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using conexion;
using conexion.Entidades;
using logicaDatos;
using Xunit;

// Every test class shares one database, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConsepTests
{
    /// <summary>Loads the sample data of ReporteConsep again (stubs/data/ReporteConsep_muestra.sql) through the stand-in.</summary>
    public static class Muestra
    {
        /// <summary>
        /// Walks up from the folder of the test binaries until one of its parents holds the script.
        /// It then sends the script one batch at a time over a single open connection.
        /// </summary>
        public static void Reset()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs/data/ReporteConsep_muestra.sql"))) dir = dir.Parent;
            string text = File.ReadAllText(Path.Combine(dir.FullName, "stubs/data/ReporteConsep_muestra.sql"));
            using (var con = new SqlConnection(new ObtenerConexion("ReporteConsep").connectionString))
            {
                con.Open();
                // GO separates batches for the SQL Server tools and is not T-SQL. The script is
                // therefore split on lines holding only GO, with Multiline making ^ and $ match at
                // each line. Blank pieces are dropped so that no empty command is executed.
                foreach (string batch in Regex.Split(text, @"^\s*GO\s*$", RegexOptions.Multiline).Where(b => b.Trim().Length > 0))
                    using (var cmd = new SqlCommand(batch, con)) cmd.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Data tests through logicaDatos and conexion, on the database stand-in that tests/run.sh starts.
    /// Each test starts from the sample data: stubs/data/ReporteConsep_muestra.sql is run again.
    /// </summary>
    public class DatosTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test method, so this reload runs before every test
        /// and not once per class.
        /// </summary>
        public DatosTests() { Muestra.Reset(); }

        readonly logicaNegocioARCSA arcsa = new logicaNegocioARCSA();
        readonly LogicaNegocioAdministracion admin = new LogicaNegocioAdministracion();
        // The sample data: last month open with ERP movements, the month before closed with header rows.
        static readonly DateTime Mes0 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), Mes1 = Mes0.AddMonths(-1), Mes2 = Mes0.AddMonths(-2);
        /// <summary>
        /// Year and month of Mes1 as text, the form the detail-report methods take; the month has
        /// no leading zero, so March gives "3".
        /// </summary>
        static readonly string A1 = Mes1.Year.ToString(), M1 = Mes1.Month.ToString();
        /// <summary>
        /// Indexed from zero, so month m is Meses[m - 1]: March, month 3, gives Meses[2], "Marzo".
        /// </summary>
        static readonly string[] Meses = { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };

        /// <summary>
        /// Takes server, catalog, user and password from the same configured connection string the
        /// business classes use, so the checks read the database they wrote to. consultar gives
        /// null when the query fails, as the last test shows.
        /// </summary>
        static DataTable Q(string sql)
        {
            var b = new SqlConnectionStringBuilder(new ObtenerConexion("ReporteConsep").connectionString);
            return new conexionBDD(b.DataSource, b.InitialCatalog, b.UserID, b.Password).consultar(sql);
        }

        // convert(char(2),per_mes) pads a one-digit month on the right, as SQL Server does.
        static string Periodo(DateTime d) => d.Month.ToString().PadRight(2) + "-" + d.Year;

        [Fact]
        public void PeriodosGiveMonthDashYearAndTheirNames()
        {
            // Exactly one period is open, and its text follows Periodo: March 2024 gives "3
            // -2024". Its name joins the Spanish month name, a dash and the year.
            var abierto = Assert.Single(arcsa.ConsultarPeriodo());
            Assert.Equal(Periodo(Mes1), abierto.periodo);
            Assert.Equal(Meses[Mes1.Month - 1] + " - " + Mes1.Year, abierto.nombre_periodo);
            // Only the sample's closed month, Mes2, comes back from PeriodosCerradosAnio.
            Assert.Equal(Periodo(Mes2), Assert.Single(arcsa.PeriodosCerradosAnio()).periodo);
        }

        [Fact]
        public void CargarMovimientosLeavesOneCopyAndMarksRepeats()
        {
            // Loading the current month twice still leaves 4 movements, not 8. The second result
            // marks two rows with repetido 2, and the codes it returns are the same ones
            // consultarMovimientos reads back.
            Assert.Equal(4, arcsa.CargarMovimientos(Mes0.Year, Mes0.Month, 3000).Count);
            var segunda = arcsa.CargarMovimientos(Mes0.Year, Mes0.Month, 3000);
            Assert.Equal(4, segunda.Count);
            Assert.Equal(2, segunda.Count(m => m.repetido == 2));
            Assert.Equal(segunda.Select(m => m.mov_codigo).OrderBy(c => c), arcsa.consultarMovimientos(Mes0.Year, Mes0.Month).Select(m => m.mov_codigo).OrderBy(c => c));
            // The month two back has no movements stored, so reading it gives an empty list rather
            // than null.
            Assert.Empty(arcsa.consultarMovimientos(Mes2.Year, Mes2.Month));
        }

        [Fact]
        public void UpDateFechaMovMovesOneMovementToAnotherDay()
        {
            // Single throws unless exactly one loaded movement has type COM, so the test fails
            // loudly if the sample changes.
            var mov = arcsa.CargarMovimientos(Mes1.Year, Mes1.Month, 3000).Single(m => m.tipo_mov == "COM");
            // Mes1.AddDays(19) is the 20th of that month; only the year and the movement code
            // identify the row to move.
            Assert.True(arcsa.UpDateFechaMovModel(Mes1.AddDays(19), Mes1.Year, mov.mov_codigo));
            var leidos = arcsa.consultarMovimientos(Mes1.Year, Mes1.Month);
            // fecha_mov is text here, so the moved row is found by its yyyy-MM-dd prefix, and it
            // must be the same movement that was moved.
            Assert.Equal(mov.mov_codigo, leidos.Single(m => m.fecha_mov.StartsWith(Mes1.AddDays(19).ToString("yyyy-MM-dd"))).mov_codigo);
        }

        [Fact]
        public void ReporteDetalleMapsTypesCleansNamesAndFillsLicences()
        {
            // The detail report is built from the loaded movements, so they have to be loaded
            // first or the report has nothing to map.
            arcsa.CargarMovimientos(Mes1.Year, Mes1.Month, 3000);
            var creado = arcsa.CrearReporteDetalleModel(A1, M1);
            Assert.Equal(4, creado.Count); // DIAZEPAM is inactive in the catalogue, PARACETAMOL is no psychotropic
            // Licences '0' and '' take the authorization of each product in the ERP.
            Assert.Contains(creado, r => r.rep_nombre_razon == "Jose Pena Ibanez Cia Ltda" && r.rep_tipo_mov == "2" && r.rep_egreso == 2 && r.rep_licencia_consep == "AUT-PSI-1001");
            Assert.Contains(creado, r => r.rep_nombre_razon == "Clinica Santa Monica Maria Ortiz" && r.rep_codigo_consep == 502 && r.rep_licencia_consep == "AUT-PSI-1002");
            Assert.DoesNotContain(creado, r => r.rep_licencia_consep.Trim() == "" || r.rep_licencia_consep == "0");
            // Each line code starts with the company number, the CONSEP product code, year and
            // month joined by '|'. For product 502 in March 2024 that is "10234|502|2024|3|".
            Assert.All(creado, r => Assert.StartsWith($"10234|{r.rep_codigo_consep}|{A1}|{M1}|", r.codigo));
            var visto = arcsa.VerReporteDetalle(A1, M1);
            // VerReporteDetalle reads back exactly the line codes that creation returned, compared
            // in sorted order.
            Assert.Equal(creado.Select(r => r.codigo).OrderBy(c => c), visto.Select(r => r.codigo).OrderBy(c => c));
            // Creating the report again for the same month still gives 4 rows, not 8.
            Assert.Equal(4, arcsa.CrearReporteDetalleModel(A1, M1).Count);
            // A month that is not a number gives null at this level, while ConsultasSQL throws
            // FormatException for the same input.
            Assert.Null(arcsa.CrearReporteDetalleModel(A1, "mayo"));
            Assert.Null(arcsa.VerReporteDetalle(A1, "mayo"));
        }

        [Fact]
        public void MovimientosMesAnteriorGivesLiveTotalsBesideSavedOnes()
        {
            arcsa.CargarMovimientos(Mes1.Year, Mes1.Month, 3000);
            // Two rows compare the month. The first, whose origen starts with "Movimientos
            // actuales", holds the live totals. Both carry 5 movements and 111 units, so the saved
            // figures agree with the live ones.
            var r = arcsa.MovimientosMesAnteriors(Mes1.Year, Mes1.Month);
            Assert.Equal(2, r.Count);
            Assert.StartsWith("Movimientos actuales", r[0].origen);
            Assert.All(r, x => { Assert.Equal(5, x.cuantos); Assert.Equal(111, x.cantidad); Assert.Equal(111, x.cantidad_total); });
        }

        [Fact]
        public void ReporteCabeceraCarriesBalancesAndCerrarClosesTheMonth()
        {
            arcsa.CargarMovimientos(Mes1.Year, Mes1.Month, 3000);
            arcsa.CrearReporteDetalleModel(A1, M1);
            // The header needs the detail report, which needs the loaded movements; hence the
            // order of the three calls.
            var cab = arcsa.reporteCabeceraModel(Mes1.Year, Mes1.Month, "jperez");
            // Each entry is product:initial:month:final, and final equals initial plus the month's
            // movements: 40 + 99 = 139, 25 + (-3) = 22 and 10 + 0 = 10.
            Assert.Equal(new[] { "501:40:99:139", "502:25:-3:22", "503:10:0:10" },
                cab.OrderBy(c => c.cab_codigo_articulo_consep).Select(c => $"{c.cab_codigo_articulo_consep}:{c.cab_saldo_inicial}:{c.cab_movimientos_mes}:{c.cab_saldo_final}"));
            // Every header row carries the company number, state A and the user passed to
            // reporteCabeceraModel.
            Assert.All(cab, c => Assert.Equal("10234|A|jperez", c.cab_nro_empresa + "|" + c.cab_estado + "|" + c.cab_usuario_carga));
            // A second call for the same month still gives 3 rows, one per product.
            Assert.Equal(3, arcsa.reporteCabeceraModel(Mes1.Year, Mes1.Month, "jperez").Count);
            Assert.Equal(5, arcsa.Det_MetModels(Mes1.Year, Mes1.Month).Count); // 4 movements and the line of 503
            // Closing sets state C on movements, detail and header rows. The union drops equal
            // values, so a single row holding C means no other state is left in any of the three
            // tables.
            Assert.True(arcsa.UpdateCerrarPeriodo(Mes1.Year, Mes1.Month, "jperez"));
            Assert.Empty(arcsa.ConsultarPeriodo());
            Assert.Equal("C", Assert.Single(Q("select estado from GEN_RPT_MovimientosFull union select rep_estado from GEN_RPT_ReporteDetalle union select cab_estado from GEN_RPT_ReporteCabecera").Rows.Cast<DataRow>())[0]);
            // Periods are keyed by year * 100 + month, so March 2024 is 202403, and the closing
            // user is stored on that row.
            Assert.Equal("jperez", admin.obtenerPeriodos().Single(p => p.per_codigo == Mes1.Year * 100 + Mes1.Month).per_usuario_cierre);
        }

        [Fact]
        public void ArchivosOfAClosedMonthWithThePlaceholderLine()
        {
            // The sample's closed month gives one file row for each of the products 501, 502 and
            // 503.
            Assert.Equal(new[] { 501, 502, 503 }, arcsa.ArchivosArcsa(Mes2.Year, Mes2.Month).Select(c => c.cab_codigo_articulo_consep).OrderBy(c => c));
            // A header line is pipe-joined: company, product, year, month, then two quantities,
            // both 40 for product 501.
            Assert.Contains($"10234|501|{Mes2.Year}|{Mes2.Month}|40|40|", arcsa.Cab_MetModels(Mes2.Year, Mes2.Month).Select(l => l.codigo));
            var det = arcsa.Det_MetModels(Mes2.Year, Mes2.Month).Select(l => l.codigo).ToList();
            Assert.Equal(3, det.Count);
            // The third detail line is the one of product 503. It is compared character for
            // character, including the space before the licence and the trailing office name.
            Assert.Equal($"10234|503|{Mes2.Year}|{Mes2.Month}|1|9|X| ARCSA-LIC-0456|0|0|Farmacias del Ande S.A.", det[2]);
        }

        [Fact]
        public void ProductosInsertAndUpdate()
        {
            // getProductoUnd returns a list: empty for an unknown code, and a row with a null unit
            // for a product that has none, as the last asserts show.
            var p = admin.getProductoUnd("1005").Single();
            Assert.Equal("AMPOLLA", p.unidad_medida_consep);
            p.codigo_consep = "505"; p.cat_usuario_creacion = "jperez"; p.cat_reporta_movimiento = 1;
            // The same method inserts the first time and updates the second. The second call
            // changes state and modifier but keeps the creating user, as the read-back shows.
            Assert.True(admin.UpdateInsertProductos(p));
            p.cat_estado = true; p.cat_usuario_modificacion = "mlopez";
            Assert.True(admin.UpdateInsertProductos(p));
            var leido = admin.obtenerProductos().Single(x => x.codigo_articulo == "1005");
            Assert.Equal("505|True|jperez|mlopez", $"{leido.codigo_consep}|{leido.cat_estado}|{leido.cat_usuario_creacion}|{leido.cat_usuario_modificacion}");
            // Five products after both calls means the second call did not add a row.
            Assert.Equal(5, admin.obtenerProductos().Count);
            Assert.Empty(admin.getProductoUnd("9999"));
            Assert.Null(admin.getProductoUnd("2001").Single().unidad_medida_consep);
        }

        [Fact]
        public void TiposMovimientosInsertAndUpdate()
        {
            // Insert-or-update again: the read-back model, changed and sent back, updates its row,
            // and the total of 6 shows no duplicate was made.
            Assert.True(admin.UpdateInsertTipoMovimiento(new TipoMovimientosModel { mov_codigo = "AJU", mov_consep = "6", mov_descripcion = "Ajuste", mov_usuario_crea = "jperez" }));
            var t = admin.TiposMovimientos().Single(x => x.mov_codigo == "AJU");
            t.mov_consep = "7"; t.mov_usuario_actualiza = "mlopez";
            Assert.True(admin.UpdateInsertTipoMovimiento(t));
            var tipos = admin.TiposMovimientos();
            Assert.Equal(6, tipos.Count);
            Assert.Equal("7|mlopez", tipos.Where(x => x.mov_codigo == "AJU").Select(x => x.mov_consep + "|" + x.mov_usuario_actualiza).Single());
        }

        [Fact]
        public void PeriodoInsertAndDescriptionUpdate()
        {
            Assert.True(admin.UpdateInsertPeriodo(new PeriodosModel { per_codigo = 209901, per_mes = 1, per_anio = 2099, per_mes_nombre = "Enero", per_descripcion = "Nuevo", per_estado = "A", per_usuario_creacion = "jperez" }));
            // This second call carries only the code and a description. Month, year, state and
            // creator still read back unchanged, so the update touches only the description.
            Assert.True(admin.UpdateInsertPeriodo(new PeriodosModel { per_codigo = 209901, per_descripcion = "Cambiado" }));
            var p = admin.obtenerPeriodos().Single(x => x.per_codigo == 209901);
            Assert.Equal("1|2099|Cambiado|A|jperez", $"{p.per_mes}|{p.per_anio}|{p.per_descripcion}|{p.per_estado}|{p.per_usuario_creacion}");
            // The sample's two periods plus the new one.
            Assert.Equal(3, admin.obtenerPeriodos().Count);
        }

        [Fact]
        public void UpdateOficinaLicenciaAndEmpresaTrueOnlyWhenARowChanged()
        {
            var o = new OficinasLicenciasModel { ofi_codigo = "106", ofi_licencia = "LIC-NUEVA", ofi_fecha_emision_licencia = new DateTime(2025, 2, 1),
                ofi_fecha_vigencia_licencia = new DateTime(2027, 2, 1), ofi_usuario_actualizacion = "mlopez", ofi_cedula_representante = "0912345678", ofi_nombres_representante = "MUÑOZ VEGA ANA MARÍA" };
            // True means a row was changed. Fields left null in the model are written as null and
            // not kept, as the second call and the null representative show.
            Assert.True(admin.UpdateOficinaLicencia(o));
            var leida = Assert.Single(admin.Licencias());
            Assert.Equal("LIC-NUEVA|mlopez|MUÑOZ VEGA ANA MARÍA", leida.ofi_licencia + "|" + leida.ofi_usuario_actualizacion + "|" + leida.ofi_nombres_representante);
            Assert.Equal(new DateTime(2027, 2, 1), leida.ofi_fecha_vigencia_licencia);
            Assert.True(admin.UpdateOficinaLicencia(new OficinasLicenciasModel { ofi_codigo = "106", ofi_licencia = "LIC-NUEVA", ofi_usuario_actualizacion = "mlopez" }));
            Assert.Null(admin.Licencias().Single().ofi_nombres_representante);
            o.ofi_codigo = "999";
            // An office code with no row gives false, as does a RUC that matches no company below.
            Assert.False(admin.UpdateOficinaLicencia(o));
            var e = admin.Lisempresa().Single();
            e.emp_licencia_consep = "ARCSA-LIC-0999"; e.emp_usuario_actualiza = "mlopez";
            Assert.True(admin.UpdateEmpresa(e));
            Assert.Equal("ARCSA-LIC-0999", admin.Lisempresa().Single().emp_licencia_consep);
            // A null emp_codigo_sin_movimiento is still accepted and counts as a changed row.
            e.emp_codigo_sin_movimiento = null;
            Assert.True(admin.UpdateEmpresa(e));
            e.emp_ruc = "0000000000000";
            Assert.False(admin.UpdateEmpresa(e));
        }

        [Fact]
        public void CopiarOficinasThenEstadosBringTheErpOfficesIn()
        {
            // Copying brings offices 101 to 105 in beside the sample's 106, each with licence X,
            // state A and the loading user. The state update that follows marks 106 as I.
            Assert.True(admin.CopiarOficinas("jperez"));
            Assert.True(admin.updateEstadosOficinas());
            var ofis = admin.Licencias().ToDictionary(x => x.ofi_codigo);
            Assert.Equal(new[] { "101", "102", "103", "104", "105", "106" }, ofis.Keys.OrderBy(k => k));
            Assert.Equal("X|A|S|jperez", $"{ofis["102"].ofi_licencia}|{ofis["102"].ofi_estado}|{ofis["102"].ofi_franquicia}|{ofis["102"].ofi_usuario_carga}");
            Assert.Equal("I", ofis["106"].ofi_estado);
        }

        [Fact]
        public void EmpleadosAndFranquiciadosFoundCaseInsensitively()
        {
            var todos = admin.ObtenerEmpleados();
            // Each row gives the cédula alone and an EMPLEADO text made of the cédula and the
            // name.
            Assert.Contains(todos, r => r.CEDULA == "1790012345" && r.EMPLEADO == "1790012345 Farmacia Señor de los Milagros");
            Assert.Contains(todos, r => r.CEDULA == "0912345678" && r.EMAIL == "amunoz@farmacias.ec");
            Assert.Equal(6, todos.Count); // 3 active employees, the fixed 1700000000, 2 active franchisees
            // The filter ignores case, so "muñoz" matches MUÑOZ and "farmacia s" matches "Farmacia
            // Señor…". The fixed 1700000000 row comes back for both filters.
            var f = admin.ObtenerRepresentantesFiltrados("muñoz", 0, 10).Rows.Cast<DataRow>().Select(r => (string)r["EMPLEADO"]);
            Assert.Equal(new[] { "0912345678 MUÑOZ VEGA ANA MARÍA", "1700000000 GENÉRICO REPRESENTANTE" }, f.OrderBy(x => x));
            var g = admin.ObtenerRepresentantesFiltrados("farmacia s", 0, 10).Rows.Cast<DataRow>().Select(r => (string)r["CEDULA"]);
            Assert.Equal(new[] { "1700000000", "1790012345" }, g.OrderBy(x => x));
        }

        [Fact]
        public void ReadsOfCatalogueCompanyAndOffices()
        {
            // Four of the five products carry a CONSEP name.
            Assert.Equal(4, admin.obtenerProductos().Count(p => p.nombre_consep != null));
            Assert.Equal("2", admin.TiposMovimientos().Single(t => t.mov_codigo == "FAC").mov_consep);
            Assert.Equal("10234", admin.Lisempresa().Single().emp_codigo_empresa_consep);
            Assert.Equal("LIC-2019-0106", Assert.Single(admin.Licencias()).ofi_licencia);
            // The sample holds one open and one closed period.
            Assert.Equal(new[] { "A", "C" }, admin.obtenerPeriodos().Select(p => p.per_estado).OrderBy(x => x));
        }

        [Fact]
        public void SeguridadReadsPermissionsAndUser()
        {
            var seg = new LogicaSeguridad();
            // jperez has exactly one profile, and an unknown user gives null employee data rather
            // than an exception.
            Assert.Equal("ADMINISTRADOR", Assert.Single(seg.ObtenerAtribuciones("jperez", null)).perfil);
            Assert.Equal("JUAN CARLOS", seg.ObtenerDatosEmpleado("jperez").nombres);
            Assert.Null(seg.ObtenerDatosEmpleado("nadie"));
        }

        [Fact]
        public void ConsultarFillsATableOrGivesNull()
        {
            // consultar fills a DataTable on success and returns null when the query fails, here
            // on a table that does not exist.
            Assert.Equal(4, Q("select codigo_articulo from dbo.GEN_RPT_CatalogoProductos").Rows.Count);
            Assert.Null(Q("select * from tabla_que_no_existe"));
        }
    }
}
