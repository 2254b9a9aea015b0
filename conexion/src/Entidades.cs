/*
 * Holds plain row classes with get/set auto-properties; apart from ProductosModel.DisplayText they
 * compute nothing, so any rule on their values lives in the code that fills or reads them. A
 * property whose name matches no returned column keeps its default (null, 0 or false). The two
 * classes in the conexion namespace carry the security lookups that Login checks.
 */
using System;

// Entities that the data layer fills with Dapper and the pages bind; each property is a column
// that its query returns, or a member that a page reads.
namespace conexion.Entidades
{
    /// <summary>
    /// fecha_mov is a string while anio and mes are ints, so any date arithmetic needs parsing
    /// first; mov_codigo and codigo_consep are ints here, whereas TipoMovimientosModel.mov_codigo
    /// and ProductosModel.codigo_consep are strings, so matching them needs a conversion (5 against
    /// "5").
    /// </summary>
    public class MovimientosModel
    {
        public int mov_codigo { get; set; }
        public string oficina { get; set; }
        public int codigo_consep { get; set; }
        public string tipo_mov { get; set; }
        public string descripcion { get; set; }
        public string naturaleza { get; set; }
        public string codigo_producto { get; set; }
        public string fecha_mov { get; set; }
        public int cantidad { get; set; }
        public int Cantidad_Total { get; set; }
        public string descripcion_a { get; set; }
        public string idbodega { get; set; }
        public string Serie_Factura { get; set; }
        public string nombre_razon { get; set; }
        public int repetido { get; set; }
        public int anio { get; set; }
        public int mes { get; set; }
    }

    public class ReporteDetalleModel
    {
        public int rep_codigo { get; set; }
        public string rep_codigo_empresa { get; set; }
        /// <summary>
        /// rep_codigo_consep is an int, like MovimientosModel.codigo_consep, so the two compare
        /// without conversion.
        /// </summary>
        public int rep_codigo_consep { get; set; }
        public int rep_anio { get; set; }
        public int rep_mes { get; set; }
        /// <summary>
        /// rep_secuencial is a long, the only 64-bit member in these classes, so copying it into an
        /// int overflows past 2,147,483,647.
        /// </summary>
        public long rep_secuencial { get; set; }
        public string rep_tipo_mov { get; set; }
        public string rep_serie_factura { get; set; }
        public string rep_licencia_consep { get; set; }
        public int rep_ingreso { get; set; }
        public int rep_egreso { get; set; }
        public string rep_nombre_razon { get; set; }
        public string codigo { get; set; }
    }

    /// <summary>
    /// The header rows of ReporteCabeceraSQL, which ArchivoArcsaModell already describes.
    /// </summary>
    public class ReporteCabeceraModel : ArchivoArcsaModell
    {
    }

    public class PeriodosActivos
    {
        public string periodo { get; set; }
        public string nombre_periodo { get; set; }
    }

    public class OficinasLicenciasModel
    {
        public string ofi_codigo { get; set; }
        public string ofi_nombre { get; set; }
        public string ofi_licencia { get; set; }
        public string ofi_franquicia { get; set; }
        public string ofi_estado { get; set; }
        public string ofi_fecha_apertura { get; set; }
        /// <summary>
        /// The two licence dates are nullable DateTime while the other fecha members are strings;
        /// code that reads them must handle null, as for an office with no validity date.
        /// </summary>
        public DateTime? ofi_fecha_emision_licencia { get; set; }
        public DateTime? ofi_fecha_vigencia_licencia { get; set; }
        public string ofi_cedula_representante { get; set; }
        public string ofi_nombres_representante { get; set; }
        public string ofi_usuario_actualizacion { get; set; }
        public string ofi_fecha_actualizacion { get; set; }
        public string ofi_usuario_carga { get; set; }
        public string ofi_fecha_carga { get; set; }
    }

    public class TipoMovimientosModel
    {
        public int mov_codigo_mov { get; set; }
        public string mov_codigo { get; set; }
        public string mov_descripcion { get; set; }
        public string mov_naturaleza { get; set; }
        public string mov_consep { get; set; }
        public string mov_usuario_crea { get; set; }
        public string mov_usuario_actualiza { get; set; }
        public string mov_fecha_creado { get; set; }
        public string mov_fecha_modificado { get; set; }
    }

    public class PeriodosModel
    {
        public int per_codigo { get; set; }
        public int per_mes { get; set; }
        public int per_anio { get; set; }
        public string per_mes_nombre { get; set; }
        public string per_descripcion { get; set; }
        public string per_estado { get; set; }
        public string per_usuario_creacion { get; set; }
        public string per_usuario_cierre { get; set; }
        public string per_fecha_creacion { get; set; }
        public string per_fecha_cierre { get; set; }
    }

    /// <summary>
    /// DisplayText is computed on each read, never stored; with codigo_articulo "A1" and a null
    /// nombre_consep it gives "A1 - ", since string concatenation treats null as empty.
    /// </summary>
    public class ProductosModel
    {
        public string compania { get; set; }
        public string codigo_articulo { get; set; }
        public string codigo_consep { get; set; }
        public string unidad_medida_consep { get; set; }
        public string nombre_consep { get; set; }
        /// <summary>
        /// cat_estado is a bool but cat_reporta_movimiento an int, so the latter can hold values
        /// other than 0 and 1.
        /// </summary>
        public bool cat_estado { get; set; }
        public string cat_usuario_creacion { get; set; }
        public string cat_usuario_modificacion { get; set; }
        public string cat_fecha_creacion { get; set; }
        public string cat_fecha_modificacion { get; set; }
        public int cat_reporta_movimiento { get; set; }
        /// <summary>Text of the product combo: the article code and its name.</summary>
        public string DisplayText { get { return codigo_articulo + " - " + nombre_consep; } }
    }

    public class Representante
    {
        public string CEDULA { get; set; }
        public string EMPLEADO { get; set; }
        public string NOMBRES { get; set; }
        public string APELLIDOS { get; set; }
        public string EMAIL { get; set; }
    }
}

// LogicaSeguridad reads these two through the conexion namespace alone.
namespace conexion
{
    /// <summary>One permission row of EasySeguridad.dbo.Atribuciones.</summary>
    public class AtribucionesModel
    {
        /// <summary>
        /// Login only counts these rows: any row at all lets the user in, whatever aplicacion or
        /// perfil it holds.
        /// </summary>
        public string aplicacion { get; set; }
        public string nombrecorto { get; set; }
        public string perfil { get; set; }
    }

    /// <summary>One user of EasySeguridad.dbo.Usuarios.</summary>
    public class UsuariosModel
    {
        /// <summary>
        /// nombrecorto is the only member Login reads, storing it in Session["usuariologin"].
        /// </summary>
        public string nombrecorto { get; set; }
        public string nombres { get; set; }
        public string apellidos { get; set; }
        public string cedula { get; set; }
        public string email { get; set; }
        public string estado { get; set; }
    }
}
