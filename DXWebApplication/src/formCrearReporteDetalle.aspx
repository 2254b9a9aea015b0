<%@ Page Title="Reporte detalle" Language="C#" MasterPageFile="~/RegistroDinardap.Master" AutoEventWireup="true" CodeBehind="formCrearReporteDetalle.aspx.cs" Inherits="DXWebApplication.Formulario_web2" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Reporte detalle</h2>
    Periodo: <dx:ASPxComboBox ID="cbxPeriodo" runat="server" ValueField="periodo" TextField="nombre_periodo" />
    <dx:ASPxButton runat="server" Text="Procesar reporte" OnClick="btnProcesarReporte" />
    <dx:ASPxButton runat="server" Text="Ver reporte" OnClick="btnVerReporte" />
    <dx:ASPxButton runat="server" Text="Exportar a Excel" OnClick="btnExportar_Click" />
    <dx:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server">
        <PanelCollection>
            <dx:PanelContent ID="PanelContent3" runat="server">
                <dx:ASPxGridView ID="grdCrearRepDetalle" runat="server" KeyFieldName="rep_codigo" />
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
