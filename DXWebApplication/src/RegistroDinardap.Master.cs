using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DXWebApplication {
    public partial class LightMaster : MasterPage {
        protected void Page_Load(object sender, EventArgs e) {
            // Every page of the menu needs the user that the login page keeps; without it (an
            // expired session, nobody logged in) the login page opens before any handler runs.
            if (Session["usuariologin"] == null) Response.Redirect("~/Login.aspx");
        }
    }
}
