<%@ Page Title="Periodos" Language="C#" MasterPageFile="~/RegistroDinardap.Master" AutoEventWireup="true" CodeBehind="Formulario_web16.aspx.cs" Inherits="DXWebApplication.Formulario_web16" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h2>Periodos</h2>
    <dx:ASPxButton ID="btShowModal" runat="server" Text="Nuevo periodo" OnClick="bntGenerarExcel" />
    <dx:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server">
        <PanelCollection>
            <dx:PanelContent ID="PanelContent3" runat="server">
                <dx:ASPxGridView ID="grdPeriodos" runat="server" KeyFieldName="per_codigo" OnRowUpdating="grdProductos_RowUpdating"
                    OnInitNewRow="grdPeriodos_InitNewRow" OnStartRowEditing="grdPeriodos_StartRowEditing"
                    OnCommandButtonInitialize="grdPeriodos_CommandButtonInitialize" OnHtmlRowPrepared="grdPeriodos_HtmlRowPrepared"
                    OnHtmlDataCellPrepared="prepararData">
                    <SettingsEditing Mode="Inline" />
                    <Columns>
                        <dx:GridViewCommandColumn ShowEditButton="true" />
                        <dx:GridViewDataTextColumn FieldName="per_codigo" Caption="Código" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="per_mes_nombre" Caption="Mes" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="per_anio" Caption="Año" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="per_descripcion" Caption="Descripción" />
                        <dx:GridViewDataTextColumn FieldName="per_estado" Caption="Estado" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="per_usuario_creacion" Caption="Creado por" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="per_fecha_creacion" Caption="Fecha de creación" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="per_usuario_cierre" Caption="Cerrado por" ReadOnly="true" />
                        <dx:GridViewDataTextColumn FieldName="per_fecha_cierre" Caption="Fecha de cierre" ReadOnly="true" />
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
    <dx:ASPxPopupControl ID="ASPxPopupControl1" runat="server" HeaderText="Nuevo periodo">
        <ContentCollection>
            <dx:PopupControlContentControl runat="server">
                <dx:ASPxPanel ID="ASPxPanel1" runat="server">
                    <PanelCollection>
                        <dx:PanelContent runat="server">
                            <dx:ASPxValidationSummary ID="ASPxValidationSummary1" runat="server" />
                            <dx:ASPxFormLayout ID="ASPxFormLayout2" runat="server">
                                <Items>
                                    <dx:LayoutItem Caption="Mes" runat="server"><dx:ASPxComboBox ID="cbmeses" runat="server" /></dx:LayoutItem>
                                    <dx:LayoutItem Caption="Año" runat="server"><dx:ASPxComboBox ID="cbAnios" runat="server" /></dx:LayoutItem>
                                    <dx:LayoutItem Caption="Descripción" runat="server"><dx:ASPxTextBox ID="tb_descripcion" runat="server" /></dx:LayoutItem>
                                </Items>
                            </dx:ASPxFormLayout>
                        </dx:PanelContent>
                    </PanelCollection>
                </dx:ASPxPanel>
                <dx:ASPxButton ID="ASPxButton1" runat="server" Text="Guardar" OnClick="btOK_Click" />
                <dx:ASPxButton ID="ASPxButton2" runat="server" Text="Cancelar" OnClick="btOK_ClicKcLOSE" />
            </dx:PopupControlContentControl>
        </ContentCollection>
    </dx:ASPxPopupControl>
</asp:Content>
