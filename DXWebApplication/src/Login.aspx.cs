/*
 * Signs a user in when the button is clicked: the typed password is checked by a SOAP service
 * through a WCF channel, then the security data layer must return the employee and at least one
 * permission before the short name is put in session and the browser is sent on.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using conexion;

namespace DXWebApplication
{
    public partial class Login : System.Web.UI.Page
    {
        /// <summary>
        /// Checks the password with the sign-in service (endpoint "WSEasyLoginSoap" in Web.config), then the user
        /// and its permission for the application REP in the security database.
        /// </summary>
        protected void btnIngresar_Click(object sender, EventArgs e)
        {
            // Cleared first, so a failed attempt leaves nobody signed in; each failing branch
            // below returns before the key is set again.
            Session.Remove("usuariologin");
            string usuario = txtUsuario.Text.Trim();
            bool valido;
            try
            {
                using (ChannelFactory<wsLogin.WSEasyLoginSoap> fabrica = new ChannelFactory<wsLogin.WSEasyLoginSoap>("WSEasyLoginSoap"))
                {
                    valido = fabrica.CreateChannel().Authenticate(new wsLogin.AuthenticateRequest(usuario, txtClave.Text)).AuthenticateResult;
                }
            }
            catch (Exception ex)
            {
                lblMensaje.Text = "No se pudo validar el usuario: " + ex.Message;
                return;
            }
            if (!valido)
            {
                lblMensaje.Text = "Usuario o clave incorrectos.";
                return;
            }
            logicaDatos.LogicaSeguridad seguridad = new logicaDatos.LogicaSeguridad();
            UsuariosModel empleado = seguridad.ObtenerDatosEmpleado(usuario);
            // Permissions are fetched only for a known employee; the check below treats a null
            // list and an empty one alike as no access.
            List<AtribucionesModel> atribuciones = empleado == null ? null : seguridad.ObtenerAtribuciones(usuario, "");
            if (empleado == null || atribuciones == null || atribuciones.Count == 0)
            {
                lblMensaje.Text = "El usuario no tiene permiso para esta aplicación.";
                return;
            }
            Session["usuariologin"] = empleado.nombrecorto;
            Response.Redirect("Formulario_web16.aspx");
        }
    }
}
