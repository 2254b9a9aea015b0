namespace DXWebApplication
{
    public partial class Formulario_web17
    {
        protected global::DevExpress.Web.ASPxCallbackPanel ASPxCallbackPanel1;

        protected global::DevExpress.Web.PanelContent PanelContent3;

        protected global::DevExpress.Web.ASPxGridView grdParamEmpresa;

        protected global::DevExpress.Web.ASPxPopupControl PopupMessageBox;

        protected global::DevExpress.Web.ASPxLabel lblMessage;

        protected global::DevExpress.Web.ASPxButton id_btnOK_cerraralert;
    }
}
