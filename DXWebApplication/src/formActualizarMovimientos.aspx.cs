/*
 * Lets the user pick an active period, view the movements stored for it, load movements for it
 * after confirming, change a movement's date in the grid and export the period, all through
 * logicaNegocioARCSA. The period list and the shown movements are cached in Session and rebound on
 * every callback. Viewing and loading both write the chosen year and month to Session["anio"] and
 * Session["mes"]. The confirm handler and the refresh after a grid edit read them from there, so
 * one of those two buttons must run first. Results appear in PopupMessageBox, while the load
 * question uses ASPxPopupControl1.
 */
using conexion.Entidades;
using logicaDatos;
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace DXWebApplication
{
    public partial class Formulario_web1 : System.Web.UI.Page
    {
        /// <summary>
        /// Period combo values are read as "month-year" strings split on '-'. Every handler that
        /// splits assumes at least one '-', or IdPeriodo[1] throws.
        /// </summary>
        private logicaNegocioARCSA logicaDatosARCSA = new logicaNegocioARCSA();
       
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsCallback)
            {
                Periodo();
                return;
            }

            // These are direct casts, so an entry of another type under either key throws
            // InvalidCastException instead of being skipped.
            if (Session["movimientos"] != null)
            {
                grdCargarMov.DataSource = (List<MovimientosModel>)Session["movimientos"];
                grdCargarMov.DataBind();
            }

            if (Session["periodos"] != null)
            {
                
                cbxPeriodo.DataSource = (List<PeriodosActivos>)Session["periodos"];
                cbxPeriodo.DataBind();
            }

        }

        public void Periodo()
        {
            // This runs only on non-callback requests. The Session copy lets later callbacks
            // rebind the combo without querying again.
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
        /// Shows the second popup, which asks for confirmation before a load. Its button is handled
        /// by btnOK_CargarMov.
        /// </summary>
        private void ShowPopupMessagePregunta(string message, string title) {
            ASPxLabel1.Text = message;
            ASPxPopupControl1.HeaderText = title;
            ASPxPopupControl1.ShowOnPageLoad = true;
        }
        /// <summary>
        /// Runs once the user confirms the load. Year and month come from Session, as
        /// btnCargarMovimientos set them, and Convert.ToInt32 turns a missing entry into 0. The
        /// loaded list replaces the cached movements, so later callbacks show it.
        /// </summary>
        protected void btnOK_CargarMov(object sender, EventArgs e) {
            ASPxPopupControl1.ShowOnPageLoad = false;
            ASPxButton1.Visible = false;
            int año = Convert.ToInt32(Session["anio"]);
            int mes = Convert.ToInt32(Session["mes"]);
            List<MovimientosModel> movimientos = logicaDatosARCSA.CargarMovimientos(año, mes,3000);
            Session["movimientos"] = movimientos;
            grdCargarMov.DataSource = movimientos;
            grdCargarMov.DataBind();
            this.ShowPopupMessage("Movimientos Cargados Correctamente", "AVISO");
        }

        /// <summary>
        /// Only the year of the combo value is passed to UpDateFechaMovModel, together with the key
        /// mov_codigo. DateTime.Parse uses the server culture, so the grid's date text must match it.
        /// </summary>
        protected void grdProductos_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
        {
            
            // cbxPeriodo.Value must be set here, because a null value throws on ToString.
            string[] IdPeriodo = cbxPeriodo.Value.ToString().Split('-');
            String mesid = IdPeriodo[0];
            String anioid = IdPeriodo[1];
            Convert.ToInt32(mesid);
            int año = Convert.ToInt32(anioid);
            // The row key identifies the movement, and only fecha_mov is read from the edited
            // values.
            int mov_codigo = int.Parse(e.Keys["mov_codigo"].ToString());
            DateTime fecha_mov = DateTime.Parse(e.NewValues["fecha_mov"].ToString());
            if (logicaDatosARCSA.UpDateFechaMovModel(fecha_mov, año, mov_codigo)) {
                this.ShowPopupMessage("Actualizado correctamente.", "Informativo");
            } else {
                this.ShowPopupMessage("No se actualizo.", "Advertencia");
            }
            // Cancelling keeps the grid from applying the edit to its own source. The rows are
            // then queried again for the period held in Session.
            e.Cancel = true;
            grdCargarMov.CancelEdit();
            int año1 = Convert.ToInt32(Session["anio"]);
            int mes1 = Convert.ToInt32(Session["mes"]);
            // This refreshed list is not stored in Session["movimientos"], so a later callback
            // rebinds the list cached before the edit.
            List<MovimientosModel> movimientos = logicaDatosARCSA.consultarMovimientos(año1, mes1);
            grdCargarMov.DataSource = movimientos;
            grdCargarMov.DataBind();
        }
        protected void btnVerMovimientos(object sender, EventArgs e) {
            // SelectedIndex is -1 while no period is chosen. The load and export handlers repeat
            // the same guard.
            if (cbxPeriodo.SelectedIndex == -1) {
                ShowPopupMessage("Es obligatorio seleccionar un periodo", "ADVERTENCIA");
                return;
            } else {
                string[] IdPeriodo = cbxPeriodo.Value.ToString().Split('-');
                String mesid = IdPeriodo[0];
                String anioid = IdPeriodo[1];
                int mes = Convert.ToInt32(mesid);
                int año = Convert.ToInt32(anioid);
                // Queries movements already stored for the period. Loading new ones is done by
                // btnCargarMovimientos together with btnOK_CargarMov.
                List<MovimientosModel> movimientos = logicaDatosARCSA.consultarMovimientos(año, mes);
                Session["movimientos"] = movimientos;
                // Later handlers pass Session["anio"] as the first argument. For example, "3-2024"
                // stores anio=2024 and mes=3.
                Session["anio"] = año;
                Session["mes"] = mes;
                grdCargarMov.DataSource = movimientos;
                grdCargarMov.DataBind();
            }
        }

        protected void btnCargarMovimientos(object sender, EventArgs e) {
            if (cbxPeriodo.SelectedIndex == -1) {
                ShowPopupMessage("Es obligatorio seleccionar un periodo", "ADVERTENCIA");
                return;
            } else {
                string selectedItemPeriodo = cbxPeriodo.Value.ToString();
                string[] IdPeriodo = selectedItemPeriodo.Split('-');
                String mesid = IdPeriodo[0];
                String anioid = IdPeriodo[1];
                int mes = Convert.ToInt32(mesid);
                int año = Convert.ToInt32(anioid);

                // Nothing is loaded yet. The period is saved for btnOK_CargarMov, and the question
                // popup shows the raw combo value, e.g. "3-2024".
                Session["anio"] = año;
                Session["mes"] = mes;
                ShowPopupMessagePregunta("Esta seguro que quiere cargar los movimentos: " + selectedItemPeriodo, "Aviso");
            }
        }
        protected void btnExportar_Click(object sender, EventArgs e) {
            if (cbxPeriodo.SelectedIndex == -1) {
                ShowPopupMessage("Es obligatorio seleccionar un periodo", "ADVERTENCIA");
                return;
            } else {
                // The query uses the period chosen in the combo: the year is the second part.
                string[] IdPeriodo = cbxPeriodo.Value.ToString().Split('-');
                int año = Convert.ToInt32(IdPeriodo[1]);
                int mes = Convert.ToInt32(IdPeriodo[0]);
                // The export queries again for the combo's period instead of using the cached
                // list. It changes neither Session["movimientos"] nor anio and mes.
                List<MovimientosModel> movimientos = logicaDatosARCSA.consultarMovimientos(año, mes);
                grdCargarMov.DataSource = movimientos;
                grdCargarMov.DataBind();
                // Writes the freshly bound rows as an .xlsx file to the response.
                grdCargarMov.ExportXlsxToResponse(new DevExpress.XtraPrinting.XlsxExportOptions());
            }

           

        }
        protected void ddlEditMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The mode comes from the fixed name "PopupEditForm", not from the selection, so the
            // command column at index 0 is made visible.
            DevExpress.Web.GridViewEditingMode editMode = (DevExpress.Web.GridViewEditingMode)Enum.Parse(typeof(DevExpress.Web.GridViewEditingMode), "PopupEditForm");
            grdCargarMov.SettingsEditing.Mode = editMode;
            ((DevExpress.Web.GridViewCommandColumn)grdCargarMov.Columns[0]).Visible = !object.Equals(editMode, DevExpress.Web.GridViewEditingMode.Batch);
        }


    }
}
