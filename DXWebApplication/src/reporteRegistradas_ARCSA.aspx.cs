using DevExpress.Web;
using logicaDatos;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DXWebApplication
{
    public partial class Formulario_web12 : System.Web.UI.Page
    {

        logicaNegocioARCSA logicaDatosARCSA = new logicaNegocioARCSA();
        protected void Page_Load(object sender, EventArgs e)
        {
            // On a full load the closed periods are queried. Callbacks rebind the files grid and
            // the combo from Session.
            if (!IsCallback)
            {
                Periodo();
            }
            else 
            {
                if (Session["archivos"] != null)
                {
                    var data = (List< conexion.Entidades.ArchivoArcsaModell>)Session["archivos"];
                    grdArchivosArcsa.DataSource = data;
                    grdArchivosArcsa.DataBind();
                }

                if (Session["periodos"] != null)
                {
                    var data =( List< conexion.Entidades.PeriodosActivos>)Session["periodos"];
                    cbxPeriodo.DataSource =data;
                    cbxPeriodo.DataBind();
                }
            }
        }

        public void Periodo()
        {
            // Only closed periods are offered here, and they are kept in Session for callbacks.
            List<conexion.Entidades.PeriodosActivos> datos = logicaDatosARCSA.PeriodosCerradosAnio();
            Session["periodos"] = datos;
            cbxPeriodo.DataSource = datos;
            cbxPeriodo.DataBind();
        }

        protected void btnVerReporte(object sender, EventArgs e)
        {
            if(cbxPeriodo.SelectedIndex == -1)
            {
                ShowPopupMessage("Por favor, Seleccione un Periodo.");
            }
            else
            {
                string valorCombo = cbxPeriodo.Value.ToString();
                string[] partes = valorCombo.Split('-');
                string mes = partes[0];
                string anio = partes[1];

                int anioInt = Convert.ToInt32(anio);
                int mesInt = Convert.ToInt32(mes);
                // The combo value is split as "month-year". The same value shape applies to both
                // download handlers.
                List<conexion.Entidades.ArchivoArcsaModell> datos = logicaDatosARCSA.ArchivosArcsa(anioInt,mesInt);
                Session["archivos"] = datos;
                grdArchivosArcsa.DataSource = datos;
                grdArchivosArcsa.DataBind();
            }         
        }

        /// <summary>
        /// The page has no message popup: the browser shows the message when the page loads.
        /// </summary>
        private void ShowPopupMessage(string message)
        {
            ClientScript.RegisterStartupScript(GetType(), "aviso", "alert(" + HttpUtility.JavaScriptStringEncode(message, true) + ");", true);
        }

        protected void btnDownloadDet_Click(object sender, EventArgs e)
        {
            if (cbxPeriodo.SelectedIndex == -1)
            {
                ShowPopupMessage("Por favor, Seleccione un Periodo.");
                return;
            }
            string valorCombo = cbxPeriodo.Value.ToString();
            string[] partes = valorCombo.Split('-');
            string mes = partes[0];
            string anio = partes[1];

            int anioInt = Convert.ToInt32(anio);
            int mesInt = Convert.ToInt32(mes);
            List<conexion.Entidades.MetTxtModel> lineas = logicaDatosARCSA.Det_MetModels(anioInt, mesInt);
            // The export lines have their own key: "archivos" keeps the rows that Page_Load rebinds.
            Session["lineasTxt"] = lineas;


            // 1. Obtener la fecha y hora actual
            DateTime ahora = DateTime.Now;
            // The file name is stamped to the second; the file on the server also carries a
            // unique prefix, so two downloads within the same second write different files.
            string fechaHora = ahora.ToString("yyyyMMdd_HHmmss");
            // 2. Crear el nombre del archivo dinámicamente
            string fileName = "Reporte_" + fechaHora + ".txt";
            // MapPath places the file under the current page's folder on the server.
            string filePath = Server.MapPath(Guid.NewGuid().ToString("N") + "_" + fileName);

            // Escribir los datos en el archivo
            try
            {
                using (StreamWriter writer = new StreamWriter(filePath))
                {
                    foreach (var cod in lineas)
                    {
                        // Writes one code per line, and a null code becomes an empty line.
                        writer.WriteLine(cod.codigo ?? "");
                    }
                }
            }
            catch (Exception ex)
            {
                Response.Write("Error al generar el archivo: " + ex.Message);
                return;
            }

            // Servir el archivo para su descarga
            if (File.Exists(filePath))
            {
                Response.Clear();
                Response.ContentType = "text/plain";
                Response.AppendHeader("Content-Disposition", "attachment; filename=" + fileName);
                // The file is read into the response and deleted, so no report file stays behind.
                Response.BinaryWrite(File.ReadAllBytes(filePath));
                File.Delete(filePath);
                // Response.End ends the request, so the lines after this block run only when the
                // file is missing.
                Response.End();
            }
            else
            {
                Response.Write("El archivo no está disponible.");
            }

            // Reached only when the file is missing, since Response.End ends the request.
            ShowPopupMessage("El archivo no está disponible.");
        }

        protected void btnDownloadCab_Click(object sender, EventArgs e)
        {
            if (cbxPeriodo.SelectedIndex == -1)
            {
                ShowPopupMessage("Por favor, Seleccione un Periodo.");
                return;
            }
            string valorCombo = cbxPeriodo.Value.ToString();
            string[] partes = valorCombo.Split('-');
            string mes = partes[0];
            string anio = partes[1];

            int anioInt = Convert.ToInt32(anio);
            int mesInt = Convert.ToInt32(mes);

            List<conexion.Entidades.MetTxtModel> lineas = logicaDatosARCSA.Cab_MetModels(anioInt, mesInt);
            Session["lineasTxt"] = lineas;

            // 1. Obtener la fecha y hora actual
            DateTime ahora = DateTime.Now;
            // The file name is stamped to the second; the file on the server also carries a
            // unique prefix, so two downloads within the same second write different files.
            string fechaHora = ahora.ToString("yyyyMMdd_HHmmss");
            // 2. Crear el nombre del archivo dinámicamente
            string fileName = "Reporte_" + fechaHora + ".txt";
            string filePath = Server.MapPath(Guid.NewGuid().ToString("N") + "_" + fileName);

            // Escribir los datos en el archivo
            try
            {
                using (StreamWriter writer = new StreamWriter(filePath))
                {
                    foreach (var cod in lineas)
                    {
                        // Writes one code per line, and a null code becomes an empty line.
                        writer.WriteLine(cod.codigo ?? "");
                    }
                }
            }
            catch (Exception ex)
            {
                Response.Write("Error al generar el archivo: " + ex.Message);
                return;
            }

            // Servir el archivo para su descarga
            if (File.Exists(filePath))
            {
                Response.Clear();
                Response.ContentType = "text/plain";
                Response.AppendHeader("Content-Disposition", "attachment; filename=" + fileName);
                // The file is read into the response and deleted, so no report file stays behind.
                Response.BinaryWrite(File.ReadAllBytes(filePath));
                File.Delete(filePath);
                // Response.End ends the request, so the lines after this block run only when the
                // file is missing.
                Response.End();
            }
            else
            {
                Response.Write("El archivo no está disponible.");
            }

            // Reached only when the file is missing, since Response.End ends the request.
            ShowPopupMessage("El archivo no está disponible.");
        }
        
    }
}
