<%@ Page Title="Cargar movimientos" Language="C#" MasterPageFile="~/RegistroDinardap.Master" AutoEventWireup="true" CodeBehind="formActualizarMovimientos.aspx.cs" Inherits="DXWebApplication.Formulario_web1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Cargar movimientos</h2>
    Periodo: <dx:ASPxComboBox ID="cbxPeriodo" runat="server" ValueField="periodo" TextField="nombre_periodo" />
    <dx:ASPxButton runat="server" Text="Ver movimientos" OnClick="btnVerMovimientos" />
    <dx:ASPxButton runat="server" Text="Cargar movimientos" OnClick="btnCargarMovimientos" />
    <dx:ASPxButton runat="server" Text="Exportar a Excel" OnClick="btnExportar_Click" />
    <dx:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server">
        <PanelCollection>
            <dx:PanelContent ID="PanelContent3" runat="server">
                <dx:ASPxGridView ID="grdCargarMov" runat="server" KeyFieldName="mov_codigo" OnRowUpdating="grdProductos_RowUpdating">
                    <SettingsEditing Mode="Inline" />
                    <Columns>
                        <dx:GridViewCommandColumn ShowEditButton="true" />
                        <dx:GridViewDataTextColumn FieldName="mov_codigo" Caption="Código" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="oficina" Caption="Oficina" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="codigo_consep" Caption="Código ARCSA" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="tipo_mov" Caption="Tipo" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="descripcion" Caption="Descripción" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="naturaleza" Caption="Naturaleza" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="codigo_producto" Caption="Producto" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="fecha_mov" Caption="Fecha" />
                        <dx:GridViewDataTextColumn FieldName="cantidad" Caption="Cantidad" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="Cantidad_Total" Caption="Cantidad total" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="descripcion_a" Caption="Farmacia" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="idbodega" Caption="Bodega" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="Serie_Factura" Caption="Serie factura" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="nombre_razon" Caption="Nombre / razón social" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="repetido" Caption="Repetido" ReadOnly="true" />
                    </Columns>
                </dx:ASPxGridView>
            </dx:PanelContent>
        </PanelCollection>
    </dx:ASPxCallbackPanel>
    <dx:ASPxPopupControl ID="PopupMessageBox" runat="server" HeaderText="Aviso">
        <ContentCollection>
            <dx:PopupControlContentControl runat="server">
                <p><dx:ASPxLabel ID="lblMessage" runat="server" /></p>
                <dx:ASPxButton ID="id_btnOK_cerraralert" runat="server" Text="Aceptar" OnClick="btnOK_cerraralert" />
            </dx:PopupControlContentControl>
        </ContentCollection>
    </dx:ASPxPopupControl>
    <dx:ASPxPopupControl ID="ASPxPopupControl1" runat="server" HeaderText="Aviso">
        <ContentCollection>
            <dx:PopupControlContentControl runat="server">
                <p><dx:ASPxLabel ID="ASPxLabel1" runat="server" /></p>
                <dx:ASPxButton ID="ASPxButton1" runat="server" Text="Aceptar" OnClick="btnOK_CargarMov" />
                <dx:ASPxButton runat="server" Text="Cancelar" OnClick="btnOK_cerraralert" />
            </dx:PopupControlContentControl>
        </ContentCollection>
    </dx:ASPxPopupControl>
    <dx:ASPxLoadingPanel ID="loadingPanel" runat="server" />
</asp:Content>
