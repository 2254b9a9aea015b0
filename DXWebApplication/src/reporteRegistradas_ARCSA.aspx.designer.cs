namespace DXWebApplication
{
    public partial class Formulario_web12
    {
        protected global::DevExpress.Web.ASPxComboBox cbxPeriodo;
        protected global::DevExpress.Web.ASPxCallbackPanel ASPxCallbackPanel2;
        protected global::DevExpress.Web.PanelContent PanelContent1;
        protected global::DevExpress.Web.ASPxGridView grdArchivosArcsa;
    }
}
