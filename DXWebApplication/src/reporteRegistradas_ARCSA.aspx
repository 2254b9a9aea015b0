<%@ Page Title="Archivos ARCSA" Language="C#" MasterPageFile="~/RegistroDinardap.Master" AutoEventWireup="true" CodeBehind="reporteRegistradas_ARCSA.aspx.cs" Inherits="DXWebApplication.Formulario_web12" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Archivos ARCSA</h2>
    Periodo: <dx:ASPxComboBox ID="cbxPeriodo" runat="server" ValueField="periodo" TextField="nombre_periodo" />
    <dx:ASPxButton runat="server" Text="Ver reporte" OnClick="btnVerReporte" />
    <dx:ASPxButton runat="server" Text="Descargar cabecera TXT" OnClick="btnDownloadCab_Click" />
    <dx:ASPxButton runat="server" Text="Descargar detalle TXT" OnClick="btnDownloadDet_Click" />
    <dx:ASPxCallbackPanel ID="ASPxCallbackPanel2" runat="server">
        <PanelCollection>
            <dx:PanelContent ID="PanelContent1" runat="server">
                <dx:ASPxGridView ID="grdArchivosArcsa" runat="server" KeyFieldName="cab_codigo_articulo_consep" />
            </dx:PanelContent>
        </PanelCollection>
    </dx:ASPxCallbackPanel>
</asp:Content>
