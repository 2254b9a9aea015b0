/*
 * Manages accounting periods. A grid lists each period with its open or closed state and lets the
 * user edit an open period's description. A popup form creates a new period from a chosen month
 * and year. The period list is read from LogicaNegocioAdministracion on full requests and kept in
 * Session, so grid callbacks can rebind without a new query. Every save goes through the business
 * object; the grid's own update is then cancelled and the list reloaded. Outcomes appear in one
 * message popup that ShowPopupMessage fills and btnOK_cerraralert hides.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using DevExpress.Web;
using DevExpress.Web.Data;
using conexion.Entidades;
using System.Windows.Forms;

using System.ComponentModel.Design;

using System.Drawing;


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


namespace DXWebApplication
{
    public partial class Formulario_web16 : System.Web.UI.Page
    {
        /// <summary>
        /// A new page object is created for each request, so this business-layer instance lives for
        /// a single request only.
        /// </summary>
        logicaDatos.LogicaNegocioAdministracion administracion = new logicaDatos.LogicaNegocioAdministracion();
        /// <summary>
        /// grdPeriodos_InitNewRow sets this to true and grdPeriodos_StartRowEditing sets it to
        /// false. It records which edit path the grid entered during this request.
        /// </summary>
        protected bool IsNewRow;

        protected void Page_Load(object sender, EventArgs e)
        {
            {
                // IsCallback is false both on the first load and on full postbacks. Both of those
                // re-read the periods and refill the two combos; DevExpress callbacks go to the
                // cached branch instead.
                if (!IsCallback)
                {
                    this.cargarInformacion();
                    this.LoadMesesComboBox();
                    this.LoadAniosComboBox();

                }
                else
                {
                    // The grid needs a data source on every callback, for paging, sorting and
                    // editing. The Session copy written by cargarInformacion avoids a new query;
                    // if the session has lost it, nothing is bound.
                    if (Session["periodos"] != null)
                    {
                        grdPeriodos.DataSource = (Session["periodos"] as List<PeriodosModel>);
                        grdPeriodos.DataBind();
                    }
                }
            }
        }


        private void cargarInformacion()
        {
            // The periods are read once into a list. That same list is stored in Session for later
            // callbacks and bound to the grid.
            List<PeriodosModel> listperiodo = administracion.obtenerPeriodos().ToList();
            Session["periodos"] = listperiodo;

            grdPeriodos.DataSource = listperiodo;
            grdPeriodos.DataBind();
        }


        private void LoadMesesComboBox()
        {
            // Month values are two-digit strings so that btOK_Click can append them to the year
            // and get a six-digit code. The names are the text the user sees.
            List<object> meses = new List<object>
        {
            new { MesNumero = "01", MesNombre = "Enero" },
            new { MesNumero = "02", MesNombre = "Febrero" },
            new { MesNumero = "03", MesNombre = "Marzo" },
            new { MesNumero = "04", MesNombre = "Abril" },
            new { MesNumero = "05", MesNombre = "Mayo" },
            new { MesNumero = "06", MesNombre = "Junio" },
            new { MesNumero = "07", MesNombre = "Julio" },
            new { MesNumero = "08", MesNombre = "Agosto" },
            new { MesNumero = "09", MesNombre = "Septiembre" },
            new { MesNumero = "10", MesNombre = "Octubre" },
            new { MesNumero = "11", MesNombre = "Noviembre" },
            new { MesNumero = "12", MesNombre = "Diciembre" }
        };

            cbmeses.DataSource = meses;
            cbmeses.ValueField = "MesNumero";
            cbmeses.TextField = "MesNombre";
            cbmeses.DataBind();
        }


        private void LoadAniosComboBox()
        {
            // Only the server's current year and the next one are offered, e.g. 2025 and 2026.
            // Value and text are the same string.
            int anioActual = DateTime.Now.Year;
            List<object> anios = new List<object>
    {
        new { AnioNumero = anioActual.ToString(), AnioTexto = anioActual.ToString() },
        new { AnioNumero = (anioActual + 1).ToString(), AnioTexto = (anioActual + 1).ToString() }
    };
            cbAnios.DataSource = anios;
            cbAnios.ValueField = "AnioNumero";
            cbAnios.TextField = "AnioTexto";
            cbAnios.DataBind();
        }



        protected void ddlEditMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The mode is parsed from a constant, so the grid switches to PopupEditForm whatever
            // is selected. Since that mode is never Batch, the following line always leaves
            // command column 0 visible.
            GridViewEditingMode mode = (GridViewEditingMode)Enum.Parse(typeof(GridViewEditingMode), "PopupEditForm");
            grdPeriodos.SettingsEditing.Mode = mode;
            (grdPeriodos.Columns[0] as GridViewCommandColumn).Visible = !Object.Equals(mode, GridViewEditingMode.Batch);
        }



        protected void prepararData(object sender, DevExpress.Web.ASPxGridViewTableDataCellEventArgs e)
        {
            // This runs for every data cell, but only the per_estado column is reformatted.
            if (e.DataColumn.FieldName == "per_estado")
            {
                string cellvalue = e.CellValue?.ToString();

                // 'A' is shown as green Abierto and 'C' as red Cerrado. A null or any other value
                // keeps its raw text.
                if (cellvalue == "A")
                {
                    e.Cell.Text = "Abierto";
                    e.Cell.ForeColor = System.Drawing.Color.Green;
                }
                else if (cellvalue == "C")
                {
                    e.Cell.Text = "Cerrado";
                    e.Cell.ForeColor = System.Drawing.Color.Red;
                }

            }
        }



        protected void grdPeriodos_CommandButtonInitialize(object sender, ASPxGridViewCommandButtonEventArgs e)
        {
            // Only the Edit button is affected. A row whose per_estado is 'C' loses it, so closed
            // periods cannot be edited from the grid.
            if (e.ButtonType == ColumnCommandButtonType.Edit)
            {
                // Obten el valor del campo específico en la fila actual
                string fieldValue = (string)grdPeriodos.GetRowValues(e.VisibleIndex, "per_estado");

                // Verifica el valor del campo y decide si el botón de edición debe ser visible o no
                if (fieldValue == "C")
                {
                    e.Visible = false; // Oculta el botón de edición
                }
            }
        }

        protected void btnNuevo_Click(object sender, EventArgs e)
        {
            // This opens the grid's new-row editor, which raises grdPeriodos_InitNewRow to fill in
            // the defaults.
            grdPeriodos.AddNewRow();
        }


        protected void grdPeriodos_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
        {
            IsNewRow = true;
            // The defaults come from the server clock. The month is a number (e.g. 3, not "03"),
            // the year has four digits, and the description starts empty.
            e.NewValues["per_mes"] = DateTime.Now.Month;
            e.NewValues["per_anio"] = DateTime.Now.Year;
            e.NewValues["per_descripcion"] = string.Empty; 

        }

        protected void grdPeriodos_StartRowEditing(object sender, DevExpress.Web.Data.ASPxStartRowEditingEventArgs e)
        {
            IsNewRow = false;
        }

        protected void btnGuardar(object sender, CommandEventArgs e)
        {
            // The editor is closed without the grid saving anything itself. The rebind then shows
            // the rows of the current data source.
            grdPeriodos.CancelEdit();
            grdPeriodos.DataBind();
        }

        protected void btnCancelar(object sender, CommandEventArgs e)
        {
            grdPeriodos.CancelEdit();
        }



        /// <summary>
        /// Only a period that exists and is still in state 'A' is written. Only its code and
        /// description are passed to UpdateInsertPeriodo.
        /// </summary>
        protected void grdProductos_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
        {

            

            // Convert.ToInt32 turns a null string into 0. A missing per_codigo therefore gives
            // code 0, which ends in the not-found message unless a period with code 0 exists.
            int per_codigo = Convert.ToInt32(e.NewValues["per_codigo"]?.ToString());
            string per_descripcion = e.NewValues["per_descripcion"]?.ToString();

            // The check queries the business layer again rather than the Session list, so a period
            // closed after the page loaded is refused.
            if (administracion.obtenerPeriodos().ToList().Any(p => p.per_codigo == per_codigo && p.per_estado =="A"))
            {
                PeriodosModel pe = new PeriodosModel()
                {
                    per_codigo = per_codigo,
                    per_descripcion = per_descripcion
                };
                if (administracion.UpdateInsertPeriodo(pe))
                {
                    ShowPopupMessage("El Periodo fue actualizado correctamente", "Correcto");
                }
                else
                {
                    ShowPopupMessage("Atención hubo problema al agregar al nuevo producto", "Error");
                }
            }
            else
            {
                ShowPopupMessage("El producto no existe.", "Informativo");
            }
            // Cancelling keeps the grid from applying NewValues to its in-memory source.
            // CancelEdit closes the editor, and cargarInformacion refreshes both Session and the
            // grid with the stored data.
            e.Cancel = true;
            grdPeriodos.CancelEdit();
            cargarInformacion();
        }

        protected void btOK_ClicKcLOSE(object sender, EventArgs e)
        {

            // This only hides the new-period popup; nothing typed into it is saved.
            ASPxPopupControl1.ShowOnPageLoad = false;
        }

        /// <summary>
        /// Builds a new period in state 'A' from the popup inputs. Example: month "03" and year
        /// "2025" give per_mes 3, per_anio 2025 and per_codigo 202503.
        /// </summary>
        protected void btOK_Click(object sender, EventArgs e)
        {
           
            var valorMes = cbmeses?.Value?.ToString();
            // Convert.ToInt32 returns 0 for a null string, so an empty selection does not throw
            // here. Emptiness is checked further down.
            int per_mes = Convert.ToInt32(valorMes);
            var mestext = cbmeses.SelectedItem?.Text;

            var valorAnio = cbAnios?.Value?.ToString();
            int per_anio = Convert.ToInt32(valorAnio);

            string per_descripcion = tb_descripcion.Text;

            string anioy = "";
            int per_codigos = 0;
            // The code is built only when both parts are present; otherwise per_codigos stays 0.
            if (string.IsNullOrEmpty(valorMes) || string.IsNullOrEmpty(valorAnio))
            {
                ASPxPopupControl1.ShowOnPageLoad = false;
                ShowPopupMessage("Debe seleccionar un mes y un año.", "Informativo");
            }
            else 
            {
                anioy = valorAnio + valorMes;
                per_codigos = Convert.ToInt32(anioy);
            }
                


            string per_estado = "A";



            // When the month or year is missing, this branch runs as well. Its ShowPopupMessage
            // call overwrites the label set above, so the "Faltan datos" text is what appears. A
            // blank description also stops here.
            if (string.IsNullOrEmpty(valorMes) || string.IsNullOrEmpty(valorAnio) || string.IsNullOrEmpty(per_descripcion))
            {
                ASPxPopupControl1.ShowOnPageLoad = false;
                ShowPopupMessage("Faltan datos por ingresar o seleccionar para agregar un nuevo periodo.", "Informativo");
                
            }else if (!administracion.obtenerPeriodos().ToList().Any(m => m.per_codigo == per_codigos && m.per_mes == per_mes && m.per_anio == per_anio))
            {
                // This point is reached only when no stored period matches this code, month and
                // year together. The creator comes from Session["usuariologin"], and ToString
                // throws if that entry is missing.
                PeriodosModel pe = new PeriodosModel()
                {
                    per_codigo = per_codigos,
                    per_mes = per_mes,
                    per_anio = per_anio,
                    per_mes_nombre = mestext,
                    per_descripcion = per_descripcion,
                    per_estado = per_estado,
                    per_usuario_creacion = Session["usuariologin"].ToString()
                };
                // grdProductos_RowUpdating also calls UpdateInsertPeriodo. Whether the call
                // returns true or false, the form popup is closed and the outcome reported.
                if (administracion.UpdateInsertPeriodo(pe))
                {
                    ASPxPopupControl1.ShowOnPageLoad = false;
                    ShowPopupMessage("El periodo fue agregado correctamente", "Correcto");
                    
                }
                else
                {
                    ASPxPopupControl1.ShowOnPageLoad = false;
                    ShowPopupMessage("Atención hubo problema al agregar al nuevo periodo", "Error");
                    
                }

            }
            else
            {
                ASPxPopupControl1.ShowOnPageLoad = false;
                ShowPopupMessage("El periodo ya existe", "Error");
                
            }
        }


        /// <summary>
        /// ShowOnPageLoad makes the popup open when this response renders. It stays open until
        /// btnOK_cerraralert clears the flag.
        /// </summary>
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

        protected void grdPeriodos_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
        {
            // This handler runs for each rendered row; header, group and other non-data rows are
            // skipped.
            if (e.RowType != GridViewRowType.Data) return;

            var statusValue = e.GetValue("per_estado")?.ToString(); 
            // ShowEditButton belongs to the command column, not to the row. Once any non-'A' row
            // is prepared, the column keeps the value false.
            if (statusValue != "A")
            {
                ((sender as ASPxGridView).Columns[0] as GridViewCommandColumn).ShowEditButton = false;
            }

        }


        /// <summary>
        /// This handler generates no file. It refuses to open the new-period form while any period
        /// is in state 'A'; otherwise it shows the form through ShowPopupMessageNewPeriodo.
        /// </summary>
        protected void bntGenerarExcel(object sender, EventArgs e)
        {
            var ListPeriodo = administracion.obtenerPeriodos().ToList();

            bool tieneestado = ListPeriodo.Any(p => p.per_estado == "A" );

            if (tieneestado)
            {
                ShowPopupMessage("No puedes crear un nuevo periodo, ya existe un periodo abierto.", "Informativo");
            }
            else
            {
                // Continúa con la lógica para agregar un nuevo periodo
                ShowPopupMessageNewPeriodo();
            }
            
        }

        private void ShowPopupMessageNewPeriodo()
        {
            
            // The form popup opens on the next render. btOK_Click saves its contents and
            // btOK_ClicKcLOSE hides it.
            ASPxPopupControl1.ShowOnPageLoad = true; // Muestra el PopupControl
        }


    }
}
