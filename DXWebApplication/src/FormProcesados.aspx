<%@ Page Title="Productos" Language="C#" MasterPageFile="~/RegistroDinardap.Master" AutoEventWireup="true" CodeBehind="FormProcesados.aspx.cs" Inherits="DXWebApplication.Formulario_web15" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Catálogo de productos</h2>
    <dx:ASPxButton ID="btShowModal" runat="server" Text="Nuevo producto" PopupControlID="PopupNewProducto" />
    <dx:ASPxButton runat="server" Text="Exportar a Excel" OnClick="bntGenerarExcel" />
    <dx:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server">
        <PanelCollection>
            <dx:PanelContent ID="PanelContent3" runat="server">
                <dx:ASPxGridView ID="grdProductos" runat="server" KeyFieldName="codigo_articulo" OnRowUpdating="grdProductos_RowUpdating">
                    <SettingsEditing Mode="Inline" />
                    <Columns>
                        <dx:GridViewCommandColumn ShowEditButton="true" />
                        <dx:GridViewDataTextColumn FieldName="codigo_articulo" Caption="Artículo" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="nombre_consep" Caption="Nombre" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="unidad_medida_consep" Caption="Unidad" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="codigo_consep" Caption="Código ARCSA" />
                        <dx:GridViewDataCheckColumn FieldName="cat_estado" Caption="Activo" />
                        <dx:GridViewDataTextColumn FieldName="compania" Caption="Compañía" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="cat_usuario_creacion" Caption="Creado por" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="cat_fecha_creacion" Caption="Fecha de creación" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="cat_usuario_modificacion" Caption="Modificado por" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="cat_fecha_modificacion" Caption="Fecha de modificación" ReadOnly="true" />
                    </Columns>
                </dx:ASPxGridView>
            </dx:PanelContent>
        </PanelCollection>
    </dx:ASPxCallbackPanel>
    <dx:ASPxPopupControl ID="PopupNewProducto" runat="server" HeaderText="Nuevo producto">
        <ContentCollection>
            <dx:PopupControlContentControl runat="server">
                <dx:ASPxPanel ID="Panel1" runat="server">
                    <PanelCollection>
                        <dx:PanelContent runat="server">
                            <dx:ASPxValidationSummary ID="vsValidationSummary1" runat="server" />
                            <dx:ASPxFormLayout ID="ASPxFormLayout1" runat="server">
                                <Items>
                                    <dx:LayoutItem Caption="Producto" runat="server"><dx:ASPxComboBox ID="cbProductos" runat="server" /></dx:LayoutItem>
                                    <dx:LayoutItem Caption="Usuario" runat="server" Visible="false"><dx:ASPxTextBox ID="tbLogin" runat="server" /></dx:LayoutItem>
                                    <dx:LayoutItem Caption="Código ARCSA" runat="server"><dx:ASPxTextBox ID="tbPassword" runat="server" /></dx:LayoutItem>
                                </Items>
                            </dx:ASPxFormLayout>
                        </dx:PanelContent>
                    </PanelCollection>
                </dx:ASPxPanel>
                <dx:ASPxButton ID="btOK" runat="server" Text="Guardar" OnClick="btOK_Click" />
                <dx:ASPxButton ID="btCancel" runat="server" Text="Cancelar" />
            </dx:PopupControlContentControl>
        </ContentCollection>
    </dx:ASPxPopupControl>
    <dx:ASPxPopupControl ID="popupAlert" runat="server" HeaderText="Alerta">
        <ContentCollection>
            <dx:PopupControlContentControl runat="server"><dx:ASPxLabel ID="lblAlertMessage" runat="server" /></dx:PopupControlContentControl>
        </ContentCollection>
    </dx:ASPxPopupControl>
    <dx:ASPxPopupControl ID="PopupMessageBox" runat="server" HeaderText="Aviso">
        <ContentCollection>
            <dx:PopupControlContentControl runat="server">
                <p><dx:ASPxLabel ID="lblMessage" runat="server" /></p>
                <dx:ASPxButton ID="id_btnOK_cerraralert" runat="server" Text="Aceptar" OnClick="btnOK_cerraralert" />
            </dx:PopupControlContentControl>
        </ContentCollection>
    </dx:ASPxPopupControl>
</asp:Content>
