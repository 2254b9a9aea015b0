namespace DXWebApplication
{
    public partial class Formulario_web16
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::DevExpress.Web.ASPxButton btShowModal;

        protected global::DevExpress.Web.ASPxCallbackPanel ASPxCallbackPanel1;

        protected global::DevExpress.Web.PanelContent PanelContent3;

        protected global::DevExpress.Web.ASPxGridView grdPeriodos;

        protected global::DevExpress.Web.ASPxPopupControl PopupMessageBox;

        protected global::DevExpress.Web.ASPxLabel lblMessage;

        protected global::DevExpress.Web.ASPxButton id_btnOK_cerraralert;

        protected global::DevExpress.Web.ASPxPopupControl ASPxPopupControl1;

        protected global::DevExpress.Web.ASPxPanel ASPxPanel1;

        protected global::DevExpress.Web.ASPxValidationSummary ASPxValidationSummary1;

        protected global::DevExpress.Web.ASPxFormLayout ASPxFormLayout2;

        protected global::DevExpress.Web.ASPxComboBox cbmeses;

        protected global::DevExpress.Web.ASPxComboBox cbAnios;

        protected global::DevExpress.Web.ASPxTextBox tb_descripcion;

        protected global::DevExpress.Web.ASPxButton ASPxButton1;

        protected global::DevExpress.Web.ASPxButton ASPxButton2;
    }
}
