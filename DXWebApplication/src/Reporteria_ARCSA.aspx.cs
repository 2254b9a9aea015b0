/*
 * Drives a monthly report workflow around a period combo whose values are read as "month-year". A
 * full request loads the active periods, and callbacks rebind the combo and the two grids from the
 * lists saved in Session under "periodos", "mesAnterior" and "cabecera". Previous-month movements
 * and the header report are queried directly. Creating a report and closing a period take two
 * steps: the button stores the year and month in Session["anio"] and Session["mes"] and opens a
 * confirmation popup, and the popup's OK handler reads them back and calls logicaNegocioARCSA.
 * Results and errors are reported through ShowPopupMessage.
 */
using DevExpress.Web;
using DevExpress.XtraPrinting;
using logicaDatos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DXWebApplication
{
    public partial class Formulario_web11 : System.Web.UI.Page
    {
        logicaNegocioARCSA logicaDatosARCSA = new logicaNegocioARCSA();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any request that is not a callback, including a postback, reloads the periods;
            // callbacks reuse the saved lists so paging and sorting keep their data without new
            // queries.
            if (!IsCallback)
            {
                Periodo();
            }
            else
            {
                if (Session["mesAnterior"] != null)
                {
                    var data = (List<conexion.Entidades.MovimientosMesAnteriorModell>)Session["mesAnterior"];
                    grdMovimientosMesAnterior.DataSource = data;
                    grdMovimientosMesAnterior.DataBind();
                }

                if (Session["cabecera"] != null)
                {
                    var data = (List<conexion.Entidades.ReporteCabeceraModel>)Session["cabecera"];
                    grdReporteCabecera.DataSource = data;
                    grdReporteCabecera.DataBind();
                }

                if (Session["periodos"] != null)
                {
                    var data = (List<conexion.Entidades.PeriodosActivos>)Session["periodos"];
                    cbxPeriodo.DataSource = data;
                    cbxPeriodo.DataBind();
                }
            }
        }

        /// <summary>
        /// Runs for each data cell: cells of cab_saldo_final and cab_movimientos_mes get blue text,
        /// and all others keep the default color.
        /// </summary>
        protected void prepararData(object sender, ASPxGridViewTableDataCellEventArgs e)
        {
            if (e.DataColumn.FieldName == "cab_saldo_final")
            {
                e.Cell.ForeColor = System.Drawing.Color.Blue;
            }
            else if (e.DataColumn.FieldName == "cab_movimientos_mes")
            {
                e.Cell.ForeColor = System.Drawing.Color.Blue;
            }
        }

        public void Periodo()
        {
            // The list is saved before binding so callbacks can rebind the combo without querying
            // again.
            List<conexion.Entidades.PeriodosActivos> datos = logicaDatosARCSA.ConsultarPeriodo();
            Session["periodos"] = datos;
            cbxPeriodo.DataSource = datos;
            cbxPeriodo.DataBind();
        }

        protected void btnValidarMovimientos(object sender, EventArgs e)
        {
            // SelectedIndex -1 means no period is chosen; every button handler that reads the
            // period checks it first.
            if (cbxPeriodo.SelectedIndex == -1)
            {
                ShowPopupMessage("Es obligatorio seleccionar un periodo", "ADVERTENCIA");
            }
            else
            {
                // The combo value is read as "month-year". For example "3-2024" gives month 3
                // and year 2024. A value with no '-' fails on partes[1].
                string valorCombo = cbxPeriodo.Value.ToString();
                string[] partes = valorCombo.Split('-');
                string mes = partes[0];
                string anio = partes[1];

                // Movements come from the month before in the same year, so "3-2024" asks for
                // month 2 of 2024.
                int mesAnterior = Convert.ToInt32(mes) - 1;
                // Month 1 gives 0 here, with the same year, and that value is passed on unchanged.
                int anioInt = Convert.ToInt32(anio);
                List<conexion.Entidades.MovimientosMesAnteriorModell> datos = logicaDatosARCSA.MovimientosMesAnteriors(anioInt, mesAnterior);
                // Saving the list lets Page_Load rebind this grid on later callbacks.
                Session["mesAnterior"] = datos;
                grdMovimientosMesAnterior.DataSource = datos;
                grdMovimientosMesAnterior.DataBind();
            }
        }

        protected void btnVerReporte(object sender, EventArgs e)
        {
            if (cbxPeriodo.SelectedIndex == -1)
            {
                ShowPopupMessage("Es obligatorio seleccionar un periodo", "ADVERTENCIA");
            }
            else
            {
                string valorCombo = cbxPeriodo.Value.ToString();
                string[] partes = valorCombo.Split('-');
                string mes = partes[0];
                string anio = partes[1];

                int anioInt = Convert.ToInt32(anio);
                int mesInt = Convert.ToInt32(mes);
                // Session["usuariologin"] is set: the master page sends a request without it back
                // to the login page.
                string usuario = Session["usuariologin"].ToString();
                // This is the same query btnOK_CargarMov runs, but here without the confirmation
                // step.
                List<conexion.Entidades.ReporteCabeceraModel> datos = logicaDatosARCSA.reporteCabeceraModel(anioInt, mesInt, usuario);
                Session["cabecera"] = datos;
                grdReporteCabecera.DataSource = datos;
                grdReporteCabecera.DataBind();
            }
        }

        /*--------------------PopupMessageBox MENSAJE INFORMATIVO --------------------------*/

        private void ShowPopupMessage(string message, string title)
        {
            lblMessage.Text = message;
            PopupMessageBox.HeaderText = title;
            PopupMessageBox.ShowOnPageLoad = true;
        }
        protected void btnOK_cerraralert(object sender, EventArgs e)
        {
            //ADVERTENCIA
            PopupMessageBox.ShowOnPageLoad = false;
        }
        private void ShowPopupMessagePregunta(string message, string title)
        {
            // Same pattern as ShowPopupMessage, but on ASPxPopupControl1 and ASPxLabel1.
            ASPxLabel1.Text = message;
            ASPxPopupControl1.HeaderText = title;
            ASPxPopupControl1.ShowOnPageLoad = true;
        }

        protected void btnOK_CargarMov(object sender, EventArgs e)
        {
            // The confirmation popup is closed and ASPxButton1 hidden before the query runs.
            ASPxPopupControl1.ShowOnPageLoad = false;
            ASPxButton1.Visible = false;

            // Year and month come from btnCrearReporte, which must run first; Convert.ToInt32
            // turns a missing value into 0.
            int anioInt = Convert.ToInt32(Session["anio"]);
            int mesInt = Convert.ToInt32(Session["mes"]);
            string usuario = Session["usuariologin"].ToString();
            List<conexion.Entidades.ReporteCabeceraModel> data = logicaDatosARCSA.reporteCabeceraModel(anioInt, mesInt, usuario);
            Session["cabecera"] = data;
            grdReporteCabecera.DataSource = data;
            grdReporteCabecera.DataBind();

            // The success message is shown whatever list the query returned, including an empty
            // one.
            ShowPopupMessage("Reporte Creado Correctamente", "AVISO");
        }

        //CERRAR PERIODO
        private void ShowPopupMessageCerrarPeriodo(string message, string title)
        {
            // Same pattern as ShowPopupMessage, but on ASPxPopupControl2 and ASPxLabel2.
            ASPxLabel2.Text = message;
            ASPxPopupControl2.HeaderText = title;
            ASPxPopupControl2.ShowOnPageLoad = true;
        }

        protected void btnOK_CerrarPeriodo(object sender, EventArgs e)
        {
            ASPxPopupControl2.ShowOnPageLoad = false;
            ASPxButton2.Visible = false;

            // Values come from btnCerrarPeriodo; when they are missing, Convert.ToInt32 yields 0
            // for both.
            int anioInt = Convert.ToInt32(Session["anio"]);
            int mesInt = Convert.ToInt32(Session["mes"]);
            string usuario = Session["usuariologin"].ToString();
            // The returned flag alone decides which message is shown.
            bool cerrado = logicaDatosARCSA.UpdateCerrarPeriodo(anioInt, mesInt, usuario);
            // The result has its own key: "cabecera" keeps the header rows that Page_Load rebinds.
            Session["cerrado"] = cerrado;
            if (cerrado)
            {
                ShowPopupMessage("PERIODO CERRADO CORRECTAMENTE", "AVISO");
            }
            else
            {
                ShowPopupMessage("Atención no se pudo cerrar el periodo.", "ERROR");
            }
        }

        protected void btnCrearReporte(object sender, EventArgs e)
        {
            if (cbxPeriodo.SelectedIndex == -1)
            {
                ShowPopupMessage("Es obligatorio seleccionar un periodo", "ADVERTENCIA");
            }
            else
            {
                string valorCombo = cbxPeriodo.Value.ToString();
                string[] partes = valorCombo.Split('-');
                string mes = partes[0];
                string anio = partes[1];

                int anioInt = Convert.ToInt32(anio);
                int mesInt = Convert.ToInt32(mes);

                // Stored so the OK handler, which runs in a later request, can read the chosen
                // period.
                Session["anio"] = anioInt;
                Session["mes"] = mesInt;

                // Nothing is generated here; the report is built only when the confirmation's OK
                // handler runs.
                ShowPopupMessagePregunta("Esta seguro que quiere Generar el Reporte de Cabecera de: " + valorCombo, "Aviso");
            }
        }

        protected void btnCerrarPeriodo(object sender, EventArgs e)
        {
            if (cbxPeriodo.SelectedIndex == -1)
            {
                ShowPopupMessage("Es obligatorio seleccionar un periodo", "ADVERTENCIA");
            }
            else
            {
                string valorCombo = cbxPeriodo.Value.ToString();
                string[] partes = valorCombo.Split('-');
                string mes = partes[0];
                string anio = partes[1];

                int anioInt = Convert.ToInt32(anio);
                int mesInt = Convert.ToInt32(mes);

                // Stored for btnOK_CerrarPeriodo, which runs in a later request.
                Session["anio"] = anioInt;
                Session["mes"] = mesInt;

                // The period is closed only after the user confirms in this second popup.
                ShowPopupMessageCerrarPeriodo("Esta seguro que quiere cerrar el periodo? No podra volver Abrir el Periodo Nuevamente", "ADVERTENCIA");
            }
          
        }


        protected void ddlEditMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The mode is parsed from a fixed name, so every selection sets PopupEditForm and
            // shows the command column at index 0.
            GridViewEditingMode selectedMode = (GridViewEditingMode)Enum.Parse(typeof(GridViewEditingMode), "PopupEditForm");

            grdReporteCabecera.SettingsEditing.Mode = selectedMode;
            (grdReporteCabecera.Columns[0] as GridViewCommandColumn).Visible = !Equals(selectedMode, GridViewEditingMode.Batch);
        }
    }
}
