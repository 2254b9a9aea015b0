/*
 * Lets the user view and edit the company parameter records in grdParamEmpresa. The list is read
 * from LogicaNegocioAdministracion on full requests and cached in Session under "Lisempresa". Grid
 * callbacks rebind from that cache without querying again. An edit is passed to UpdateEmpresa, the
 * grid's own update is cancelled, and the list is reloaded. The outcome stays in PopupMessageBox
 * until btnOK_cerraralert hides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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


namespace DXWebApplication
{
    public partial class Formulario_web17 : System.Web.UI.Page
    {
        /// <summary>
        /// A new page object is created for each request, so this instance lives for one request.
        /// </summary>
        logicaDatos.LogicaNegocioAdministracion administracion = new logicaDatos.LogicaNegocioAdministracion();




        protected void Page_Load(object sender, EventArgs e)
        {
            {
                // First loads and full postbacks query the business layer again; DevExpress
                // callbacks reuse the Session copy.
                if (!IsCallback)
                {
                    this.cargarInformacion();


                }
                else
                {
                    // On a callback the grid must be rebound before it can page or edit. If the
                    // session entry is gone, nothing is bound.
                    if (Session["Lisempresa"] != null)
                    {
                        grdParamEmpresa.DataSource = (Session["Lisempresa"] as List<ParametrosEmpresaModel>);
                        grdParamEmpresa.DataBind();
                    }
                }
            }
        }


        private void cargarInformacion()
        {
            // The same list instance goes into Session and into the grid, so callbacks see exactly
            // the rows last loaded.
            List<ParametrosEmpresaModel> listempresa = administracion.Lisempresa().ToList();
            Session["Lisempresa"] = listempresa;

            grdParamEmpresa.DataSource = listempresa;
            grdParamEmpresa.DataBind();
        }



        protected void ddlEditMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The mode comes from a constant rather than the selection, so it is always
            // PopupEditForm. Because that is not Batch, command column 0 stays visible.
            GridViewEditingMode mode = (GridViewEditingMode)Enum.Parse(typeof(GridViewEditingMode), "PopupEditForm");
            grdParamEmpresa.SettingsEditing.Mode = mode;
            (grdParamEmpresa.Columns[0] as GridViewCommandColumn).Visible = !Object.Equals(mode, GridViewEditingMode.Batch);
        }



        protected void grdProductos_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
        {

            // Each value is read with ?.ToString(), so a field the editor left empty reaches the
            // model as null rather than throwing.
            string ruc = e.NewValues["emp_ruc"]?.ToString();
            string codigoempresa = e.NewValues["emp_codigo_empresa_consep"]?.ToString();
            string licencia = e.NewValues["emp_licencia_consep"]?.ToString();
            string razonsocial = e.NewValues["emp_razon_social"]?.ToString(); 
            string codigosinmovimiento = e.NewValues["emp_codigo_sin_movimiento"]?.ToString();


            // The row is identified only by the values in NewValues, and no key from e.Keys is
            // used. The editing user comes from Session, which the master page requires.
            ParametrosEmpresaModel pemp = new ParametrosEmpresaModel()
            {
                emp_ruc = ruc,
                emp_codigo_empresa_consep = codigoempresa,
                emp_licencia_consep = licencia,
                emp_razon_social = razonsocial,
                emp_codigo_sin_movimiento = codigosinmovimiento,
                emp_usuario_actualiza = Session["usuariologin"].ToString()
            };
            // UpdateEmpresa reports success as a bool, and each outcome gets its own message.
            if (administracion.UpdateEmpresa(pemp))
            {
                ShowPopupMessage("El dato fue actualizado correctamente", "Correcto");
            }
            else
            {
                ShowPopupMessage("Atención hubo problema al actualizar la información", "Error");
            }

            // Cancelling keeps the grid from writing NewValues into its list source. CancelEdit
            // closes the editor and cargarInformacion reloads both Session and the grid.
            e.Cancel = true;
            grdParamEmpresa.CancelEdit();
            cargarInformacion();
        }



        /// <summary>
        /// Setting ShowOnPageLoad opens the popup when this response renders.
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


    }
}
