/*
 * Drives the login page over HTTP through Site and Answer. A listed user with the right password
 * lands on Formulario_web16.aspx and sees every menu link. A wrong password, a user without the
 * REP permission, or no session at all ends on Login.aspx.
 */
using Xunit;

namespace ConsepTests
{
    /// <summary>The login page over HTTP (needs the started site): users of stubs/LoginService/usuarios.txt and EasySeguridad.</summary>
    public class LoginTests
    {
        /// <summary>
        /// The hrefs that the menu of a logged-in user must show, checked one by one.
        /// </summary>
        static readonly string[] Menu = { "Formulario_web16.aspx", "FormProcesados.aspx", "CatalogoTipoMovimiento.aspx", "Formulario_web17.aspx",
            "FrmOficinaLicencia.aspx", "formActualizarMovimientos.aspx", "formCrearReporteDetalle.aspx", "Reporteria_ARCSA.aspx",
            "Formulario_web18.aspx", "reporteRegistradas_ARCSA.aspx" };

        [Fact]
        public void LaDireccionRaizAbreElLogin() => Assert.Contains("txtClave", new Site().Get(""));

        [Fact]
        public void UnUsuarioListadoEntraYVeElMenu()
        {
            Answer r = new Site().Login("jperez", "Clave123");
            Assert.Contains("Formulario_web16.aspx", r.Url);
            foreach (string page in Menu) Assert.Contains("href=\"" + page + "\"", r.Html);
        }

        [Fact]
        public void UnaClaveErradaSeRechazaSinSesion()
        {
            Site site = new Site();
            Answer r = site.Login("jperez", "ClaveMala");
            Assert.Contains("Login.aspx", r.Url);
            Assert.Contains("Usuario o clave incorrectos", r.Html);
            // With nobody logged in (or the session expired), a page and its postback lead back to the login page.
            Assert.Contains("Login.aspx", site.GetAnswer("Formulario_web16.aspx").Url);
            // The page HTML comes from a separate logged-in session. Its postback, sent from the
            // session without a login, still answers 200 but ends on Login.aspx.
            string html = new Site().Login("jperez", "Clave123").Html;
            Answer p = site.PostBack(html, "Formulario_web16.aspx", "ASPxButton1");
            Assert.Equal(System.Net.HttpStatusCode.OK, p.Status);
            Assert.Contains("Login.aspx", p.Url);
        }

        [Fact]
        public void UnUsuarioSinPermisoREPSeRechaza()
        {
            Answer r = new Site().Login("psalazar", "Clave456");
            Assert.Contains("Login.aspx", r.Url);
            Assert.Contains("no tiene permiso", r.Html);
        }
    }
}
