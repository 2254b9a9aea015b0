// Stands in for the DevExpress ASP.NET controls (DevExpress.Web): the grid view, rendered as an HTML table with an
// inline edit row; Edit/Update/Cancel are ordinary postbacks to the grid; the editing row's key is kept in view state.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.Data;

namespace DevExpress.Web
{
    /// <summary>
    /// Mimics the DevExpress grid with a table rendered in one pass. DataBind keeps the rows in
    /// session state so postbacks can find them again, and a regex-limited filter picks the visible
    /// rows. An edit started by a postback keeps its key in view state and builds template
    /// containers in CreateChildControls. The edit row's inputs are named from the grid's UniqueID
    /// and column position, and the update postback reads them back from the form.
    /// </summary>
    public enum GridViewEditingMode { Inline, EditForm, EditFormAndDisplayRow, PopupEditForm, Batch }
    public enum GridViewRowType { Data, InlineEdit, EditForm, Header }
    public enum ColumnCommandButtonType { Edit, New, Delete, Update, Cancel }

    public partial class GridViewEditingSettings
    {
        /// <summary>
        /// Mode is stored but never read: the stub always renders an inline edit row, while
        /// DevExpress renders the editing mode chosen here.
        /// </summary>
        public GridViewEditingMode Mode { get; set; }
    }

    [ParseChildren(true)]
    public partial class GridViewColumn
    {
        string caption;
        public string Name { get; set; }
        public string Caption { get { return caption ?? (this as GridViewDataColumn)?.FieldName ?? ""; } set { caption = value; } }
        public bool Visible { get; set; } = true;
    }

    public partial class GridViewCommandColumn : GridViewColumn
    {
        public bool ShowEditButton { get; set; }
    }

