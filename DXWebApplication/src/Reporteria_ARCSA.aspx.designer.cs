namespace DXWebApplication
{
    public partial class Formulario_web11
    {
        protected global::DevExpress.Web.ASPxComboBox cbxPeriodo;
        protected global::DevExpress.Web.ASPxCallbackPanel ASPxCallbackPanel2;
        protected global::DevExpress.Web.PanelContent PanelContent1;
        protected global::DevExpress.Web.ASPxGridView grdMovimientosMesAnterior;
        protected global::DevExpress.Web.ASPxCallbackPanel ASPxCallbackPanel1;
        protected global::DevExpress.Web.PanelContent PanelContent3;
        protected global::DevExpress.Web.ASPxGridView grdReporteCabecera;
        protected global::DevExpress.Web.ASPxPopupControl PopupMessageBox;
        protected global::DevExpress.Web.ASPxLabel lblMessage;
        protected global::DevExpress.Web.ASPxButton id_btnOK_cerraralert;
        protected global::DevExpress.Web.ASPxPopupControl ASPxPopupControl1;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel1;
        protected global::DevExpress.Web.ASPxButton ASPxButton1;
        protected global::DevExpress.Web.ASPxPopupControl ASPxPopupControl2;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel2;
        protected global::DevExpress.Web.ASPxButton ASPxButton2;
        protected global::DevExpress.Web.ASPxLoadingPanel loadingPanel;
    }
}
