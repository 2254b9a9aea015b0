/*
 * Lets a user pick a period, view its detail report rows, generate the report after a confirmation
 * popup, and export the rows to Excel. On a full request only the period combo is loaded, queried
 * once and cached in session. On a callback, Page_Load rebinds the grid and combo from that cache.
 * Each button splits the combo value "month-year" on '-' and passes the year before the month to
 * the data layer. Generation takes two steps: btnProcesarReporte stores the period in
 * Session["anio"] and Session["mes"] and asks for confirmation, then btnOK_CargarMov reads those
 * keys and builds the report.
 */
using conexion.Entidades;
using logicaDatos;
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace DXWebApplication
{
    public partial class Formulario_web2 : System.Web.UI.Page
    {
        /// <summary>
        /// This one instance supplies the period list and the report view, and builds the report
        /// for every handler on this page.
        /// </summary>
        private logicaNegocioARCSA logicaDatosARCSA = new logicaNegocioARCSA();

        /// <summary>
        /// Same cache pattern as the movements page, but here Session["movimientos"] holds
        /// List&lt;ReporteDetalleModel&gt;. Pages sharing the key must not read each other's cast.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The grid is not bound on a full request; it stays empty until a button fills it.
            if (!IsCallback)
            {
                Periodo();
                return;
            }

            if (Session["movimientos"] != null)
            {
                grdCrearRepDetalle.DataSource = (List<ReporteDetalleModel>)Session["movimientos"];
                grdCrearRepDetalle.DataBind();
            }

            if (Session["periodos"] != null)
            {
                // The "as" cast yields null instead of throwing when the key holds a different
                // list type.
                cbxPeriodo.DataSource = Session["periodos"] as List<PeriodosActivos>;
                cbxPeriodo.DataBind();
            }

        }
        public void Periodo()
        {
            // The result is cached so that later callbacks can rebind the combo without a new
            // query.
            List<PeriodosActivos> PeriodActivos = logicaDatosARCSA.ConsultarPeriodo();
            Session["periodos"] = PeriodActivos;
            cbxPeriodo.DataSource = PeriodActivos;
            cbxPeriodo.DataBind();
        }
        private void ShowPopupMessage(string message, string title) {
            lblMessage.Text = message;
            PopupMessageBox.HeaderText = title;
            PopupMessageBox.ShowOnPageLoad = true;
        }
        protected void btnOK_cerraralert(object sender, EventArgs e) {
            PopupMessageBox.ShowOnPageLoad = false;
        }
        /// <summary>
        /// This uses the second popup and label, separate from the message box, so a question and a
        /// message can be set independently.
        /// </summary>
        private void ShowPopupMessagePregunta(string message, string title) {
            ASPxLabel1.Text = message;
            ASPxPopupControl1.HeaderText = title;
            ASPxPopupControl1.ShowOnPageLoad = true;
        }
        /// <summary>
        /// Session["anio"] and Session["mes"] are the period that btnProcesarReporte stored before
        /// asking for confirmation; the report is built only here, once the user confirms.
        /// </summary>
        protected void btnOK_CargarMov(object sender, EventArgs e) {
            ASPxPopupControl1.ShowOnPageLoad = false;
            // Only this line touches ASPxButton1, so it stays hidden for the rest of this
            // response.
            ASPxButton1.Visible = false;
            // The session keys hold the split string segments. ToString throws if neither the view
            // nor the process handler has run in this session.
            string año = Session["anio"].ToString();
            string mes = Session["mes"].ToString();
            List<ReporteDetalleModel> movimientos = logicaDatosARCSA.CrearReporteDetalleModel(año, mes);
            // The generated rows are cached so grid callbacks rebind to them through Page_Load.
            Session["movimientos"] = movimientos;
            grdCrearRepDetalle.DataSource = movimientos;
            grdCrearRepDetalle.DataBind();
            this.ShowPopupMessage("Reporte Generado Correctamente", "AVISO");
        }

        protected void btnVerReporte(object sender, EventArgs e) {
            // A SelectedIndex of -1 means Value is null, so this check must come before
            // Value.ToString.
            if (cbxPeriodo.SelectedIndex == -1) {
                ShowPopupMessage("Es obligatorio seleccionar un periodo", "ADVERTENCIA");
                return;
            } else {
                // The year is passed first: the second segment, then the first. For example,
                // "3-2024" becomes ("2024", "3").
                string[] IdPeriodo = cbxPeriodo.Value.ToString().Split('-');
                string mesid = IdPeriodo[0];
                string anioid = IdPeriodo[1];
                // Storing the strings here lets btnOK_CargarMov reuse this period after
                // confirmation.
                Session["anio"] = anioid; Session["mes"] = mesid;
                List<ReporteDetalleModel> movimientos = logicaDatosARCSA.VerReporteDetalle(anioid,mesid);
                Session["movimientos"] = movimientos;
                grdCrearRepDetalle.DataSource = movimientos;
                grdCrearRepDetalle.DataBind();
            }
        }
        /// <summary>
        /// Shows the detail rows saved so far and asks for confirmation; cancelling the popup
        /// leaves the report as it was.
        /// </summary>
        protected void btnProcesarReporte(object sender, EventArgs e) {
            if (cbxPeriodo.SelectedIndex == -1) {
                ShowPopupMessage("Es obligatorio seleccionar un periodo", "ADVERTENCIA");
                return;
            } else {
                string selectedItemPeriodo = cbxPeriodo.Value.ToString();
                // IdPeriodo[1] throws if the value has no '-'. For example, "3-2024" gives mesid
                // "3" and anioid "2024".
                string[] IdPeriodo = selectedItemPeriodo.Split('-');
                String mesid = IdPeriodo[0];
                String anioid = IdPeriodo[1];
                Session["anio"] = anioid; Session["mes"] = mesid;
                List<ReporteDetalleModel> movimientos = logicaDatosARCSA.VerReporteDetalle(anioid,mesid);
                Session["movimientos"] = movimientos;
                grdCrearRepDetalle.DataSource = movimientos;
                grdCrearRepDetalle.DataBind();
                // The question shows the raw combo value, such as "3-2024".
                ShowPopupMessagePregunta("Esta seguro que quiere Generar el Reporte Detalle de: " + selectedItemPeriodo, "Aviso");
            }
        }

        protected void ddlEditMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Parsing a fixed string always gives PopupEditForm, so the command column stays
            // visible. The cast throws unless Columns[0] is a GridViewCommandColumn.
            DevExpress.Web.GridViewEditingMode editMode = (DevExpress.Web.GridViewEditingMode)Enum.Parse(typeof(DevExpress.Web.GridViewEditingMode), "PopupEditForm");
            grdCrearRepDetalle.SettingsEditing.Mode = editMode;
            ((DevExpress.Web.GridViewCommandColumn)grdCrearRepDetalle.Columns[0]).Visible = !object.Equals(editMode, DevExpress.Web.GridViewEditingMode.Batch);
        }
        /// <summary>
        /// The export rebinds the grid to the detail rows of the period chosen in the combo, then
        /// streams it as .xlsx.
        /// </summary>
        protected void btnExportar_Click(object sender, EventArgs e) {
            if (cbxPeriodo.SelectedIndex == -1) {
                ShowPopupMessage("Es obligatorio seleccionar un periodo", "ADVERTENCIA");
                return;
            } else {
                string[] IdPeriodo = cbxPeriodo.Value.ToString().Split('-');
                // As in btnVerReporte, the second segment is the year and the first is the month.
                string año = IdPeriodo[1];
                string mes = IdPeriodo[0];
                List<ReporteDetalleModel> movimientos = logicaDatosARCSA.VerReporteDetalle(año, mes);
                grdCrearRepDetalle.DataSource = movimientos;
                grdCrearRepDetalle.DataBind();
                // Session["movimientos"] is not updated here, so later callbacks rebind to
                // whatever list was cached before.
                grdCrearRepDetalle.ExportXlsxToResponse(new DevExpress.XtraPrinting.XlsxExportOptions());
            }
        }
    }
}
