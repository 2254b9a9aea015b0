<%@ Page Title="Reporte ARCSA y cierre del periodo" Language="C#" MasterPageFile="~/RegistroDinardap.Master" AutoEventWireup="true" CodeBehind="Reporteria_ARCSA.aspx.cs" Inherits="DXWebApplication.Formulario_web11" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Reporte ARCSA y cierre del periodo</h2>
    Periodo: <dx:ASPxComboBox ID="cbxPeriodo" runat="server" ValueField="periodo" TextField="nombre_periodo" />
    <dx:ASPxButton runat="server" Text="Validar mes anterior" OnClick="btnValidarMovimientos" />
    <dx:ASPxButton runat="server" Text="Crear reporte" OnClick="btnCrearReporte" />
    <dx:ASPxButton runat="server" Text="Ver reporte" OnClick="btnVerReporte" />
    <dx:ASPxButton runat="server" Text="Cerrar periodo" OnClick="btnCerrarPeriodo" />
    <h3>Movimientos del mes anterior</h3>
    <dx:ASPxCallbackPanel ID="ASPxCallbackPanel2" runat="server">
        <PanelCollection>
            <dx:PanelContent ID="PanelContent1" runat="server">
                <dx:ASPxGridView ID="grdMovimientosMesAnterior" runat="server" />
            </dx:PanelContent>
        </PanelCollection>
    </dx:ASPxCallbackPanel>
    <h3>Reporte de cabecera</h3>
    <dx:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server">
        <PanelCollection>
            <dx:PanelContent ID="PanelContent3" runat="server">
                <dx:ASPxGridView ID="grdReporteCabecera" runat="server" KeyFieldName="cab_codigo_articulo_consep" OnHtmlDataCellPrepared="prepararData" />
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
    <dx:ASPxPopupControl ID="ASPxPopupControl2" runat="server" HeaderText="Aviso">
        <ContentCollection>
            <dx:PopupControlContentControl runat="server">
                <p><dx:ASPxLabel ID="ASPxLabel2" runat="server" /></p>
                <dx:ASPxButton ID="ASPxButton2" runat="server" Text="Aceptar" OnClick="btnOK_CerrarPeriodo" />
                <dx:ASPxButton runat="server" Text="Cancelar" OnClick="btnOK_cerraralert" />
            </dx:PopupControlContentControl>
        </ContentCollection>
    </dx:ASPxPopupControl>
    <dx:ASPxLoadingPanel ID="loadingPanel" runat="server" />
</asp:Content>
