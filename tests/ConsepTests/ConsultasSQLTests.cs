/*
 * Checks two guards in ConsultasSQL. Year or month text that is not a number throws
 * FormatException in both detail queries. A user name's single quotes are doubled, so the whole
 * name stays inside its N'...' literal.
 */
using System;
using conexion;
using Xunit;

namespace ConsepTests
{
    public class ConsultasSQLTests
    {
        [Theory]
        [InlineData("20a4", "3")]
        [InlineData("2024", "")]
        public void NonNumericYearOrMonthIsRefusedBeforeAnySql(string anio, string mes)
        {
            Assert.Throws<FormatException>(() => ConsultasSQL.CrearReporteDetalleSQL(anio, mes));
            Assert.Throws<FormatException>(() => ConsultasSQL.VerReporteDetalleSQL(anio, mes));
        }

        [Fact]
        public void UserNameWithQuoteStaysInsideItsLiteral()
        {
            string sql = ConsultasSQL.ReporteCabeceraSQL(2024, 3, "O'Hara'; DROP TABLE x; --");
            Assert.Contains("@_Usuario= N'O''Hara''; DROP TABLE x; --';", sql);
        }
    }
}
