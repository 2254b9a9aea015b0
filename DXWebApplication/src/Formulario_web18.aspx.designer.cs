namespace DXWebApplication
{
    public partial class Formulario_web18
    {
        protected global::DevExpress.Web.ASPxComboBox cbxPeriodo;

        protected global::DevExpress.Web.ASPxCallbackPanel ASPxCallbackPanel1;

        protected global::DevExpress.Web.PanelContent PanelContent3;

        protected global::DevExpress.Web.ASPxGridView grdReporteCabecera;

        protected global::DevExpress.Web.ASPxCallbackPanel ASPxCallbackPanel2;

        protected global::DevExpress.Web.PanelContent PanelContent1;

        protected global::DevExpress.Web.ASPxGridView grdCrearRepDetalle;

        protected global::DevExpress.Web.ASPxPopupControl PopupMessageBox;

        protected global::DevExpress.Web.ASPxLabel lblMessage;

        protected global::DevExpress.Web.ASPxButton id_btnOK_cerraralert;

        protected global::DevExpress.Web.ASPxPopupControl ASPxPopupControl1;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel1;

        protected global::DevExpress.Web.ASPxLoadingPanel loadingPanel;
    }
}
