<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="DXWebApplication.Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Reporte CONSEP - Ingreso</title>
    <style>
        body { font-family: Segoe UI, Arial, sans-serif; font-size: 14px; background: #eef2f6; }
        .caja { width: 320px; margin: 80px auto; padding: 24px; background: #fff; border: 1px solid #c8d3de; }
        .caja h2 { margin-top: 0; color: #2d5f8b; }
        .fila { margin-bottom: 12px; }
        .fila input[type=text], .fila input[type=password] { box-sizing: border-box; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <div class="caja">
            <h2>Reporte CONSEP</h2>
            <div class="fila">Usuario<br /><dx:ASPxTextBox ID="txtUsuario" runat="server" Width="100%" /></div>
            <div class="fila">Clave<br /><dx:ASPxTextBox ID="txtClave" runat="server" Password="true" Width="100%" /></div>
            <div class="fila"><dx:ASPxButton ID="btnIngresar" runat="server" Text="Ingresar" OnClick="btnIngresar_Click" /></div>
            <dx:ASPxLabel ID="lblMensaje" runat="server" ForeColor="Red" />
        </div>
    </form>
</body>
</html>
