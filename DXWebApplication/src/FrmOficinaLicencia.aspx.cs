/*
 * Lists office licence records in a DevExpress grid and lets the user edit them, refresh the
 * office list and export it to Excel. The list comes from LogicaNegocioAdministracion and is
 * cached in Session["oficinasLicencias"]. A full request reloads it from that class, while
 * callbacks rebind the cached list so the grid has rows to page, sort and edit. Every change,
 * whether a saved row or a refreshed office list, ends by calling cargarInformacion, which reloads
 * the rows and replaces the cached list. Messages go through one popup whose ShowOnPageLoad flag
 * opens it on the next render and is cleared by its OK button.
 */
using DevExpress.Web;
using DevExpress.Web.Data;
using DevExpress.XtraPrinting;
using logicaDatos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;

namespace DXWebApplication
{
    public partial class Formulario_web13 : System.Web.UI.Page
    {
        /// <summary>
        /// One instance per page object, so every request builds its own, and all data access of
        /// the page goes through it.
        /// </summary>
        LogicaNegocioAdministracion administracion = new LogicaNegocioAdministracion();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Callbacks come from the grid and the combo boxes; any other request, including a
            // full postback, queries the rows again.
            if (!IsCallback)
            {
                cargarInformacion();
            }
            else
            {
                // Recuperar los datos de la sesión y enlazarlos al grid.
                if (Session["oficinasLicencias"] != null)
                {
                    // The cached list is bound as is; when the key is missing the grid stays
                    // unbound for this callback.
                    var data = Session["oficinasLicencias"] as List<conexion.Entidades.OficinasLicenciasModel>;
                    grdOficinasLicencias.DataSource = data;
                    grdOficinasLicencias.DataBind();
                }
            }
        }

        /*--------- FUNCIONES PARA LOS DESPLEGABLES ------*/
        private void cargarInformacion()
        {
            // ToList materialises the rows once, so the same list can be both stored in the
            // session and bound.
            var oficinasLicencias = administracion.Licencias().ToList();
            Session["oficinasLicencias"] = oficinasLicencias;
            grdOficinasLicencias.DataSource = oficinasLicencias;
            grdOficinasLicencias.DataBind();
        }
        protected void cbRepresentante_Init(object sender, EventArgs e)
        {
            ASPxComboBox comboBox = sender as ASPxComboBox;
            if (comboBox != null)
            {
                // The full employee list feeds the edit-form combo; its value field CEDULA is what
                // RowUpdating later saves as the representative's cedula.
                comboBox.DataSource = administracion.ObtenerEmpleados();
                comboBox.ValueField = "CEDULA";  
                comboBox.TextField = "EMPLEADO";
                comboBox.DataBind();
            }
        }
        /*--------ACTUALIZAR OFICINAS -------*/

