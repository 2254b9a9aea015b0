/*
 * Drives the catalogue pages over HTTP as a logged-in sample user. Each test loads a page and
 * posts back button clicks, grid edit ("E:key") and update ("U") events and form fields through
 * Site. It then checks the popup message, the re-rendered grid rows or the exported spreadsheet.
 * Several tests change the shared sample data, for example by adding a period, product or movement
 * type, or by editing office 106.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace ConsepTests
{
    /// <summary>The catalogue pages over HTTP (needs the started site and the sample data): periods, products, movement
    /// types, company data, office licences.</summary>
    [Collection("Sitio")]
    public class CatalogoPaginasTests
    {
        /// <summary>
        /// Creates a new Site and logs it in on each call, so no test reuses another test's Site.
        /// </summary>
        static Site Entrar() { var s = new Site(); s.Login("jperez", "Clave123"); return s; }
        /// <summary>
        /// Builds a form from alternating names and values, so F("a", "1", "b", "2") gives a=1 and
        /// b=2. A repeated name keeps its last value, an odd count throws at kv[i + 1], and null
        /// values are stored as they are.
        /// </summary>
        static Dictionary<string, string> F(params string[] kv)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }
        /// <summary>The text of the visible message popup.</summary>
        static string Aviso(string html)
        {
            // Matches only the popup with a position:fixed style and takes its label text up to
            // the first '<', HTML-decoded. It gives null when no such popup is rendered, so a
            // failed Assert.Equal shows null.
            var m = Regex.Match(html, @"PopupMessageBox"" class=""dxpc"" style=""position:fixed.*?lblMessage"">([^<]*)<", RegexOptions.Singleline);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }
        /// <summary>The event target of an unnamed button, by its text.</summary>
        static string Boton(string html, string text) => Regex.Match(html, "value=\"" + text + "\" onclick=\"__doPostBack\\('([^']+)'").Groups[1].Value;
        /// <summary>The key of the grid row that holds a cell with this text.</summary>
        static string Clave(string html, string text) => Regex.Match(html, @"'E:([^']*)'\)"">Editar</a>[^\n]*<td>" + Regex.Escape(text) + "</td>").Groups[1].Value;
        static string Hoja(Answer a)
        {
            // Fails the test unless the answer is an xlsx file, then returns the raw XML of the
            // first worksheet for substring checks.
            Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", a.ContentType);
            using (var z = new ZipArchive(new MemoryStream(a.Bytes)))
            using (var r = new StreamReader(z.GetEntry("xl/worksheets/sheet1.xml").Open())) return r.ReadToEnd();
        }

        const string P = "Formulario_web16.aspx";

        [Fact]
        public void PeriodosMuestraEstadosYSinEditarLosCerrados()
        {
            string html = Entrar().Get(P);
            Assert.Contains("<td style=\"color:Green;\">Abierto</td>", html);
            // Takes a row's opening line plus the next line holding a red "Cerrado" cell, and
            // gives "" when there is none. The Editar check looks only at those two lines.
            var cerrado = Regex.Match(html, "<tr>[^\n]*\n[^\n]*color:Red;\">Cerrado</td>").Value;
            Assert.NotEqual("", cerrado);
            Assert.DoesNotContain("Editar", cerrado);
        }

        [Fact]
        public void PeriodoNuevoSeRechazaConUnoAbiertoOFaltandoDatosOExistente()
        {
            var s = Entrar();
            string html = s.Get(P);
            Assert.Equal("No puedes crear un nuevo periodo, ya existe un periodo abierto.", Aviso(s.PostBack(html, P, "btShowModal").Html));
            Assert.StartsWith("Faltan datos", Aviso(s.PostBack(html, P, "ASPxButton1", "", F("cbmeses", "03", "tb_descripcion", "")).Html));
            // The month before now is used, so in March 2025 the form posts "02" and "2025", and
            // in January it posts "12" of the previous year. The sample data must already hold
            // that period.
            var prev = DateTime.Now.AddMonths(-1);
            Assert.Equal("El periodo ya existe", Aviso(s.PostBack(html, P, "ASPxButton1", "",
                F("cbmeses", prev.Month.ToString("00"), "cbAnios", prev.Year.ToString(), "tb_descripcion", "x")).Html));
        }

        [Fact]
        public void PeriodoSeAgregaYSuDescripcionSeEdita()
        {
            var s = Entrar();
            // December of next year: in 2025 this gives anio "2026" and the period key "202612",
            // which the edit step then opens with "E:202612".
            string anio = (DateTime.Now.Year + 1).ToString(), codigo = anio + "12";
            Assert.Equal("El periodo fue agregado correctamente", Aviso(s.PostBack(s.Get(P), P, "ASPxButton1", "",
                F("cbmeses", "12", "cbAnios", anio, "tb_descripcion", "Cierre anual")).Html));
            string html = s.Get(P);
            Assert.Contains("Cierre anual", html);
            html = s.PostBack(html, P, "grdPeriodos", "E:" + codigo).Html;
            html = s.PostBack(html, P, "grdPeriodos", "U", F("grdPeriodos_e4", "Cierre anual revisado")).Html;
            Assert.Equal("El Periodo fue actualizado correctamente", Aviso(html));
            Assert.Contains("<td>Cierre anual revisado</td>", html);
        }

        const string PR = "FormProcesados.aspx";

        [Fact]
        public void ProductosSeRegistranEditanYExportan()
        {
            var s = Entrar();
            string html = s.Get(PR);
            Assert.Contains("CLONAZEPAM 2MG TABLETA", html);
            Assert.Contains("PopupNewProducto\" class=\"dxpc\" style=\"position:fixed", s.PostBack(html, PR, "btShowModal").Html);
            Assert.Equal("El producto no existe.", Aviso(s.PostBack(html, PR, "btOK", "", F("cbProductos", "", "tbPassword", "X")).Html));
            Assert.Equal("El producto fue agregado correctamente", Aviso(s.PostBack(html, PR, "btOK", "", F("cbProductos", "1003", "tbPassword", "603")).Html));
            Assert.Matches("<td>1003</td>[^\n]*<td>603</td>", s.Get(PR));
            html = s.PostBack(s.Get(PR), PR, "grdProductos", "E:1002").Html;
            // The null value for the second editor field is what leaves the checkbox shown
            // unchecked in the row asserted below.
            html = s.PostBack(html, PR, "grdProductos", "U", F("grdProductos_e4", "777", "grdProductos_e5", null)).Html;
            Assert.Equal("El producto fue actualizado correctamente", Aviso(html));
            Assert.Matches("<td>1002</td>[^\n]*<td>777</td><td><input type=\"checkbox\" disabled/>", html);
            // Boton returns "" when no button with that exact text is rendered, and the text is
            // inserted into the regex unescaped.
            string hoja = Hoja(s.PostBack(html, PR, Boton(html, "Exportar a Excel")));
            Assert.Contains("FENOBARBITAL", hoja);
        }

        const string TM = "CatalogoTipoMovimiento.aspx";

        [Fact]
        public void TiposDeMovimientoSeAgreganSinRepetirSeEditanYExportan()
        {
            var s = Entrar();
            // The code ends in the last three digits of the tick count, so 638712345678904567
            // gives "T567". It varies between runs but can repeat one time in a thousand, which
            // would turn the first add into the duplicate message.
            string html = s.Get(TM), cod = "T" + DateTime.Now.Ticks % 1000;
            Assert.Contains("Compra a proveedor", html);
            var nuevo = F("txt_mov_codigo", cod, "txt_mov_arcsa", "9", "txt_descripcion", "Ajuste");
            Assert.Equal("El movimiento fue agregado correctamente", Aviso(s.PostBack(html, TM, "btOK", "", nuevo).Html));
            // The same form posted a second time must be refused as a duplicate.
            Assert.Equal("Este movimiento ya fue registrado.", Aviso(s.PostBack(html, TM, "btOK", "", nuevo).Html));
            html = s.Get(TM);
            // Clave finds the Editar key of the row whose cell text is exactly "DEV", on the same
            // line as its link, and gives "" when no row matches.
            html = s.PostBack(html, TM, "grdTiposMovimientos", "E:" + Clave(html, "DEV")).Html;
            html = s.PostBack(html, TM, "grdTiposMovimientos", "U", F("grdTiposMovimientos_e4", "Devolución revisada")).Html;
            Assert.Equal("El movimiento fue actualizado correctamente", Aviso(html));
            // The page HTML-encodes the accented letter, so "ó" appears as &#243;.
            Assert.Contains("Devoluci&#243;n revisada", html);
            Assert.Contains(cod, Hoja(s.PostBack(html, TM, Boton(html, "Exportar a Excel"))));
        }

        [Fact]
        public void DatosDeEmpresaSeEditan()
        {
            const string E = "Formulario_web17.aspx";
            var s = Entrar();
            string html = s.PostBack(s.Get(E), E, "grdParamEmpresa", "E:1790000000001").Html;
            html = s.PostBack(html, E, "grdParamEmpresa", "U", F("grdParamEmpresa_e3", "ARCSA-LIC-0999")).Html;
            Assert.Equal("El dato fue actualizado correctamente", Aviso(html));
            Assert.Contains("<td>ARCSA-LIC-0999</td>", html);
        }

        const string OF = "FrmOficinaLicencia.aspx";

        [Fact]
        public void OficinasSeActualizanYFiltranLasInactivas()
        {
            var s = Entrar();
            string html = s.Get(OF);
            html = s.PostBack(html, OF, Boton(html, "Actualizar oficinas")).Html;
            Assert.Equal("Las oficinas fueron actualizadas correctamente", Aviso(html));
            Assert.Contains("<td>Farmacia Sur</td>", html);
            html = s.PostBack(html, OF, "chkVerOficinasInactivas", "", F("chkVerOficinasInactivas", "on")).Html;
            // With inactive offices shown, 106 must be the only row with an edit link.
            Assert.Equal(new[] { "106" }, Regex.Matches(html, "'E:([^']*)'").Cast<Match>().Select(m => m.Groups[1].Value));
            html = s.PostBack(html, OF, "chkVerOficinasInactivas", "", F("chkVerOficinasInactivas", null)).Html;
            Assert.Contains("'E:101'", html);
        }

        [Fact]
        public void OficinaSeEditaConRepresentanteFiltradoYSeExporta()
        {
            var s = Entrar();
            string html = s.PostBack(s.Get(OF), OF, "grdOficinasLicencias", "E:106").Html;
            // The "F" argument asks the representative combo to filter by "1791", after which a
            // matching option must be listed.
            html = s.PostBack(html, OF, "cbRepresentante", "F", F("cbRepresentante_f", "1791")).Html;
            Assert.Contains("<option value=\"1791234567\"", html);
            html = s.PostBack(html, OF, "grdOficinasLicencias", "U", F("grdOficinasLicencias_e6", "LIC-2024-0106",
                "grdOficinasLicencias_e7", "2024-02-01", "grdOficinasLicencias_e8", "2026-02-01", "cbRepresentante", "1791234567")).Html;
            Assert.Equal("La oficina fue actualizada correctamente.", Aviso(html));
            Assert.Matches("<td>106</td>[^\n]*<td>LIC-2024-0106</td>[^\n]*<td>1791234567</td><td>Farmacia La Dolorosa</td><td>jperez</td>", html);
            // With no representative chosen, the office is saved with none.
            html = s.PostBack(s.PostBack(html, OF, "grdOficinasLicencias", "E:106").Html, OF, "grdOficinasLicencias", "U", F("grdOficinasLicencias_e7", "2024-02-01",
                "grdOficinasLicencias_e8", "2026-02-01", "cbRepresentante", "")).Html;
            Assert.Equal("La oficina fue actualizada correctamente.", Aviso(html));
            // The second update posted no licence field and an empty representative, yet the
            // licence is still shown, and both representative cells are empty.
            Assert.Matches("<td>106</td>[^\n]*<td>LIC-2024-0106</td>[^\n]*<td></td><td></td><td>jperez</td>", html);
            string hoja = Hoja(s.PostBack(html, OF, Boton(html, "Exportar a Excel")));
            Assert.Contains("Es Franquicia", hoja);
            // These substrings stop before the accented letter, so they match however the sheet
            // XML encodes it.
            Assert.Contains("Fecha de actualizaci", hoja);
            Assert.Contains("LIC-2024-0106", hoja);
        }
    }
}
