<%@ Application Inherits="DXWebApplication.Global_asax" Language="C#" %>