        protected void btnActualizarOficinas(object sender, EventArgs e)
        {
            // The copy and the state update run in that order, and the update runs only when the
            // copy returned true; the grid is reloaded only when both succeed, so after a failure
            // it keeps showing the earlier rows.
            string userLog = Session["usuariologin"].ToString();
            bool response = administracion.CopiarOficinas(userLog);
            if (response)
            {
                bool responseUp = administracion.updateEstadosOficinas();
                if (responseUp)
                {
                    ShowPopupMessage("Las oficinas fueron actualizadas correctamente", "Informativo");
                    cargarInformacion();
                }
                else
                {
                    ShowPopupMessage("Atención hubo problema al actualizar las oficinas.", "Error");
                }
            }
            else
            {
                ShowPopupMessage("Atención hubo problema al copiar las oficinas.", "Error");
            }
        }
        protected void grdProductos_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
        {
            // The key and the new licence come from the grid's edit values; a missing licence
            // stays null rather than failing.
            string codigoOficina = e.Keys["ofi_codigo"].ToString();
            string licencia = e.NewValues["ofi_licencia"]?.ToString();
            string cedula = string.Empty;
            string nombre = string.Empty;

            // The representative is read from the template combo inside the edit row rather than
            // from NewValues; if the column or the combo is not found, cedula and name stay empty
            // strings.
            var columnRepresentante = grdOficinasLicencias.Columns["representante"] as GridViewDataColumn;

            if (columnRepresentante != null)
            {
                var comboBox = grdOficinasLicencias.FindEditRowCellTemplateControl(columnRepresentante, "cbRepresentante") as ASPxComboBox;
                if (comboBox != null)
                {
                    // When no representative is selected, cedula ends up null and the name empty.
                    cedula = comboBox.SelectedItem?.Value?.ToString();
                    nombre = comboBox.SelectedItem?.Text;
                    string entrada = nombre ?? string.Empty;
                    // The first space-separated word of the item text is dropped and the rest
                    // rejoined: text "A B C" gives "B C", and a one-word text gives an empty name.
                    string[] partes = entrada.Split(' ');
                    nombre = string.Join(" ", partes.Skip(1));
                }
            }

            // Both dates must be present and parseable under the current culture, since
            // DateTime.Parse throws on null or unreadable text.
            DateTime fechaEmision = DateTime.Parse(e.NewValues["ofi_fecha_emision_licencia"]?.ToString());
            DateTime fechaVigencia = DateTime.Parse(e.NewValues["ofi_fecha_vigencia_licencia"]?.ToString());

            conexion.Entidades.OficinasLicenciasModel modelo = new conexion.Entidades.OficinasLicenciasModel
            {
                ofi_codigo = codigoOficina,
                ofi_licencia = licencia,
                ofi_fecha_emision_licencia = fechaEmision,
                ofi_fecha_vigencia_licencia = fechaVigencia,
                ofi_usuario_actualizacion = Session["usuariologin"].ToString(),
                ofi_cedula_representante = cedula,
                ofi_nombres_representante = nombre
            };

            // The model carries only the edited fields plus the session user as the updater.
            bool estado = administracion.UpdateOficinaLicencia(modelo);
            if (estado)
            {
                ShowPopupMessage("La oficina fue actualizada correctamente.","Correcto");
            }
            else
            {
                ShowPopupMessage("Atención no se actualizó la oficina.", "Error");
            }

            // Cancelling stops the grid from applying the edit to its own data source, since the
            // save already went through UpdateOficinaLicencia; CancelEdit closes the form and the
            // reload shows what was actually stored, whether or not the save worked.
            e.Cancel = true;
            grdOficinasLicencias.CancelEdit();
            cargarInformacion();
        }
        protected void grdProductos_RowEditing(object sender, ASPxDataUpdatingEventArgs e)
        {
            // Buscar el ASPxPopupControl dentro del GridView.
            ASPxPopupControl popupControl = (ASPxPopupControl)grdOficinasLicencias.FindControl("PopupEditForm");
            // Each editor is looked up by ID inside the popup edit form; the assignments below
            // expect every one of them to be found.
            ASPxTextBox ofi_codigo = popupControl.FindControl("ofi_codigo") as ASPxTextBox;
            ASPxTextBox ofi_nombre = popupControl.FindControl("ofi_nombre") as ASPxTextBox;
            ASPxTextBox ofi_franquicia = popupControl.FindControl("ofi_franquicia") as ASPxTextBox;
            ASPxTextBox ofi_licencia = popupControl.FindControl("ofi_licencia") as ASPxTextBox;
            ASPxTextBox ofi_fecha_apertura = popupControl.FindControl("ofi_fecha_apertura") as ASPxTextBox;
            ASPxTextBox ofi_fecha_emision_licencia = popupControl.FindControl("ofi_fecha_emision_licencia") as ASPxTextBox;
            ASPxTextBox ofi_fecha_vigencia_licencia = popupControl.FindControl("ofi_fecha_vigencia_licencia") as ASPxTextBox;
            ASPxTextBox ofi_cedula_representante = popupControl.FindControl("ofi_cedula_representante") as ASPxTextBox;
            ASPxTextBox ofi_nombres_representante = popupControl.FindControl("ofi_nombres_representante") as ASPxTextBox;
            ASPxTextBox ofi_usuario_actualizacion = popupControl.FindControl("ofi_usuario_actualizacion") as ASPxTextBox;
            ASPxTextBox ofi_fecha_actualizacion = popupControl.FindControl("ofi_fecha_actualizacion") as ASPxTextBox;
            ASPxTextBox ofi_estado= popupControl.FindControl("ofi_estado") as ASPxTextBox;

            // Only the code, name, licence and the two licence dates stay shown; the other fields
            // are hidden from the form.
            ofi_codigo.Visible = true;
            ofi_nombre.Visible = true;
            ofi_licencia.Visible = true;
            ofi_fecha_emision_licencia.Visible = true;
            ofi_fecha_vigencia_licencia.Visible = true;

            ofi_franquicia.Visible = false;
            ofi_fecha_apertura.Visible = false;
            ofi_cedula_representante.Visible = false;
            ofi_nombres_representante.Visible = false;
            ofi_usuario_actualizacion.Visible = false;
            ofi_fecha_actualizacion.Visible = false;
            ofi_estado.Visible = false;

        }

