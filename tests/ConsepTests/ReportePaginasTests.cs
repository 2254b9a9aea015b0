/*
 * Drives the report pages over HTTP as jperez and checks grids, popups, messages and downloads
 * against logicaNegocioARCSA. Each test reloads the sample data, opens a page with Abrir and steps
 * through it with Clic. Clic posts the chosen period and keeps the latest HTML page in html, so
 * the next postback starts from it. Popups, Aviso and Filas read popup IDs, message text and grid
 * cells out of that HTML with regular expressions, and Hoja opens the first worksheet of an xlsx
 * download. Detalle and Cerrado bring the month to a given state through the data layer first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using conexion.Entidades;
using logicaDatos;
using Xunit;

namespace ConsepTests
{
    /// <summary>The report pages over HTTP (needs the started site), each test from the sample data: last month (Mes1) open
    /// with ERP movements, the month before closed with its header rows.</summary>
    [Collection("Sitio")]
    public class ReportePaginasTests
    {
        public ReportePaginasTests() { Muestra.Reset(); }

        /// <summary>
        /// Built from today's date, so Mes1 is always the month before the current one.
        /// </summary>
        static readonly DateTime Mes0 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), Mes1 = Mes0.AddMonths(-1);
        // The combo's value: convert(char(2),per_mes) pads a one-digit month on the right.
        static string Valor(DateTime d) => d.Month.ToString().PadRight(2) + "-" + d.Year;
        readonly logicaNegocioARCSA arcsa = new logicaNegocioARCSA();
        /// <summary>
        /// State that Abrir sets and Clic updates; every test calls Abrir before its first Clic.
        /// </summary>
        Site s;
        string html, pagina;

        /// <summary>
        /// Each call makes a new Site and logs jperez in, so html holds the page exactly as first
        /// served.
        /// </summary>
        void Abrir(string p) { s = new Site(); s.Login("jperez", "Clave123"); pagina = p; html = s.Get(p); }
        /// <summary>Posts back with the period chosen (or none) through a button shown with this text, or a control ID.</summary>
        Answer Clic(string boton, DateTime? mes, string arg = "", Dictionary<string, string> mas = null)
        {
            var f = mas ?? new Dictionary<string, string>();
            // An empty cbxPeriodo stands for no period chosen, the case the SinPeriodo tests send.
            f["cbxPeriodo"] = mes == null ? "" : Valor(mes.Value);
            // A single word such as ASPxButton1 or grdCargarMov is used as the control ID. Text
            // with spaces is looked up by its label through Site.ButtonTarget.
            string target = Regex.IsMatch(boton, @"^\w+$") ? boton : Site.ButtonTarget(html, boton);
            var a = s.PostBack(html, pagina, target, arg, f);
            // Downloads leave html untouched, so the next postback still starts from the last HTML
            // page.
            if (a.ContentType != null && a.ContentType.StartsWith("text/html")) html = a.Html;
            return a;
        }
        /// <summary>The IDs of the popups shown on this response.</summary>
        string Popups => string.Join(",", Regex.Matches(html, @"MainContent_(\w+)"" class=""dxpc"" style=""position").Cast<Match>().Select(m => m.Groups[1].Value));
        /// <summary>
        /// Decoded text of the PopupMessageBox label; empty when the box is not in the page,
        /// because a failed Match gives an empty group value.
        /// </summary>
        string Aviso => WebUtility.HtmlDecode(Regex.Match(html, @"PopupMessageBox"" class=""dxpc"" style=""position:fixed.*?lblMessage"">([^<]*)<", RegexOptions.Singleline).Groups[1].Value);
        /// <summary>The grid's rows, each the texts of its cells.</summary>
        List<string[]> Filas(string grid) =>
            Regex.Matches(Regex.Match(html, "id=\"ctl00_MainContent_" + grid + "\".*?</table>", RegexOptions.Singleline).Value, @"<tr>(.*?)</tr>", RegexOptions.Singleline)
                .Cast<Match>().Skip(1).Select(m => Regex.Matches(m.Groups[1].Value, @"<td[^>]*>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                .Select(c => WebUtility.HtmlDecode(c.Groups[1].Value)).ToArray()).ToList();
        static string Hoja(Answer a, string nombre)
        {
            // An xlsx is a zip archive, so the first sheet's XML is read out as text for string
            // checks.
            Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", a.ContentType);
            Assert.Equal(nombre, a.FileName);
            using (var z = new ZipArchive(new MemoryStream(a.Bytes)))
            using (var r = new StreamReader(z.GetEntry("xl/worksheets/sheet1.xml").Open())) return r.ReadToEnd();
        }
        /// <summary>
        /// Counts row elements with or without a namespace prefix; the tests expect one more than
        /// the grid's data rows.
        /// </summary>
        static int Renglones(string hoja) => Regex.Matches(hoja, @"<(\w+:)?row\b").Count;
        // The month up to its detail report, its header report and its closing, through the data layer.
        void Detalle() { arcsa.CargarMovimientos(Mes1.Year, Mes1.Month, 3000); Assert.NotEmpty(arcsa.CrearReporteDetalleModel(Mes1.Year.ToString(), Mes1.Month.ToString())); }
        /// <summary>
        /// Runs the detail first, then the header, then the closing: the order the data layer
        /// needs.
        /// </summary>
        void Cerrado() { Detalle(); Assert.NotEmpty(arcsa.reporteCabeceraModel(Mes1.Year, Mes1.Month, "jperez")); Assert.True(arcsa.UpdateCerrarPeriodo(Mes1.Year, Mes1.Month, "jperez")); }

        [Fact]
        public void MovimientosSeVenSeCarganUnaVezYCambianDeFecha()
        {
            Abrir("formActualizarMovimientos.aspx");
            Clic("Ver movimientos", Mes1);
            // Before any load, the grid shows no rows for the month.
            Assert.Empty(Filas("grdCargarMov"));
            Clic("Cargar movimientos", Mes1);
            Assert.Equal("ASPxPopupControl1", Popups);
            Assert.Contains("Esta seguro que quiere cargar los movimentos: " + Valor(Mes1), html);
            // ASPxButton1 confirms the popup; nothing is loaded until it is pressed.
            Clic("ASPxButton1", Mes1);
            Assert.Equal("Movimientos Cargados Correctamente", Aviso);
            int n = Filas("grdCargarMov").Count;
            Assert.True(n > 0);
            // A fresh GET clears the grid before the second load, whose row count must not grow.
            html = s.Get(pagina);
            Clic("Cargar movimientos", Mes1);
            Clic("ASPxButton1", Mes1);
            Clic("Ver movimientos", Mes1);
            Assert.Equal(n, Filas("grdCargarMov").Count);
            // Column 1 holds the movement code and column 8 its date, which are used below.
            string codigo = Filas("grdCargarMov")[0][1], fecha = new DateTime(Mes1.Year, Mes1.Month, 20).ToString("yyyy-MM-dd");
            // "E:" plus the code opens that row for editing. "U" then sends the new date in field
            // grdCargarMov_e8, as the message and the read-back show.
            Clic("grdCargarMov", Mes1, "E:" + codigo);
            Clic("grdCargarMov", Mes1, "U", new Dictionary<string, string> { { "grdCargarMov_e8", fecha } });
            Assert.Equal("Actualizado correctamente.", Aviso);
            Assert.Equal(fecha + " 00:00:00", Filas("grdCargarMov").Single(f => f[1] == codigo)[8]);
            Assert.Contains(fecha, Hoja(Clic("Exportar a Excel", Mes1), "grdCargarMov.xlsx"));
            // A new session also exports the new date, so the export reads it from the database
            // and not from the edited grid.
            Abrir(pagina);
            Assert.Contains(fecha, Hoja(Clic("Exportar a Excel", Mes1), "grdCargarMov.xlsx"));
        }

        [Fact]
        public void DetalleSeProcesaConfirmaVeYExporta()
        {
            arcsa.CargarMovimientos(Mes1.Year, Mes1.Month, 3000);
            Abrir("formCrearReporteDetalle.aspx");
            Clic("Procesar reporte", Mes1);
            Assert.Equal("ASPxPopupControl1", Popups);
            // Nothing is stored until the popup is confirmed.
            Assert.Empty(arcsa.VerReporteDetalle(Mes1.Year.ToString(), Mes1.Month.ToString()));
            Clic("ASPxButton1", Mes1);
            Assert.Equal("Reporte Generado Correctamente", Aviso);
            var filas = Filas("grdCrearRepDetalle");
            Assert.NotEmpty(filas);
            // The last cell holds the line code, which starts with the company number.
            Assert.All(filas, f => Assert.StartsWith("10234|", f.Last()));
            Abrir(pagina);
            Clic("Ver reporte", Mes1);
            Assert.Equal(filas.Select(f => f.Last()), Filas("grdCrearRepDetalle").Select(f => f.Last()));
            Abrir(pagina);
            // The sheet has one row more than the grid.
            Assert.Equal(filas.Count + 1, Renglones(Hoja(Clic("Exportar a Excel", Mes1), "grdCrearRepDetalle.xlsx")));
        }

        [Fact]
        public void ReporteArcsaValidaElMesAnteriorCreaCabeceraYCierraElPeriodo()
        {
            Detalle();
            // Adds the current month as an open period so that it can be chosen; the check on the
            // month before then runs with Mes0 selected.
            new LogicaNegocioAdministracion().UpdateInsertPeriodo(new PeriodosModel { per_codigo = Mes0.Year * 100 + Mes0.Month, per_mes = Mes0.Month,
                per_anio = Mes0.Year, per_mes_nombre = "Actual", per_descripcion = "x", per_estado = "A", per_usuario_creacion = "jperez" });
            Abrir("Reporteria_ARCSA.aspx");
            Clic("Validar mes anterior", Mes0);
            var v = Filas("grdMovimientosMesAnterior");
            Assert.Equal(2, v.Count);
            // The live row and the saved row agree in every column but the first, and the count in
            // the second column is not 0.
            Assert.Equal(v[0].Skip(1), v[1].Skip(1));
            Assert.NotEqual("0", v[0][1]);
            Clic("Crear reporte", Mes1);
            Assert.Equal("ASPxPopupControl1", Popups);
            Clic("ASPxButton1", Mes1);
            Assert.Equal("Reporte Creado Correctamente", Aviso);
            // Product 501's row shows 40 in cell 5, its initial balance in the sample.
            Assert.Equal("40", Filas("grdReporteCabecera").Single(f => f[1] == "501")[5]);
            Clic("Ver reporte", Mes1);
            Assert.Contains("<td style=\"color:Blue;\">", html);
            Clic("Cerrar periodo", Mes1);
            Assert.Equal("ASPxPopupControl2", Popups);
            Clic("ASPxButton2", Mes1);
            Assert.Equal("PopupMessageBox", Popups);
            Assert.Equal("PERIODO CERRADO CORRECTAMENTE", Aviso);
            // Once closed, the month's value is no longer offered on the page.
            Assert.DoesNotContain(Valor(Mes1), s.Get(pagina));
        }

        [Fact]
        public void PeriodoCerradoMuestraYExportaDetalleYCabecera()
        {
            Cerrado();
            Abrir("Formulario_web18.aspx");
            int n = arcsa.VerReporteDetalle(Mes1.Year.ToString(), Mes1.Month.ToString()).Count;
            // The detail export has one sheet row more than the data layer's detail rows.
            Assert.Equal(n + 1, Renglones(Hoja(Clic("Exportar detalle", Mes1), "grdCrearRepDetalle.xlsx")));
            Clic("Ver detalle", Mes1);
            Assert.Equal(n, Filas("grdCrearRepDetalle").Count);
            Clic("Ver cabecera", Mes1);
            Assert.Equal(3, Filas("grdReporteCabecera").Count);
            string hoja = Hoja(Clic("Exportar cabecera", Mes1), "grdReporteCabecera.xlsx");
            Assert.Equal(4, Renglones(hoja));
            Assert.Contains(">139<", hoja);
            // The month before (closed in the sample data) ends 501 at 40, not 139.
            string anterior = Hoja(Clic("Exportar cabecera", Mes1.AddMonths(-1)), "grdReporteCabecera.xlsx");
            Assert.Equal(4, Renglones(anterior));
            Assert.DoesNotContain(">139<", anterior);
        }

        [Fact]
        public void ArchivosArcsaMuestraFilasYDescargaLosTxt()
        {
            Cerrado();
            Abrir("reporteRegistradas_ARCSA.aspx");
            Clic("Ver reporte", Mes1);
            // One grid row per header product.
            Assert.Equal(3, Filas("grdArchivosArcsa").Count);
            var cab = Clic("Descargar cabecera TXT", Mes1);
            Assert.Equal("text/plain", cab.ContentType);
            Assert.Equal(arcsa.Cab_MetModels(Mes1.Year, Mes1.Month).Select(m => m.codigo), Lineas(cab));
            var det = Clic("Descargar detalle TXT", Mes1);
            Assert.Equal(arcsa.Det_MetModels(Mes1.Year, Mes1.Month).Select(m => m.codigo), Lineas(det));
            var detalle = arcsa.VerReporteDetalle(Mes1.Year.ToString(), Mes1.Month.ToString());
            var conMovimientos = new HashSet<string>(detalle.Select(r => r.rep_codigo_consep.ToString()));
            // Detail TXT lines of products with movements equal the detail report's codes; any
            // other line belongs to a product without movements, like 503.
            Assert.Equal(detalle.Select(r => r.codigo).OrderBy(l => l), Lineas(det).Where(l => conMovimientos.Contains(l.Split('|')[1])).OrderBy(l => l));
        }
        /// <summary>
        /// Splits on CRLF or LF and drops empty entries, so a trailing newline adds no line.
        /// </summary>
        static string[] Lineas(Answer a) => Encoding.UTF8.GetString(a.Bytes).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

        [Theory]
        [InlineData("formActualizarMovimientos.aspx", "Ver movimientos|Cargar movimientos|Exportar a Excel")]
        [InlineData("formCrearReporteDetalle.aspx", "Procesar reporte|Ver reporte|Exportar a Excel")]
        [InlineData("Reporteria_ARCSA.aspx", "Validar mes anterior|Crear reporte|Ver reporte|Cerrar periodo")]
        [InlineData("Formulario_web18.aspx", "Ver cabecera|Ver detalle|Exportar cabecera|Exportar detalle")]
        public void SinPeriodoCadaBotonAvisa(string p, string botones)
        {
            Abrir(p);
            string inicio = html;
            foreach (string b in botones.Split('|'))
            {
                // Each button is pressed from the page's first HTML, so one warning cannot carry
                // into the next click.
                html = inicio;
                Clic(b, null);
                Assert.Equal("Es obligatorio seleccionar un periodo", Aviso);
            }
        }

        [Fact]
        public void ArchivosSinPeriodoNoMuestraFilas()
        {
            Abrir("reporteRegistradas_ARCSA.aspx");
            string inicio = html;
            foreach (string b in new[] { "Ver reporte", "Descargar cabecera TXT", "Descargar detalle TXT" })
            {
                html = inicio;
                Assert.Equal(HttpStatusCode.OK, Clic(b, null).Status);
                // This page warns through a script alert instead of the message popup, and its
                // grid stays empty for every button.
                Assert.Contains("alert(\"Por favor, Seleccione un Periodo.\")", html);
                Assert.Empty(Filas("grdArchivosArcsa"));
            }
        }
    }
}
