<%@ Page Title="Datos de la empresa" Language="C#" MasterPageFile="~/RegistroDinardap.Master" AutoEventWireup="true" CodeBehind="Formulario_web17.aspx.cs" Inherits="DXWebApplication.Formulario_web17" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Datos de la empresa</h2>
    <dx:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server">
        <PanelCollection>
            <dx:PanelContent ID="PanelContent3" runat="server">
                <dx:ASPxGridView ID="grdParamEmpresa" runat="server" KeyFieldName="emp_ruc" OnRowUpdating="grdProductos_RowUpdating">
                    <SettingsEditing Mode="Inline" />
                    <Columns>
                        <dx:GridViewCommandColumn ShowEditButton="true" />
                        <dx:GridViewDataTextColumn FieldName="emp_ruc" Caption="RUC" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="emp_razon_social" Caption="Razón social" />
                        <dx:GridViewDataTextColumn FieldName="emp_licencia_consep" Caption="Licencia ARCSA" />
                        <dx:GridViewDataTextColumn FieldName="emp_codigo_empresa_consep" Caption="Código de empresa ARCSA" />
                        <dx:GridViewDataTextColumn FieldName="emp_codigo_sin_movimiento" Caption="Código sin movimiento" />
                        <dx:GridViewDataTextColumn FieldName="emp_usuario_actualiza" Caption="Modificado por" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="emp_fecha_creacion" Caption="Fecha de creación" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="emp_fecha_actualizacion" Caption="Fecha de modificación" ReadOnly="true" />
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
</asp:Content>
