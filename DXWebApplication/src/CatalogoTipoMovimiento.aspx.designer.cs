namespace DXWebApplication
{
    public partial class Formulario_web14
    {
        protected global::DevExpress.Web.ASPxButton btShowModal;
        protected global::DevExpress.Web.ASPxCallbackPanel ASPxCallbackPanel1;
        protected global::DevExpress.Web.PanelContent PanelContent3;
        protected global::DevExpress.Web.ASPxGridView grdTiposMovimientos;
        protected global::DevExpress.Web.ASPxPopupControl PopupNewProducto;
        protected global::DevExpress.Web.ASPxPanel Panel1;
        protected global::DevExpress.Web.ASPxValidationSummary vsValidationSummary1;
        protected global::DevExpress.Web.ASPxFormLayout ASPxFormLayout1;
        protected global::DevExpress.Web.ASPxTextBox txt_mov_codigo;
        protected global::DevExpress.Web.ASPxTextBox txt_mov_arcsa;
        protected global::DevExpress.Web.ASPxTextBox txt_descripcion;
        protected global::DevExpress.Web.ASPxButton btOK;
        protected global::DevExpress.Web.ASPxButton btCancel;
        protected global::DevExpress.Web.ASPxPopupControl PopupMessageBox;
        protected global::DevExpress.Web.ASPxLabel lblMessage;
        protected global::DevExpress.Web.ASPxButton id_btnOK_cerraralert;
    }
}
