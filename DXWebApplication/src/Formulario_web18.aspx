<%@ Page Title="Reportes de periodos cerrados" Language="C#" MasterPageFile="~/RegistroDinardap.Master" AutoEventWireup="true" CodeBehind="Formulario_web18.aspx.cs" Inherits="DXWebApplication.Formulario_web18" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Reportes de periodos cerrados</h2>
    Periodo: <dx:ASPxComboBox ID="cbxPeriodo" runat="server" ValueField="periodo" TextField="nombre_periodo" />
    <dx:ASPxButton runat="server" Text="Ver cabecera" OnClick="btnReporteCabecera" />
    <dx:ASPxButton runat="server" Text="Ver detalle" OnClick="btnReporteDetalle" />
    <dx:ASPxButton runat="server" Text="Exportar cabecera" OnClick="btnExcelCabecera" />
    <dx:ASPxButton runat="server" Text="Exportar detalle" OnClick="btnExcelDetalle" />
    <h3>Cabecera</h3>
    <dx:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server">
        <PanelCollection>
            <dx:PanelContent ID="PanelContent3" runat="server">
                <dx:ASPxGridView ID="grdReporteCabecera" runat="server" KeyFieldName="cab_codigo_articulo_consep" />
            </dx:PanelContent>
        </PanelCollection>
    </dx:ASPxCallbackPanel>
    <h3>Detalle</h3>
    <dx:ASPxCallbackPanel ID="ASPxCallbackPanel2" runat="server">
        <PanelCollection>
            <dx:PanelContent ID="PanelContent1" runat="server">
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
            </dx:PopupControlContentControl>
        </ContentCollection>
    </dx:ASPxPopupControl>
    <dx:ASPxLoadingPanel ID="loadingPanel" runat="server" />
</asp:Content>
