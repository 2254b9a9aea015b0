// Stands in for the DevExpress ASP.NET controls' export options and resource access settings
// (DevExpress.XtraPrinting, DevExpress.Export, DevExpress.Security.Resources); the .xlsx is written with the Open XML SDK.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace DevExpress.Export
{
    public enum ExportType { Default, DataAware, WYSIWYG }
}

namespace DevExpress.XtraPrinting
{
    public partial class XlsxExportOptions { }
    public partial class XlsxExportOptionsEx : XlsxExportOptions
    {
        public DevExpress.Export.ExportType ExportType { get; set; }
    }

    /// <summary>Writes a table (first row the headers) as a one-sheet workbook.</summary>
    internal static class XlsxWriter
    {
        public static byte[] Write(IEnumerable<object[]> table)
        {
            using (var ms = new MemoryStream())
            {
                using (var doc = SpreadsheetDocument.Create(ms, SpreadsheetDocumentType.Workbook))
                {
                    var wb = doc.AddWorkbookPart();
                    wb.Workbook = new Workbook();
                    var ws = wb.AddNewPart<WorksheetPart>();
                    var data = new SheetData();
                    ws.Worksheet = new Worksheet(data);
                    wb.Workbook.AppendChild(new Sheets(new Sheet { Id = wb.GetIdOfPart(ws), SheetId = 1, Name = "Hoja1" }));
                    foreach (var r in table) data.AppendChild(new Row(r.Select(MakeCell)));
                }
                return ms.ToArray();
            }
        }

        static Cell MakeCell(object v)
        {
            if (v is int || v is long || v is decimal || v is double || v is short || v is float)
                return new Cell { DataType = CellValues.Number, CellValue = new CellValue(Convert.ToString(v, CultureInfo.InvariantCulture)) };
            var s = v is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(v);
            return new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text(s ?? "")) };
        }
    }
}

namespace DevExpress.Security.Resources
{
    public abstract partial class AccessRule { internal string Target; }
    public partial class DirectoryAccessRule : AccessRule
    {
        public static DirectoryAccessRule Allow(string directory) { return new DirectoryAccessRule { Target = directory }; }
    }
    public partial class UrlAccessRule : AccessRule
    {
        public static UrlAccessRule Allow() { return new UrlAccessRule(); }
    }
    public partial class AccessRuleSet
    {
        public AccessRule[] Rules { get; private set; } = new AccessRule[0];
        /// <summary>
        /// Only keeps the rules it is given, whereas DevExpress applies them to restrict which
        /// directories and URLs its components may load data resources from.
        /// </summary>
        public void SetRules(params AccessRule[] rules) { Rules = rules; }
    }
    public static partial class AccessSettings
    {
        public static AccessRuleSet DataResources { get; } = new AccessRuleSet();
    }
}