        /*--------------------PopupMessageBox --------------------------*/
        private void ShowPopupMessage(string message, string title)
        {
            // Setting ShowOnPageLoad makes the popup appear when the current response is rendered;
            // it stays set until btnOK_cerraralert clears it.
            lblMessage.Text = message;
            PopupMessageBox.HeaderText = title;
            PopupMessageBox.ShowOnPageLoad = true;
        }
        protected void btnOK_cerraralert(object sender, EventArgs e)
        {
            //ADVERTENCIA
            PopupMessageBox.ShowOnPageLoad = false;
        }

        /**- EXPORTAR -- */

        protected void bntGenerarExcel(object sender, EventArgs e)
        {
            // Cambiar el nombre de los encabezados 
            grdOficinasLicencias.Columns["Nombre"].Caption = "Oficina";
            // Columns are found by name and given new captions, which become the column headers of
            // the exported sheet.
            grdOficinasLicencias.Columns["Franquicia"].Caption = "Es Franquicia";
            grdOficinasLicencias.Columns["Apertura"].Caption = "Fecha Apertura";
            grdOficinasLicencias.Columns["Emisión"].Caption = "Fecha Emisión";
            grdOficinasLicencias.Columns["Vigencia"].Caption = "Fecha Vigencia";
            grdOficinasLicencias.Columns["Cédula"].Caption = "Cédula Representante";
            grdOficinasLicencias.Columns["Representante"].Caption = "Representante Representante";
            grdOficinasLicencias.Columns["Modificado por"].Caption = "Usuario Actualiza";
            grdOficinasLicencias.Columns["Fecha de modificación"].Caption = "Fecha de actualización";

            // Configurar las opciones de exportación 
            XlsxExportOptionsEx exportOptions = new XlsxExportOptionsEx();
                // WYSIWYG exports the grid as it is displayed, so the renamed captions are the
                // ones written to the file.
                exportOptions.ExportType = DevExpress.Export.ExportType.WYSIWYG;

            // Exportar el grid a Excel
            grdOficinasLicencias.ExportXlsxToResponse(exportOptions);
        }

        /*-- CONFIGURACIONES DEL GRID -- */

        protected void chkVerOficinasInactivas_CheckedChanged(object sender, EventArgs e)
        {
            if (chkVerOficinasInactivas.Checked)
            {
                // The filter runs on the grid's bound rows: checked shows only rows whose
                // ofi_estado is 'I', and unchecked clears the filter and shows all rows.
                grdOficinasLicencias.FilterExpression = "ofi_estado = 'I'";
            }
            else
            {
                grdOficinasLicencias.FilterExpression = "";
            }
        }
        protected void ddlEditMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The mode is parsed from a fixed name, not from the sender, so every selection sets
            // PopupEditForm; since that is not Batch, the command column at index 0 is made
            // visible.
            GridViewEditingMode selectedMode = (GridViewEditingMode)Enum.Parse(typeof(GridViewEditingMode), "PopupEditForm");

            grdOficinasLicencias.SettingsEditing.Mode = selectedMode;
            (grdOficinasLicencias.Columns[0] as GridViewCommandColumn).Visible = !Equals(selectedMode, GridViewEditingMode.Batch);
        }

        /* ----  CARGA DEL COMBOBOX POR BUSQUEDA - SERVER - SQL SIN CACHE LIMIT  -------*/

        protected void ASPxComboBox_OnItemsRequestedByFilterCondition_SQL(object source, ListEditItemsRequestedByFilterConditionEventArgs e)
        {
            string filter = e.Filter;
            int beginIndex = e.BeginIndex;
            // BeginIndex and EndIndex are inclusive, so the page size is their difference plus
            // one: 0 to 9 asks for 10 items.
            int itemsPerPage = e.EndIndex - e.BeginIndex + 1;
            // The filter text and the paging window go to the query, so each scroll or typed
            // filter fetches only that slice.
            var dtResults = administracion.ObtenerRepresentantesFiltrados(filter, beginIndex, itemsPerPage);

            (source as ASPxComboBox).DataSource = dtResults;
            (source as ASPxComboBox).DataBind();
        }

        /// <summary>
        /// This handler saves nothing: it cancels the grid's own update, leaves edit mode and
        /// reloads the rows through BindData.
        /// </summary>
        protected void grdOficinasLicencias_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
        {
            //Cancelar la fila en edición y finalizar el modo de edición
            e.Cancel = true;
            grdOficinasLicencias.CancelEdit();
            BindData();
        }
        private void BindData()
        {
            //Actualizar DataGrid
            cargarInformacion();
        }
    }
}
