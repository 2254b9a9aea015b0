// Stands in for the DevExpress ASP.NET controls (DevExpress.Web): the combo box, rendered as a <select> that posts
// back its value, with an optional filter box whose text raises ItemsRequestedByFilterCondition on the server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web.UI;

namespace DevExpress.Web
{
    public partial class ListEditItem
    {
        public ListEditItem() { }
        public ListEditItem(string text, object value) { Text = text; Value = value; }
        public string Text { get; set; }
        public object Value { get; set; }
    }

    public partial class ListEditItemCollection : List<ListEditItem> { }

    public delegate void ListEditItemsRequestedByFilterConditionEventHandler(object source, ListEditItemsRequestedByFilterConditionEventArgs e);

    public partial class ListEditItemsRequestedByFilterConditionEventArgs : EventArgs
    {
        public ListEditItemsRequestedByFilterConditionEventArgs(string filter, int begin, int end) { Filter = filter; BeginIndex = begin; EndIndex = end; }
        public string Filter { get; }
        public int BeginIndex { get; }
        public int EndIndex { get; }
    }

    public partial class ASPxComboBox : ASPxWebControl, IPostBackDataHandler, IPostBackEventHandler
    {
        object value;
        string filter;
        public ASPxComboBox() : base(HtmlTextWriterTag.Span) { }
        public object DataSource { get; set; }
        public string ValueField { get; set; }
        public string TextField { get; set; }
        public ListEditItemCollection Items { get; } = new ListEditItemCollection();
        public event ListEditItemsRequestedByFilterConditionEventHandler ItemsRequestedByFilterCondition;

        /// <summary>The value stays when the items are rebuilt; the selection is found again by value.</summary>
        public object Value { get { return SelectedItem != null ? SelectedItem.Value : value; } set { this.value = value; } }
        public int SelectedIndex
        {
            get { return value == null ? -1 : Items.FindIndex(i => Convert.ToString(i.Value) == Convert.ToString(value)); }
            set { this.value = value >= 0 && value < Items.Count ? Items[value].Value : null; }
        }
        public ListEditItem SelectedItem { get { int i = SelectedIndex; return i < 0 ? null : Items[i]; } }

        public override void DataBind()
        {
            if (DataSource != null)
            {
                Items.Clear();
                foreach (var row in DataHelper.Rows(DataSource))
                {
                    var v = DataHelper.Field(row, ValueField ?? TextField);
                    Items.Add(new ListEditItem(Convert.ToString(DataHelper.Field(row, TextField ?? ValueField) ?? v), v));
                }
            }
            // Binding expressions inside a grid's edit template are evaluated only while the grid binds the template.
            if (!(NamingContainer is GridViewEditItemTemplateContainer t) || t.Binding) base.DataBind();
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            if (ItemsRequestedByFilterCondition != null)
                w.Write("<input type=\"text\" name=\"" + UniqueID + "_f\" value=\"" + Enc(filter) + "\" placeholder=\"Buscar...\"/>"
                    + "<input type=\"button\" value=\"Buscar\" onclick=\"" + PostBack("F") + "\"/>");
            w.Write("<select name=\"" + UniqueID + "\"><option value=\"\"></option>");
            int sel = SelectedIndex;
            for (int i = 0; i < Items.Count; i++)
                w.Write("<option value=\"" + Enc(Items[i].Value) + "\"" + (i == sel ? " selected" : "") + ">" + Enc(Items[i].Text) + "</option>");
            w.Write("</select>");
        }

        public bool LoadPostData(string key, NameValueCollection values)
        {
            var v = values[key];
            value = string.IsNullOrEmpty(v) ? null : v;
            filter = values[key + "_f"];
            return !string.IsNullOrEmpty(filter) && ItemsRequestedByFilterCondition != null;
        }

        // A typed filter asks the page for the matching items on every postback, so a chosen item stays findable.
        public void RaisePostDataChangedEvent()
        {
            // DevExpress raises this event in a callback, with BeginIndex and EndIndex taken from
            // the items the client scrolls to; this stub raises it on a full postback whenever a
            // filter was typed, always with 0 and 99, so a handler that pages by these indexes
            // returns only its first page.
            ItemsRequestedByFilterCondition(this, new ListEditItemsRequestedByFilterConditionEventArgs(filter, 0, 99));
        }

        /// <summary>
        /// The real combo filters by callback without reloading the page; here the Buscar button
        /// posts the page back, so this reopens any enclosing popup, which would otherwise render
        /// hidden.
        /// </summary>
        public void RaisePostBackEvent(string arg) { ShowParentPopup(); }
    }

    /// <summary>Reads rows and fields of a data source (lists of objects, DataTable, DataView).</summary>
    internal static class DataHelper
    {
        public static IEnumerable<object> Rows(object source)
        {
            if (source is IListSource ls) source = ls.GetList();
            if (source is IEnumerable e) foreach (var r in e) yield return r;
        }
        public static object Field(object row, string name)
        {
            if (row == null || string.IsNullOrEmpty(name)) return null;
            var v = TypeDescriptor.GetProperties(row).Find(name, true)?.GetValue(row);
            return v is DBNull ? null : v;
        }
        public static PropertyDescriptorCollection Properties(object source)
        {
            if (source is IListSource ls) source = ls.GetList();
            if (source is ITypedList tl) return tl.GetItemProperties(null);
            foreach (var r in Rows(source)) return TypeDescriptor.GetProperties(r);
            foreach (var i in source.GetType().GetInterfaces())
                if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)) return TypeDescriptor.GetProperties(i.GetGenericArguments()[0]);
            return PropertyDescriptorCollection.Empty;
        }
    }
}
