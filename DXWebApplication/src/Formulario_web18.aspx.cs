/*
 * Produces two reports for a period chosen in cbxPeriodo, whose items come from
 * PeriodosCerradosAnio. A header report fills grdReporteCabecera and a detail report fills
 * grdCrearRepDetalle; both come from logicaNegocioARCSA, and each can be downloaded as an Excel
 * file. Each action requires a selection and splits the combo value on '-' into month and year
 * before querying. The view actions cache their rows in Session so callbacks can rebind the grids.
 * The export actions query again and write the file into the response.
 */
using System;
using System.Collections.Generic;
using System.Web;
using DevExpress.Web;
using DevExpress.Web.Data;
using conexion.Entidades;
using System.Windows.Forms;

using System.ComponentModel.Design;



using System.Web.Security;
using System.Web.UI;
using System.Security;
using System.Security.Principal;
using System.Security.AccessControl;

using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.ServiceModel.Channels;

using System.Web.Services;

using System.Web.Configuration;
using DevExpress.XtraPrinting;


namespace DXWebApplication
{
    public partial class Formulario_web18 : System.Web.UI.Page
    {
        /// <summary>
        /// A new page object is created for each request, so this instance lives for one request.
        /// </summary>
        logicaDatos.logicaNegocioARCSA logicaDatosARCSA = new logicaDatos.logicaNegocioARCSA();



        protected void Page_Load(object sender, EventArgs e)
        {
            {
                // The period combo is filled only on first loads and full postbacks. Callbacks
                // rebind just the two report grids.
                if (!IsCallback)
                {
                    this.Periodo();


                }
                else
                {
                    // Each grid is rebound from its own Session entry. An entry that no view
                    // action has written yet is skipped.
                    if (Session["cabecera"] != null)
                    {
                        grdReporteCabecera.DataSource = Session["cabecera"] as List<ReporteCabeceraModel>;
                        grdReporteCabecera.DataBind();
                    }

                    if (Session["detalle"] != null)
                    {
                        grdCrearRepDetalle.DataSource = Session["detalle"] as List<ReporteDetalleModel>;
                        grdCrearRepDetalle.DataBind();
                    }

                }


            }

        }





        private void ShowPopupMessage(string message, string title)
        {
            lblMessage.Text = message;
            PopupMessageBox.HeaderText = title;
            PopupMessageBox.ShowOnPageLoad = true;

        }

        protected void btnOK_cerraralert(object sender, EventArgs e)
        {
            PopupMessageBox.ShowOnPageLoad = false;
        }


        //METODOS
        protected void btnReporteCabecera(object sender, EventArgs e)
        {
            // SelectedIndex -1 means nothing is chosen. Returning early avoids reading Value,
            // which is used below without a null check.
            if (cbxPeriodo.SelectedIndex == -1)
            {
                ShowPopupMessage("Es obligatorio seleccionar un periodo", "ADVERTENCIA");
                return;
            }

            string valorCbx = cbxPeriodo.Value.ToString();
            // The combo value is "month-year", so partes[1] throws if the value has no '-'.
            string[] partes = valorCbx.Split('-');

            string mes = partes[0];
            string anio = partes[1];

            // Example: "05-2024" splits into "05" and "2024", giving mess 5 and annio 2024. A
            // non-numeric part makes Convert.ToInt32 throw a FormatException.
            int mess = Convert.ToInt32(mes);
            int annio = Convert.ToInt32(anio);


            // The numbers are kept in Session beside the cached rows.
            Session["anio"] = annio;
            Session["mes"] = mess;





            // The header query takes the year and month as integers, together with the fixed
            // string "ureporte".
            List<ReporteCabeceraModel> listaCabeceraARCSA = logicaDatosARCSA.reporteCabeceraModel(annio, mess, "ureporte");

            // Cached so that callbacks, through Page_Load, can rebind the grid without running the
            // report again.
            Session["cabecera"] = listaCabeceraARCSA;

            grdReporteCabecera.DataSource = listaCabeceraARCSA;
            grdReporteCabecera.DataBind();

        }


