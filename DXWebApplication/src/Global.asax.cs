/*
 * Application hooks: at start-up, DevExpress callback errors are routed to Application_Error and
 * data resource access rules are set; the other handlers are empty.
 */
using DevExpress.Security.Resources;
using DevExpress.Web;
using System;
using System.Web;
using System.Web.SessionState;

namespace DXWebApplication {
    public class Global_asax : System.Web.HttpApplication {
        protected void Application_Start(object sender, EventArgs e) {
            DevExpress.Web.ASPxWebControl.CallbackError += new EventHandler(Application_Error);
            // Resources may be read from the ~/Content folder and from URLs.
            AccessSettings.DataResources.SetRules(
                DirectoryAccessRule.Allow(Server.MapPath("~/Content")),
                UrlAccessRule.Allow());            
        }

        protected void Application_End(object sender, EventArgs e) {

        }

        void Application_Error(object sender, EventArgs e) {
        }

        protected void Session_Start(object sender, EventArgs e) {
            
        }

        protected void Session_End(object sender, EventArgs e) {
            
        }
    }
}
