namespace DXWebApplication
{
    public partial class Login
    {
        protected global::DevExpress.Web.ASPxTextBox txtUsuario;

        protected global::DevExpress.Web.ASPxTextBox txtClave;

        protected global::DevExpress.Web.ASPxButton btnIngresar;

        protected global::DevExpress.Web.ASPxLabel lblMensaje;
    }
}
