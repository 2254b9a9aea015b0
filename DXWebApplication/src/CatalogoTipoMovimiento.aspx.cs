/*
 * Lists movement types in a DevExpress grid, adds new ones from a popup form and edits existing
 * ones in the grid. Full requests load the list through LogicaNegocioAdministracion and keep it in
 * Session["oficinasLicencias"], and callbacks rebind the grid from that copy. The add button and
 * the grid update both save through UpdateInsertTipoMovimiento and then reload the list; the add
 * reloads only on success. Both saves read the user name from Session["usuariologin"], so it must
 * be set first or ToString throws.
 */
using conexion.Entidades;
using DevExpress.Web;
using DevExpress.Web.Data;
using logicaDatos;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DXWebApplication
{
    public partial class Formulario_web14 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // IsCallback is false for first loads and ordinary postbacks alike, so each of these
            // queries the data layer again and refreshes the Session copy.
            if (!IsCallback)
            {
                cargarInformacion();
                return;
            }
            // Grid callbacks need their data source bound again on every request, so the cached
            // list is reused here. If the Session entry is gone, the grid gets no source.
            if (Session["oficinasLicencias"] != null) {
                grdTiposMovimientos.DataSource = (Session["oficinasLicencias"] as List<TipoMovimientosModel>);
                grdTiposMovimientos.DataBind();
            }

        }

        private void cargarInformacion()
        {
            List<TipoMovimientosModel> datos = administracion.TiposMovimientos().ToList();
            Session["oficinasLicencias"] = datos;
            grdTiposMovimientos.DataSource = datos;
            grdTiposMovimientos.DataBind();
        }

        protected void ddlEditMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The mode comes from the fixed name "PopupEditForm", not from the selection. Since
            // that mode is not Batch, the command column at index 0 is made visible.
            GridViewEditingMode editMode = (GridViewEditingMode)Enum.Parse(typeof(GridViewEditingMode), "PopupEditForm");
            grdTiposMovimientos.SettingsEditing.Mode = editMode;
            ((GridViewCommandColumn)grdTiposMovimientos.Columns[0]).Visible = !object.Equals(editMode, GridViewEditingMode.Batch);
        }

        protected void bntGenerarExcel(object sender, EventArgs e)
        {
            grdTiposMovimientos.ExportXlsxToResponse(new DevExpress.XtraPrinting.XlsxExportOptions());
        }

        protected void btOK_Click(object sender, EventArgs e)
        {
            string mov_codigo = txt_mov_codigo.Text;
            string mov_arcsa = txt_mov_arcsa.Text;
            string descripcion = txt_descripcion.Text;

            // A movement counts as registered only when code, ARCSA value and description all
            // match exactly. For example, an existing code with a new description passes this
            // check and is inserted.
            bool yaRegistrado = administracion.TiposMovimientos().ToList().Any(m => m.mov_codigo == mov_codigo && m.mov_consep == mov_arcsa && m.mov_descripcion == descripcion);
            if (!yaRegistrado)
            {
                TipoMovimientosModel model = new TipoMovimientosModel()
                {
                    mov_codigo = mov_codigo,
                    mov_consep = mov_arcsa,
                    mov_descripcion =descripcion,
                    mov_usuario_crea = Session["usuariologin"].ToString()
                };
                // This model leaves mov_codigo_mov unset, while the grid update below fills it
                // from the row.
                if (administracion.UpdateInsertTipoMovimiento(model)) {
                    ShowPopupMessage("El movimiento fue agregado correctamente", "Correcto");
                    cargarInformacion();
                } else {
                    ShowPopupMessage("Atención hubo problema al agregar al nuevo movimiento", "Error");
                }
            } else {
                ShowPopupMessage("Este movimiento ya fue registrado.", "Informativo");
            }
        }
        protected void grdProductos_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
        {
            // Obtiene los valores actualizados de las columnas
            int mov_codigo_mov = Convert.ToInt32(e.NewValues["mov_codigo_mov"].ToString());
            // mov_codigo must be non-null or ToString throws, whereas the two fields below may
            // stay null.
            string mov_codigo = e.NewValues["mov_codigo"].ToString();
            string mov_consep = e.NewValues["mov_consep"]?.ToString();
            string mov_descripcion = e.NewValues["mov_descripcion"]?.ToString();

            // Crea un objeto TipoMovimientosModel con los valores actualizados
            var updatedMovimiento = new TipoMovimientosModel
            {
                mov_codigo_mov = mov_codigo_mov,
                mov_codigo = mov_codigo,
                mov_consep = mov_consep,
                mov_descripcion = mov_descripcion,
                mov_usuario_actualiza= Session["usuariologin"].ToString() 
            };

            // Llama al método de actualización de la lógica, pasando el objeto actualizado
            if (administracion.UpdateInsertTipoMovimiento(updatedMovimiento))
            {
                ShowPopupMessage("El movimiento fue actualizado correctamente", "Correcto");
            }
            else
            {
                ShowPopupMessage("Atención hubo problema al actualizar el movimiento", "Error");
            }

            // Finaliza la acción de modificación para ASPxGridView
            e.Cancel = true;
            // e.Cancel keeps the grid from applying the edit to its own source. CancelEdit then
            // closes the editor, and the reload shows the saved values.
            grdTiposMovimientos.CancelEdit();
            cargarInformacion();
        }
        private void ShowPopupMessage(string message, string title) {
            lblMessage.Text = message;
            PopupMessageBox.HeaderText = title;
            // The popup opens when the response renders, and btnOK_cerraralert clears this flag
            // again.
            PopupMessageBox.ShowOnPageLoad = true;
        }
        private LogicaNegocioAdministracion administracion = new LogicaNegocioAdministracion();
        protected void btnOK_cerraralert(object sender, EventArgs e) {
            PopupMessageBox.ShowOnPageLoad = false;
        }

    }
}
