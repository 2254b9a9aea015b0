using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DXWebApplication {
    public partial class LightMaster : MasterPage {
        protected void Page_Load(object sender, EventArgs e) {
        }
    }
}
