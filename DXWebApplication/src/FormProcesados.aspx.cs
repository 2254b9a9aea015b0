/*
 * Manages a product catalog: a grid lists the products, a popup adds one chosen from a combo box,
 * and grid edits change an existing one. Every save goes through UpdateInsertProductos. Full
 * requests query obtenerProductos, cache the list in Session["periodos"] and bind the grid, while
 * callbacks rebind the grid from that cache. The combo is filled only on full requests. Both add
 * and edit look the product up with getProductoUnd and copy its company, name and unit from the
 * first row found. From the user they take only codigo_consep, plus cat_estado on edit. An unknown
 * code gives an informative message and nothing is saved.
 */
using conexion.Entidades;
using logicaDatos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;

namespace DXWebApplication
{
    public partial class Formulario_web15 : System.Web.UI.Page
    {
   
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsCallback) {
                cargarInformacion();
                LoadComboBox();
                return;
            }
            if (Session["periodos"] != null) {
               // "as" yields null when the entry holds another type, such as the period list that
               // formActualizarMovimientos stores under the same key. The grid then gets no
               // source.
               grdProductos.DataSource = Session["periodos"] as List<ProductosModel>;
                grdProductos.DataBind();
            }
        }

        private void cargarInformacion()
        {
            List<ProductosModel> prodInfo = administracion.obtenerProductos();
            Session["periodos"] = prodInfo;
            grdProductos.DataSource = prodInfo;
            grdProductos.DataBind();
        }

        private void LoadComboBox()
        {
            List<ProductosModel> prodInfo = administracion.obtenerProductos();

            cbProductos.DataSource = prodInfo;
            // Each item carries codigo_articulo as its value and shows DisplayText. btOK_Click
            // reads that value back as the article code.
            cbProductos.ValueField = "codigo_articulo";
            cbProductos.TextField = "DisplayText";
            cbProductos.DataBind();

        }

        protected void grdProductos_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e) {
       
            // The article code comes from the grid's row key, not from the editors. A missing
            // cat_estado converts to false.
            string codigo_articulo = e.Keys["codigo_articulo"].ToString();
            string codigo_consep = e.NewValues["codigo_consep"]?.ToString();
            bool cat_estado = Convert.ToBoolean(e.NewValues["cat_estado"]);

            List<ProductosModel> productInformacion = administracion.getProductoUnd(codigo_articulo);
            var compania = productInformacion.FirstOrDefault()?.compania;
            var codigo_articulos = productInformacion.FirstOrDefault()?.codigo_articulo;
            var nombre_consep = productInformacion.FirstOrDefault()?.nombre_consep;
            var unidad_medida_conseps = productInformacion.FirstOrDefault()?.unidad_medida_consep;
            // On an empty lookup the four FirstOrDefault reads above give null, and this check
            // keeps those nulls from being saved.
            if(productInformacion.Count > 0) {
                ProductosModel productosModel = new ProductosModel() {
                    compania = compania,
                    codigo_articulo = codigo_articulos,
                    codigo_consep = codigo_consep,
                    unidad_medida_consep = unidad_medida_conseps,
                    nombre_consep = nombre_consep,
                    cat_estado = cat_estado,
                    cat_usuario_modificacion = Session["usuariologin"].ToString(),
                    cat_reporta_movimiento =1
                };
                if(administracion.UpdateInsertProductos(productosModel)) {
                    ShowPopupMessage("El producto fue actualizado correctamente", "Correcto");
                } else {
                    ShowPopupMessage("Atención hubo problema al actualizar al nuevo producto", "Error");
                }
            } else {
                ShowPopupMessage("El producto no existe.", "Informativo");
            }
            // Cancelling stops the grid from writing into the cached list itself. CancelEdit
            // closes the editor, and the reload brings back the stored values.
            e.Cancel = true;
            grdProductos.CancelEdit();
            cargarInformacion();
        }
        protected void btOK_Click(object sender, EventArgs e) {

            string codigo_articulo = cbProductos.Value?.ToString();
            // The text of tbPassword becomes codigo_consep of the new entry.
            string codigo_consep = tbPassword.Text;

            List<ProductosModel> productInformacion = administracion.getProductoUnd(codigo_articulo);

            var compania = productInformacion.FirstOrDefault()?.compania;
            var codigo_articulos = productInformacion.FirstOrDefault()?.codigo_articulo;
            var nombre_consep = productInformacion.FirstOrDefault()?.nombre_consep;
            var unidad_medida_conseps = productInformacion.FirstOrDefault()?.unidad_medida_consep;

            if(productInformacion.Count > 0) {
                // New entries start with cat_estado false and record the creating user. The edit
                // path records the modifying user instead.
                ProductosModel productosModel = new ProductosModel() {
                    compania = compania,
                    codigo_articulo = codigo_articulos,
                    codigo_consep = codigo_consep,
                    unidad_medida_consep = unidad_medida_conseps,
                    nombre_consep = nombre_consep,
                    cat_estado = false,
                    cat_usuario_creacion = Session["usuariologin"].ToString(),
                    cat_reporta_movimiento = 1
                };
                if(administracion.UpdateInsertProductos(productosModel)) {
                    ShowPopupMessage("El producto fue agregado correctamente", "Correcto");
                } else {
                    ShowPopupMessage("Atención hubo problema al agregar al nuevo producto", "Error");
                }
            } else {
                // Mostrar mensaje de error o realizar alguna acción si el código de artículo no es válido
                ShowPopupMessage("El producto no existe.", "Informativo");
            }
        }
        private void ShowPopupMessage(string message, string title) {
            lblMessage.Text = message;
            PopupMessageBox.HeaderText = title;
            PopupMessageBox.ShowOnPageLoad = true;
        }
        private LogicaNegocioAdministracion administracion = new LogicaNegocioAdministracion();
        protected void btnOK_cerraralert(object sender, EventArgs e) {
            PopupMessageBox.ShowOnPageLoad = false;
        }
        protected void ddlEditMode_SelectedIndexChanged(object sender, EventArgs e) {

        }

        protected void bntGenerarExcel(object sender, EventArgs e)
        {
            // Exports the rows currently bound to the grid and writes them as an .xlsx file
            // straight to the response.
            grdProductos.ExportXlsxToResponse(new DevExpress.XtraPrinting.XlsxExportOptions());
        }
        protected void btnNuevo_Click(object sender, EventArgs e)
        {
            // Opens the grid's editor for a new row.
            grdProductos.AddNewRow();
        }
    }
}