    public partial class GridViewDataColumn : GridViewColumn
    {
        public string FieldName { get; set; }
        public bool ReadOnly { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewEditItemTemplateContainer))]
        public ITemplate EditItemTemplate { get; set; }
    }
    public partial class GridViewDataTextColumn : GridViewDataColumn { }
    public partial class GridViewDataCheckColumn : GridViewDataColumn { }
    public partial class GridViewDataDateColumn : GridViewDataColumn { }

    public partial class GridViewColumnCollection : Collection<GridViewColumn>
    {
        /// <summary>The column with this name, else field name, else caption.</summary>
        public GridViewColumn this[string name]
        {
            get
            {
                return this.FirstOrDefault(c => c.Name == name) ?? this.FirstOrDefault(c => (c as GridViewDataColumn)?.FieldName == name)
                    ?? this.FirstOrDefault(c => c.Caption == name);
            }
        }
    }

    public partial class GridViewEditItemTemplateContainer : Control, INamingContainer, IDataItemContainer
    {
        public object DataItem { get; set; }
        public int DataItemIndex { get; set; }
        public int DisplayIndex { get { return DataItemIndex; } }
        internal bool Binding;
        public override void DataBind() { Binding = true; base.DataBind(); Binding = false; }
    }

    public delegate void ASPxGridViewCommandButtonEventHandler(object sender, ASPxGridViewCommandButtonEventArgs e);
    public partial class ASPxGridViewCommandButtonEventArgs : EventArgs
    {
        public ASPxGridViewCommandButtonEventArgs(ColumnCommandButtonType type, int index) { ButtonType = type; VisibleIndex = index; }
        public ColumnCommandButtonType ButtonType { get; }
        public int VisibleIndex { get; }
        public bool Visible { get; set; } = true;
    }

    public delegate void ASPxGridViewTableRowEventHandler(object sender, ASPxGridViewTableRowEventArgs e);
    public partial class ASPxGridViewTableRowEventArgs : EventArgs
    {
        readonly object row;
        public ASPxGridViewTableRowEventArgs(GridViewRowType type, int index, object row, TableRow tr) { RowType = type; VisibleIndex = index; this.row = row; Row = tr; }
        public GridViewRowType RowType { get; }
        public int VisibleIndex { get; }
        public TableRow Row { get; }
        public object GetValue(string fieldName) { return DataHelper.Field(row, fieldName); }
    }

    public delegate void ASPxGridViewTableDataCellEventHandler(object sender, ASPxGridViewTableDataCellEventArgs e);
    public partial class ASPxGridViewTableDataCellEventArgs : EventArgs
    {
        readonly object row;
        public ASPxGridViewTableDataCellEventArgs(GridViewDataColumn col, int index, object row, TableCell cell) { DataColumn = col; VisibleIndex = index; this.row = row; Cell = cell; }
        public GridViewDataColumn DataColumn { get; }
        public int VisibleIndex { get; }
        public TableCell Cell { get; }
        public object CellValue { get { return DataHelper.Field(row, DataColumn.FieldName); } }
        public object GetValue(string fieldName) { return DataHelper.Field(row, fieldName); }
    }

    [ParseChildren(true), PersistChildren(false)]
    public partial class ASPxGridView : ASPxWebControl, INamingContainer, IPostBackEventHandler
    {
        List<object> rows;
        bool autoColumns;
        readonly Dictionary<GridViewDataColumn, GridViewEditItemTemplateContainer> templates = new Dictionary<GridViewDataColumn, GridViewEditItemTemplateContainer>();

        public ASPxGridView() : base(HtmlTextWriterTag.Table) { }
        public object DataSource { get; set; }
        public string KeyFieldName { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnCollection Columns { get; } = new GridViewColumnCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewEditingSettings SettingsEditing { get; } = new GridViewEditingSettings();
        /// <summary>Only "field = 'value'" (or empty) is understood.</summary>
        public string FilterExpression { get { return (string)ViewState["F"] ?? ""; } set { ViewState["F"] = value; } }
        string EditKey { get { return (string)ViewState["K"]; } set { ViewState["K"] = value; } }
        bool NewRow { get { return ViewState["N"] != null; } set { ViewState["N"] = value ? (object)true : null; } }

        public event ASPxDataUpdatingEventHandler RowUpdating;
        public event ASPxDataInitNewRowEventHandler InitNewRow;
        public event ASPxStartRowEditingEventHandler StartRowEditing;
        public event ASPxGridViewCommandButtonEventHandler CommandButtonInitialize;
        public event ASPxGridViewTableRowEventHandler HtmlRowPrepared;
        public event ASPxGridViewTableDataCellEventHandler HtmlDataCellPrepared;

        string SessionKey { get { return "dxgrid:" + Page.AppRelativeVirtualPath + ":" + UniqueID; } }

        /// <summary>Rows bound in this request, else (on a postback) the rows bound last time.</summary>
        List<object> AllRows
        {
            get
            {
                // Bound rows are kept in session state and reused on postbacks, whereas the
                // DevExpress grid keeps no rows between requests and needs its data source again
                // each time.
                if (rows == null && Page.IsPostBack && Context.Session != null) rows = Context.Session[SessionKey] as List<object>;
                return rows ?? (rows = new List<object>());
            }
        }

        List<object> VisibleRows
        {
            get
            {
                var m = Regex.Match(FilterExpression, @"^\s*\[?(\w+)\]?\s*=\s*'(.*)'\s*$");
                return m.Success ? AllRows.Where(r => Convert.ToString(DataHelper.Field(r, m.Groups[1].Value)) == m.Groups[2].Value).ToList() : AllRows;
            }
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            rows = DataHelper.Rows(DataSource).ToList();
            if (Context.Session != null) Context.Session[SessionKey] = rows;
            AutoColumns(DataSource);
        }

        /// <summary>With no columns in the markup: one text column per public property of the rows.</summary>
        void AutoColumns(object source)
        {
            if (Columns.Count > 0 && !autoColumns) return;
            autoColumns = true;
            Columns.Clear();
            // Every generated column is a text column, while DevExpress picks the column type from
            // the property type, for example a check column for a bool.
            foreach (PropertyDescriptor p in DataHelper.Properties(source)) Columns.Add(new GridViewDataTextColumn { FieldName = p.Name });
        }

        object KeyOf(object row) { return DataHelper.Field(row, KeyFieldName); }
        object EditRow { get { return EditKey == null ? null : AllRows.FirstOrDefault(r => Convert.ToString(KeyOf(r)) == EditKey); } }
        IEnumerable<GridViewDataColumn> EditColumns { get { return Columns.OfType<GridViewDataColumn>().Where(c => c.Visible); } }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            templates.Clear();
            if (EditKey == null && !NewRow) return;
            int i = 0;
            foreach (var c in EditColumns)
            {
                i++;
                if (c.EditItemTemplate == null) continue;
                var t = new GridViewEditItemTemplateContainer { ID = "t" + i };
                c.EditItemTemplate.InstantiateIn(t);
                Controls.Add(t);
                templates[c] = t;
            }
        }

        public Control FindEditRowCellTemplateControl(GridViewDataColumn column, string id)
        {
            EnsureChildControls();
            return column != null && templates.TryGetValue(column, out var t) ? t.FindControl(id) : null;
        }

        public object GetRowValues(int visibleIndex, params string[] fieldNames)
        {
            var rs = VisibleRows;
            if (visibleIndex < 0 || visibleIndex >= rs.Count) return null;
            var vals = fieldNames.Select(f => DataHelper.Field(rs[visibleIndex], f)).ToArray();
            return vals.Length == 1 ? vals[0] : vals;
        }

        void StartEdit(object row, bool isNew)
        {
            EditKey = isNew ? null : Convert.ToString(KeyOf(row));
            NewRow = isNew;
            ChildControlsCreated = false;
            EnsureChildControls();
            foreach (var t in templates.Values) { t.DataItem = row; t.DataBind(); }
        }

        public void CancelEdit()
        {
            EditKey = null;
            NewRow = false;
            ChildControlsCreated = false;
        }

        public void AddNewRow()
        {
            var e = new ASPxDataInitNewRowEventArgs();
            InitNewRow?.Invoke(this, e);
            StartEdit(null, true);
            ViewState["V"] = e.NewValues.Cast<System.Collections.DictionaryEntry>().ToDictionary(d => (string)d.Key, d => Convert.ToString(d.Value));
        }

        public void RaisePostBackEvent(string arg)
        {
            if (arg.StartsWith("E:"))
            {
                var row = AllRows.FirstOrDefault(r => Convert.ToString(KeyOf(r)) == arg.Substring(2));
                if (row == null) return;
                var e = new ASPxStartRowEditingEventArgs(KeyOf(row));
                StartRowEditing?.Invoke(this, e);
                if (!e.Cancel) StartEdit(row, false);
            }
            else if (arg == "C") CancelEdit();
            else if (arg == "U")
            {
                var row = EditRow;
                if (row == null && !NewRow) return;
                var e = new ASPxDataUpdatingEventArgs();
                if (KeyFieldName != null) e.Keys[KeyFieldName] = KeyOf(row);
                int i = 0;
                foreach (var c in EditColumns)
                {
                    i++;
                    e.OldValues[c.FieldName] = DataHelper.Field(row, c.FieldName);
                    e.NewValues[c.FieldName] = c.EditItemTemplate != null ? DataHelper.Field(row, c.FieldName) : Posted(c, Page.Request.Form[UniqueID + "_e" + i]);
                }
                // A new row ends editing with no event and its values are dropped, where
                // DevExpress raises RowInserting for it.
                if (!NewRow) RowUpdating?.Invoke(this, e);
                // Without Cancel the edit just closes, whereas DevExpress tries to write the new
                // values to its data source.
                if (!e.Cancel) CancelEdit();
            }
        }

        static object Posted(GridViewDataColumn c, string s)
        {
            if (c is GridViewDataCheckColumn) return s != null && s != "False";
            if (string.IsNullOrEmpty(s)) return null;
            if (c is GridViewDataDateColumn && DateTime.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var d)) return d;
            return s;
        }

        string Link(string text, string arg) { return "<a href=\"javascript:" + PostBack(arg).Replace("\"", "&quot;") + "\">" + text + "</a> "; }

        protected override void AddAttributesToRender(HtmlTextWriter w)
        {
            w.AddAttribute("border", "1");
            w.AddAttribute("cellpadding", "4");
            w.AddStyleAttribute("border-collapse", "collapse");
            base.AddAttributesToRender(w);
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            if (Columns.Count == 0) AutoColumns(AllRows);
            var cols = Columns.Where(c => c.Visible).ToList();
            w.Write("<tr>");
            foreach (var c in cols) w.Write("<th>" + Enc(c.Caption) + "</th>");
            w.Write("</tr>");
            if (NewRow) RenderEditRow(w, cols, null, -1);
            // All visible rows are rendered on one page, while DevExpress pages them, ten rows a
            // page by default.
            var rs = VisibleRows;
            for (int i = 0; i < rs.Count; i++)
            {
                var row = rs[i];
                // The edit row raises no HtmlRowPrepared here, where DevExpress raises it with the
                // InlineEdit row type.
                if (EditKey != null && Convert.ToString(KeyOf(row)) == EditKey) { RenderEditRow(w, cols, row, i); continue; }
                var tr = new TableRow();
                foreach (var c in cols)
                {
                    var cell = new TableCell();
                    if (c is GridViewCommandColumn cc)
                    {
                        var e = new ASPxGridViewCommandButtonEventArgs(ColumnCommandButtonType.Edit, i);
                        if (cc.ShowEditButton) CommandButtonInitialize?.Invoke(this, e);
                        // The link texts are fixed Spanish words, where DevExpress uses its
                        // localized button captions.
                        if (cc.ShowEditButton && e.Visible) cell.Text = Link("Editar", "E:" + KeyOf(row));
                    }
                    else if (c is GridViewDataColumn dc)
                    {
                        var v = DataHelper.Field(row, dc.FieldName);
                        cell.Text = v is bool b ? "<input type=\"checkbox\" disabled" + (b ? " checked" : "") + "/>" : Enc(v is DateTime d && c is GridViewDataDateColumn ? d.ToShortDateString() : v);
                        HtmlDataCellPrepared?.Invoke(this, new ASPxGridViewTableDataCellEventArgs(dc, i, row, cell));
                    }
                    tr.Cells.Add(cell);
                }
                HtmlRowPrepared?.Invoke(this, new ASPxGridViewTableRowEventArgs(GridViewRowType.Data, i, row, tr));
                tr.RenderControl(w);
            }
        }

        void RenderEditRow(HtmlTextWriter w, List<GridViewColumn> cols, object row, int index)
        {
            var values = ViewState["V"] as Dictionary<string, string>;
            w.Write("<tr class=\"dxgvEditingRow\">");
            foreach (var c in cols)
            {
                w.Write("<td>");
                if (c is GridViewCommandColumn) w.Write(Link("Actualizar", "U") + Link("Cancelar", "C"));
                else if (c is GridViewDataColumn dc)
                {
                    int n = EditColumns.TakeWhile(x => x != dc).Count() + 1;
                    object v = row != null ? DataHelper.Field(row, dc.FieldName) : values != null && values.TryGetValue(dc.FieldName ?? "", out var s) ? s : null;
                    string name = " name=\"" + UniqueID + "_e" + n + "\"";
                    if (templates.TryGetValue(dc, out var t)) t.RenderControl(w);
                    else if (dc.ReadOnly) w.Write("<input type=\"hidden\"" + name + " value=\"" + Enc(v) + "\"/>" + Enc(v));
                    else if (dc is GridViewDataCheckColumn) w.Write("<input type=\"checkbox\"" + name + (v is bool b && b ? " checked" : "") + "/>");
                    else if (dc is GridViewDataDateColumn) w.Write("<input type=\"date\"" + name + " value=\"" + (v is DateTime d ? d.ToString("yyyy-MM-dd") : Enc(v)) + "\"/>");
                    else w.Write("<input type=\"text\"" + name + " value=\"" + Enc(v) + "\"/>");
                }
                w.Write("</td>");
            }
            w.Write("</tr>");
        }

        /// <summary>
        /// The options argument is not used, while DevExpress applies it to the export.
        /// </summary>
        public void ExportXlsxToResponse(DevExpress.XtraPrinting.XlsxExportOptions options)
        {
            if (Columns.Count == 0) AutoColumns(AllRows);
            var cols = Columns.OfType<GridViewDataColumn>().Where(c => c.Visible).ToList();
            var table = new List<object[]> { cols.Select(c => (object)c.Caption).ToArray() };
            table.AddRange(VisibleRows.Select(r => cols.Select(c => DataHelper.Field(r, c.FieldName)).ToArray()));
            var bytes = DevExpress.XtraPrinting.XlsxWriter.Write(table);
            var resp = Page.Response;
            resp.Clear();
            resp.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
            resp.AddHeader("Content-Disposition", "attachment; filename=" + ID + ".xlsx");
            resp.BinaryWrite(bytes);
            resp.End();
        }
    }
}

namespace DevExpress.Web.Data
{
    public delegate void ASPxDataUpdatingEventHandler(object sender, ASPxDataUpdatingEventArgs e);
    public partial class ASPxDataUpdatingEventArgs : CancelEventArgs
    {
        public OrderedDictionary Keys { get; } = new OrderedDictionary();
        public OrderedDictionary OldValues { get; } = new OrderedDictionary();
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
    }

    public delegate void ASPxDataInitNewRowEventHandler(object sender, ASPxDataInitNewRowEventArgs e);
    public partial class ASPxDataInitNewRowEventArgs : EventArgs
    {
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
    }

    public delegate void ASPxStartRowEditingEventHandler(object sender, ASPxStartRowEditingEventArgs e);
    public partial class ASPxStartRowEditingEventArgs : CancelEventArgs
    {
        public ASPxStartRowEditingEventArgs(object key) { EditingKeyValue = key; }
        public object EditingKeyValue { get; }
    }
}
