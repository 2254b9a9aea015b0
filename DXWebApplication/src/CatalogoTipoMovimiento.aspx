<%@ Page Title="Tipos de movimiento" Language="C#" MasterPageFile="~/RegistroDinardap.Master" AutoEventWireup="true" CodeBehind="CatalogoTipoMovimiento.aspx.cs" Inherits="DXWebApplication.Formulario_web14" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Tipos de movimiento</h2>
    <dx:ASPxButton ID="btShowModal" runat="server" Text="Nuevo movimiento" PopupControlID="PopupNewProducto" />
    <dx:ASPxButton runat="server" Text="Exportar a Excel" OnClick="bntGenerarExcel" />
    <dx:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server">
        <PanelCollection>
            <dx:PanelContent ID="PanelContent3" runat="server">
                <dx:ASPxGridView ID="grdTiposMovimientos" runat="server" KeyFieldName="mov_codigo_mov" OnRowUpdating="grdProductos_RowUpdating">
                    <SettingsEditing Mode="Inline" />
                    <Columns>
                        <dx:GridViewCommandColumn ShowEditButton="true" />
                        <dx:GridViewDataTextColumn FieldName="mov_codigo_mov" Caption="Id" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="mov_codigo" Caption="Código" />
                        <dx:GridViewDataTextColumn FieldName="mov_consep" Caption="Código ARCSA" />
                        <dx:GridViewDataTextColumn FieldName="mov_descripcion" Caption="Descripción" />
                        <dx:GridViewDataTextColumn FieldName="mov_naturaleza" Caption="Naturaleza" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="mov_usuario_crea" Caption="Creado por" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="mov_fecha_creado" Caption="Fecha de creación" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="mov_usuario_actualiza" Caption="Modificado por" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="mov_fecha_modificado" Caption="Fecha de modificación" ReadOnly="true" />
                    </Columns>
                </dx:ASPxGridView>
            </dx:PanelContent>
        </PanelCollection>
    </dx:ASPxCallbackPanel>
    <dx:ASPxPopupControl ID="PopupNewProducto" runat="server" HeaderText="Nuevo tipo de movimiento">
        <ContentCollection>
            <dx:PopupControlContentControl runat="server">
                <dx:ASPxPanel ID="Panel1" runat="server">
                    <PanelCollection>
                        <dx:PanelContent runat="server">
                            <dx:ASPxValidationSummary ID="vsValidationSummary1" runat="server" />
                            <dx:ASPxFormLayout ID="ASPxFormLayout1" runat="server">
                                <Items>
                                    <dx:LayoutItem Caption="Código" runat="server"><dx:ASPxTextBox ID="txt_mov_codigo" runat="server" /></dx:LayoutItem>
                                    <dx:LayoutItem Caption="Código ARCSA" runat="server"><dx:ASPxTextBox ID="txt_mov_arcsa" runat="server" /></dx:LayoutItem>
                                    <dx:LayoutItem Caption="Descripción" runat="server"><dx:ASPxTextBox ID="txt_descripcion" runat="server" /></dx:LayoutItem>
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
    <dx:ASPxPopupControl ID="PopupMessageBox" runat="server" HeaderText="Aviso">
        <ContentCollection>
            <dx:PopupControlContentControl runat="server">
                <p><dx:ASPxLabel ID="lblMessage" runat="server" /></p>
                <dx:ASPxButton ID="id_btnOK_cerraralert" runat="server" Text="Aceptar" OnClick="btnOK_cerraralert" />
            </dx:PopupControlContentControl>
        </ContentCollection>
    </dx:ASPxPopupControl>
</asp:Content>
