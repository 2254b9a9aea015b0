<%-- Stands in for the company's sign-in web service (WSEasyLogin.asmx, the wsLogin.WSEasyLoginSoap contract):
     only Authenticate, answered from the users and passwords in usuarios.txt (one "user:password" a line). --%>
<%@ WebService Language="C#" Class="WSEasyLogin" %>
using System;
using System.IO;
using System.Web;
using System.Web.Services;

[WebService(Namespace = "http://tempuri.org/")]
public class WSEasyLogin : WebService
{
    [WebMethod]
    public bool Authenticate(string usuario, string clave)
    {
        foreach (string linea in File.ReadAllLines(HttpContext.Current.Server.MapPath("~/usuarios.txt")))
        {
            int i = linea.IndexOf(':');
            if (i > 0 && string.Equals(linea.Substring(0, i).Trim(), usuario, StringComparison.OrdinalIgnoreCase))
                return linea.Substring(i + 1) == clave;
        }
        return false;
    }
}
