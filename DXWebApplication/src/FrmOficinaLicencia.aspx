<%@ Page Title="Oficinas y licencias" Language="C#" MasterPageFile="~/RegistroDinardap.Master" AutoEventWireup="true" CodeBehind="FrmOficinaLicencia.aspx.cs" Inherits="DXWebApplication.Formulario_web13" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Oficinas y licencias</h2>
    <dx:ASPxButton runat="server" Text="Actualizar oficinas" OnClick="btnActualizarOficinas" />
    <dx:ASPxButton runat="server" Text="Exportar a Excel" OnClick="bntGenerarExcel" />
    <dx:ASPxCheckBox ID="chkVerOficinasInactivas" runat="server" Text="Ver oficinas inactivas" AutoPostBack="true" OnCheckedChanged="chkVerOficinasInactivas_CheckedChanged" />
    <dx:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server">
        <PanelCollection>
            <dx:PanelContent ID="PanelContent3" runat="server">
                <dx:ASPxGridView ID="grdOficinasLicencias" runat="server" KeyFieldName="ofi_codigo" OnRowUpdating="grdProductos_RowUpdating">
                    <SettingsEditing Mode="Inline" />
                    <Columns>
                        <dx:GridViewCommandColumn ShowEditButton="true" />
                        <dx:GridViewDataTextColumn FieldName="ofi_codigo" Caption="Código" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="ofi_nombre" Caption="Nombre" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="ofi_franquicia" Caption="Franquicia" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="ofi_estado" Caption="Estado" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="ofi_fecha_apertura" Caption="Apertura" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="ofi_licencia" Caption="Licencia" />
                        <dx:GridViewDataDateColumn FieldName="ofi_fecha_emision_licencia" Caption="Emisión" />
                        <dx:GridViewDataDateColumn FieldName="ofi_fecha_vigencia_licencia" Caption="Vigencia" />
                        <dx:GridViewDataTextColumn FieldName="ofi_cedula_representante" Caption="Cédula" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="ofi_nombres_representante" Name="representante" Caption="Representante">
                            <EditItemTemplate>
                                <dx:ASPxComboBox ID="cbRepresentante" runat="server" OnInit="cbRepresentante_Init"
                                    OnItemsRequestedByFilterCondition="ASPxComboBox_OnItemsRequestedByFilterCondition_SQL"
                                    Value='<%# Eval("ofi_cedula_representante") %>' />
                            </EditItemTemplate>
                        </dx:GridViewDataTextColumn>
                        <dx:GridViewDataTextColumn FieldName="ofi_usuario_actualizacion" Caption="Modificado por" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="ofi_fecha_actualizacion" Caption="Fecha de modificación" ReadOnly="true" />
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