        public void Periodo()
        {
            // The combo lists whatever PeriodosCerradosAnio returns. Its item values must be in
            // the month-year form that the handlers split.
            List<PeriodosActivos> listPeriodos = logicaDatosARCSA.PeriodosCerradosAnio();
            // The key "periodos" is also written by Formulario_web16, with a List<PeriodosModel>.
            // The last page to run decides what the key holds.
            Session["periodos"] = listPeriodos;

            cbxPeriodo.DataSource = listPeriodos;
            cbxPeriodo.DataBind();
        }




        protected void btnReporteDetalle(object sender, EventArgs e)
        {
            // The same selection guard as the header report, so Value is never read when no period
            // is chosen.
            if (cbxPeriodo.SelectedIndex == -1)
            {
                ShowPopupMessage("Es obligatorio seleccionar un periodo", "ADVERTENCIA");
                return;
            }


            string valorCbx = cbxPeriodo.Value.ToString();
            string[] partes = valorCbx.Split('-');

            // The parts stay strings here because VerReporteDetalle takes text rather than
            // integers.
            string mess = partes[0];
            string annio = partes[1];


            // The detail report takes the year first, as the detail export does.
            List<ReporteDetalleModel> ListDetalleARCSA = logicaDatosARCSA.VerReporteDetalle(annio, mess);

            // Cached so that callbacks can rebind the detail grid without querying again.
            Session["detalle"] = ListDetalleARCSA;

            grdCrearRepDetalle.DataSource = ListDetalleARCSA;
            grdCrearRepDetalle.DataBind();


        }

        protected void btnExcelCabecera(object sender, System.EventArgs e)
        {
            // This is checked before the response is taken over, so the warning popup can still
            // render instead of a file.
            if (cbxPeriodo.SelectedIndex == -1)
            {
                ShowPopupMessage("Es obligatorio seleccionar un periodo", "ADVERTENCIA");
                return;
            }



            // The export uses the period chosen in the combo, as btnReporteCabecera reads it: the
            // first part is the month and the second the year.
            string[] partes = cbxPeriodo.Value.ToString().Split('-');
            // Example: "05-2024" gives annio 2024 and mess 5. These are the same numbers
            // btnReporteCabecera passes for that period.
            int annio = Convert.ToInt32(partes[1]);
            int mess = Convert.ToInt32(partes[0]);

            // The report is queried again instead of read from Session, so the file reflects
            // current data. Session["cabecera"] is left unchanged.
            List<ReporteCabeceraModel> listaCabeceraARCSA = logicaDatosARCSA.reporteCabeceraModel(annio, mess, "ureporte");



            grdReporteCabecera.DataSource = listaCabeceraARCSA;
            grdReporteCabecera.DataBind();
            // The grid must be bound before the export, because ExportXlsxToResponse writes the
            // grid's rows as an .xlsx download into the HTTP response.
            grdReporteCabecera.ExportXlsxToResponse(new XlsxExportOptions());






        }


        protected void btnExcelDetalle(object sender, System.EventArgs e)
        {
            // The same selection guard as the other actions, applied before the response is used
            // for the file.
            if (cbxPeriodo.SelectedIndex == -1)
            {
                ShowPopupMessage("Es obligatorio seleccionar un periodo", "ADVERTENCIA");
                return;
            }


            // The export uses the period chosen in the combo: the year is the second part.
            string[] partes = cbxPeriodo.Value.ToString().Split('-');
            string annio = partes[1];
            string mess = partes[0];



            // The detail query receives the year and month as strings, in that order, just as in
            // btnReporteDetalle.
            List<ReporteDetalleModel> ListDetalleARCSA = logicaDatosARCSA.VerReporteDetalle(annio, mess);

            grdCrearRepDetalle.DataSource = ListDetalleARCSA;
            grdCrearRepDetalle.DataBind();
            // The rows bound on the line above are what go into the .xlsx download.
            // Session["detalle"] keeps whatever the last view action stored.
            grdCrearRepDetalle.ExportXlsxToResponse(new XlsxExportOptions());






        }








    }
}
