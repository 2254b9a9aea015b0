// Stands in for the DevExpress ASP.NET controls (DevExpress.Web): buttons, labels, text boxes, check box, panels,
// popups, form layout, validation summary and loading panel, rendered as plain HTML with ordinary postbacks.
using System;
using System.Collections.ObjectModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    public partial class ASPxWebControl : WebControl
    {
        // Raised for errors inside callbacks; this stand-in makes no callbacks.
        public static event EventHandler CallbackError;
        public ASPxWebControl() : base(HtmlTextWriterTag.Div) { }
        protected ASPxWebControl(HtmlTextWriterTag tag) : base(tag) { }
        internal string PostBack(string arg) { return Page.ClientScript.GetPostBackEventReference(this, arg); }
        internal static string Enc(object o) { return HttpUtility.HtmlEncode(Convert.ToString(o)); }
        internal static Control Find(Control root, string id)
        {
            if (root.ID == id) return root;
            foreach (Control c in root.Controls) { var f = Find(c, id); if (f != null) return f; }
            return null;
        }
        internal void ShowParentPopup()
        {
            for (var p = Parent; p != null; p = p.Parent) if (p is ASPxPopupControl pc) pc.ShowOnPageLoad = true;
        }
    }

    public partial class ASPxButton : ASPxWebControl, IPostBackEventHandler
    {
        public ASPxButton() : base(HtmlTextWriterTag.Input) { }
        public string Text { get { return (string)ViewState["T"] ?? ""; } set { ViewState["T"] = value; } }
        /// <summary>ID of the ASPxPopupControl that a click shows (before Click is raised).</summary>
        public string PopupControlID { get; set; }
        public event EventHandler Click;
        protected override void AddAttributesToRender(HtmlTextWriter w)
        {
            w.AddAttribute("type", "button");
            w.AddAttribute("value", Text);
            w.AddAttribute("onclick", PostBack(""), false);
            base.AddAttributesToRender(w);
        }
        /// <summary>
        /// DevExpress's ASPxButton, with CausesValidation on by default, validates the page before
        /// raising Click; this stub runs no validation, so Click sees whatever the editors posted.
        /// </summary>
        public void RaisePostBackEvent(string arg)
        {
            if (PopupControlID != null && Find(Page, PopupControlID) is ASPxPopupControl p) p.ShowOnPageLoad = true;
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class ASPxLabel : ASPxWebControl
    {
        public ASPxLabel() : base(HtmlTextWriterTag.Span) { }
        public string Text { get { return (string)ViewState["T"] ?? ""; } set { ViewState["T"] = value; } }
        protected override void RenderContents(HtmlTextWriter w) { w.Write(Enc(Text)); }
    }

    public partial class ASPxTextBox : ASPxWebControl, IPostBackDataHandler
    {
        public ASPxTextBox() : base(HtmlTextWriterTag.Input) { }
        public string Text { get { return (string)ViewState["T"] ?? ""; } set { ViewState["T"] = value; } }
        public bool Password { get; set; }
        protected override void AddAttributesToRender(HtmlTextWriter w)
        {
            w.AddAttribute("type", Password ? "password" : "text");
            w.AddAttribute("name", UniqueID);
            w.AddAttribute("value", Password ? "" : Text);
            base.AddAttributesToRender(w);
        }
        public bool LoadPostData(string key, System.Collections.Specialized.NameValueCollection values) { Text = values[key]; return false; }
        public void RaisePostDataChangedEvent() { }
    }

    public partial class ASPxCheckBox : ASPxWebControl, IPostBackDataHandler
    {
        public ASPxCheckBox() : base(HtmlTextWriterTag.Span) { }
        public bool Checked { get { return ViewState["C"] is bool b && b; } set { ViewState["C"] = value; } }
        public bool AutoPostBack { get; set; }
        public string Text { get; set; }
        public event EventHandler CheckedChanged;
        protected override void OnPreRender(EventArgs e) { base.OnPreRender(e); Page.RegisterRequiresPostBack(this); }
        protected override void RenderContents(HtmlTextWriter w)
        {
            w.Write("<label><input type=\"checkbox\" name=\"" + UniqueID + "\"" + (Checked ? " checked" : "")
                + (AutoPostBack ? " onclick=\"" + PostBack("") + "\"" : "") + "/>" + Enc(Text) + "</label>");
        }
        public bool LoadPostData(string key, System.Collections.Specialized.NameValueCollection values)
        {
            bool c = values[key] != null;
            if (c == Checked) return false;
            Checked = c;
            return true;
        }
        public void RaisePostDataChangedEvent() { CheckedChanged?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>A collection whose items join the owner's child controls as they are added.</summary>
    public partial class OwnedCollection<T> : Collection<T> where T : Control
    {
        readonly Control owner;
        public OwnedCollection(Control owner) { this.owner = owner; }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); owner.Controls.Add(item); }
    }

    [ParseChildren(false)]
    public partial class ContentControl : Control { }
    public partial class PanelContent : ContentControl { }
    public partial class PopupControlContentControl : ContentControl { }
    public partial class ContentControlCollection : OwnedCollection<ContentControl> { public ContentControlCollection(Control o) : base(o) { } }

    [ParseChildren(true), PersistChildren(false)]
    public partial class ASPxPanel : ASPxWebControl
    {
        ContentControlCollection items;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ContentControlCollection PanelCollection { get { return items ?? (items = new ContentControlCollection(this)); } }
    }

    public partial class ASPxCallbackPanel : ASPxPanel { }

    /// <summary>Shows its content only on the response in which ShowOnPageLoad was set.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public partial class ASPxPopupControl : ASPxWebControl
    {
        ContentControlCollection items;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ContentControlCollection ContentCollection { get { return items ?? (items = new ContentControlCollection(this)); } }
        public string HeaderText { get { return (string)ViewState["H"] ?? ""; } set { ViewState["H"] = value; } }
        public bool ShowOnPageLoad { get; set; }
        protected override void Render(HtmlTextWriter w)
        {
            w.Write("<div id=\"" + ClientID + "\" class=\"dxpc\" style=\"" + (ShowOnPageLoad
                ? "position:fixed;top:15%;left:30%;z-index:10;background:#fff;border:1px solid #666;padding:10px;min-width:320px;box-shadow:0 0 12px #888"
                : "display:none") + "\"><div class=\"dxpc-header\"><b>" + Enc(HeaderText) + "</b></div>");
            RenderChildren(w);
            w.Write("</div>");
        }
    }

    [ParseChildren(false)]
    public partial class LayoutItem : Control
    {
        public string Caption { get; set; }
    }
    public partial class LayoutItemCollection : OwnedCollection<LayoutItem> { public LayoutItemCollection(Control o) : base(o) { } }

    /// <summary>A table of captions beside their nested controls.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public partial class ASPxFormLayout : ASPxWebControl
    {
        LayoutItemCollection items;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public LayoutItemCollection Items { get { return items ?? (items = new LayoutItemCollection(this)); } }
        public ASPxFormLayout() : base(HtmlTextWriterTag.Table) { }
        protected override void RenderContents(HtmlTextWriter w)
        {
            foreach (var i in Items)
            {
                if (!i.Visible) continue;
                w.Write("<tr><td>" + Enc(i.Caption) + "</td><td>");
                i.RenderControl(w);
                w.Write("</td></tr>");
            }
        }
    }

    // Client-side validation and the loading indicator have no part in plain postbacks: nothing to render.
    public partial class ASPxValidationSummary : ASPxWebControl { protected override void Render(HtmlTextWriter w) { } }
    public partial class ASPxLoadingPanel : ASPxWebControl { protected override void Render(HtmlTextWriter w) { } }
}
