/*
 * Reads and writes the administration data reached through the "ReporteConsep" connection: office
 * licences, movement types, periods, the product catalogue, company parameters, and lists of
 * employees and franchisees. Each method gets its connection string from
 * ObtenerConexion("ReporteConsep"), opens its own SqlConnection and disposes it before returning.
 * No state is shared between calls, so they can be made in any order. Reads map result columns to
 * model properties by name through Dapper or fill a DataTable. Writes either hand a model to
 * Dapper, which binds each @name to the property of that name, or bind SqlCommand parameters one
 * by one. Error handling differs per method: some return null or false after catching, others let
 * the exception reach the caller.
 */
using Dapper;
using conexion;
using conexion.Entidades;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Data;

namespace logicaDatos
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls.
    /// </summary>
    public class LogicaNegocioAdministracion
    {
        public LogicaNegocioAdministracion()
        {
        }

        /// <summary>
        /// Returns every office licence row, or null if anything fails; the exception message is
        /// written to the console, not rethrown.
        /// </summary>
        public List<OficinasLicenciasModel> Licencias()
        {
            ObtenerConexion conex = new ObtenerConexion("ReporteConsep");
            try
            {
                using (SqlConnection con = new SqlConnection(conex.connectionString))
                {
                    con.Open();
                    // CONVERT style 120 gives text as yyyy-mm-dd hh:mi:ss, and varchar(10) keeps
                    // only the yyyy-mm-dd part, so every date column reaches the model as a
                    // date-only string.
                    string sql = @"select ofi_codigo, ofi_nombre, ofi_licencia, ofi_franquicia, ofi_estado, convert(varchar(10),ofi_fecha_apertura,120) as ofi_fecha_apertura, convert(varchar(10),ofi_fecha_emision_licencia,120) as ofi_fecha_emision_licencia, convert(varchar(10),ofi_fecha_vigencia_licencia,120) as ofi_fecha_vigencia_licencia, ofi_cedula_representante, ofi_nombres_representante,ofi_usuario_actualizacion, convert(varchar(10), ofi_fecha_actualizacion, 120) as ofi_fecha_actualizacion, ofi_usuario_carga, convert(varchar(10), ofi_fecha_carga, 120) as ofi_fecha_carga from CONSEP_OficinasLicencias ";
                    return con.Query<OficinasLicenciasModel>(sql).ToList();
                }
            }
            catch (Exception ex) { Console.WriteLine("Error in Licencias: " + ex.Message); }
            return null;
        }

        /// <summary>
        /// Returns all movement types, or null on any failure; the exception is discarded without
        /// logging, so callers cannot tell an error from a null result.
        /// </summary>
        public List<TipoMovimientosModel> TiposMovimientos()
        {
            ObtenerConexion conex = new ObtenerConexion("ReporteConsep");
            try
            {
                using (SqlConnection con = new SqlConnection(conex.connectionString))
                {
                    con.Open();
                    // varchar(19) keeps the whole yyyy-mm-dd hh:mi:ss text of style 120, unlike
                    // the date-only columns in Licencias.
                    string sql = @"
                        SELECT 
                            mov_codigo_mov, 
                            mov_codigo, 
                            mov_descripcion, 
                            mov_naturaleza, 
                            mov_consep, 
                            mov_usuario_crea, 
                            mov_usuario_actualiza,
                            CONVERT(VARCHAR(19), mov_fecha_creado, 120) AS mov_fecha_creado,
                            CONVERT(VARCHAR(19), mov_fecha_modificado, 120) AS mov_fecha_modificado 
                        FROM dbo.GEN_RPT_Movimiento;
                    ";
                    return con.Query<TipoMovimientosModel>(sql).ToList();
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Returns all periods, newest first, or null on any failure with the exception discarded.
        /// </summary>
        public List<PeriodosModel> obtenerPeriodos()
        {
            ObtenerConexion conex = new ObtenerConexion("ReporteConsep");
            try
            {
                using (SqlConnection con = new SqlConnection(conex.connectionString))
                {
                    con.Open();
                    // Style 20 produces the same yyyy-mm-dd hh:mi:ss text as 120, and that layout
                    // sorts as text in the same order as the dates, so the descending order lists
                    // the latest created period first.
                    string sql = @"select per_codigo, per_mes,per_anio,per_mes_nombre,per_descripcion,per_estado, per_usuario_creacion,per_usuario_cierre, convert(varchar(19),per_fecha_creacion,20)as per_fecha_creacion,convert(varchar(19),per_fecha_cierre,20)as per_fecha_cierre from CONSEP_Periodo order by per_fecha_creacion desc;";
                    return con.Query<PeriodosModel>(sql).ToList();
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Returns the whole product catalogue, or null on any failure with the exception
        /// discarded.
        /// </summary>
        public List<ProductosModel> obtenerProductos()
        {
            ObtenerConexion conex = new ObtenerConexion("ReporteConsep");
            try
            {
                using (SqlConnection con = new SqlConnection(conex.connectionString))
                {
                    con.Open();
                    string sql = @"select compania,codigo_articulo,codigo_consep,unidad_medida_consep,nombre_consep,cat_estado,cat_usuario_creacion,cat_usuario_modificacion, convert(varchar(19),cat_fecha_creacion,120)as cat_fecha_creacion,convert(varchar(19),cat_fecha_modificacion,120)as cat_fecha_modificacion from dbo.GEN_RPT_CatalogoProductos;";
                    return con.Query<ProductosModel>(sql).ToList();
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Fills a DataTable with CEDULA and EMPLEADO columns for people whose id or name starts
        /// with filtro. There is no try/catch, so connection or SQL errors propagate to the caller.
        /// </summary>
        public DataTable ObtenerRepresentantesFiltrados(string filtro, int skip, int take)
        {
            var dt = new DataTable();
            // TOP (@take) limits only the first SELECT of the UNION; matching franchisee rows from
            // the second SELECT are appended without that limit. UNION also drops rows that are
            // identical in both columns.
            string sql = @"
            select top (@take) CEDULA collate Modern_Spanish_CI_AS as CEDULA, 
                CEDULA + ' ' + APELLIDOS + ' ' + NOMBRES collate Modern_Spanish_CI_AS AS EMPLEADO
            from [bdgeneral].[dbo].[EMPLEADOS] 
            where (CEDULA like @param or APELLIDOS + NOMBRES like @param) 
                and ACTIVO = 1
            OR CEDULA = '1700000000'
            union  
            select substring(cli_numero_idcliente, 1, 10) as CEDULA,
                substring(cli_numero_idcliente, 1, 10) + ' ' + nombre as EMPLEADO
            from comisionfranquiciados.dbo.VTA_FRA_FranquiciadosFarmacia 
            where (substring(cli_numero_idcliente, 1, 10) like @param or nombre like @param) 
                and far_estado='A'";

            // Two stacked using blocks dispose the command and then the connection even when Fill
            // throws.
            using (var con = new SqlConnection(
                new ObtenerConexion("ReporteConsep").connectionString))
            using (var cmd = new SqlCommand(sql, con))
            {
                // The trailing % makes LIKE a prefix match: filtro "17" matches ids starting with
                // 17. A null filtro concatenates to "%" in C#, which matches every row.
                cmd.Parameters.AddWithValue("@param", filtro + "%");
                cmd.Parameters.AddWithValue("@take", take);
                con.Open();

                // Fill would open a closed connection itself; the explicit Open above means it
                // only reads.
                var da = new SqlDataAdapter(cmd);
                da.Fill(dt);
            }

            return dt;
        }

        /// <summary>
        /// Inserts or updates one catalogue product keyed on codigo_articulo. Returns true when the
        /// statement ran without error, whether a row was inserted, updated or left as it was, and
        /// false after logging any exception to the console.
        /// </summary>
        public bool UpdateInsertProductos(ProductosModel productos)
        {
            try
            {
                ObtenerConexion conex = new ObtenerConexion("ReporteConsep");
                // On a match the update refreshes cat_usuario_modificacion and
                // cat_fecha_modificacion but leaves the creation user and date untouched. On no
                // match the insert stamps cat_fecha_creacion with getdate() and leaves the
                // modification fields unset.
                string sql = @"
                                        MERGE dbo.GEN_RPT_CatalogoProductos AS a " + @" USING (VALUES (@compania, @codigo_articulo,@codigo_consep, @unidad_medida_consep, @nombre_consep,@cat_estado,@cat_usuario_creacion,@cat_usuario_modificacion,@cat_reporta_movimiento)) AS t(compania, codigo_articulo,codigo_consep, unidad_medida_consep, nombre_consep,cat_estado,cat_usuario_creacion,cat_usuario_modificacion,cat_reporta_movimiento) " + @"
                                                        ON a.codigo_articulo = t.codigo_articulo " + @"
                                               WHEN MATCHED THEN " + @"
                                                   UPDATE SET a.compania = t.compania,a.codigo_articulo = t.codigo_articulo,a.codigo_consep = t.codigo_consep, a.unidad_medida_consep = t.unidad_medida_consep, a.nombre_consep=t.nombre_consep, a.cat_estado=t.cat_estado, a.cat_usuario_modificacion=t.cat_usuario_modificacion,a.cat_fecha_modificacion= getdate() , a.cat_reporta_movimiento=t.cat_reporta_movimiento " + @"
                                               WHEN NOT MATCHED THEN " + @"
                                                   INSERT ( compania, codigo_articulo, codigo_consep, unidad_medida_consep, nombre_consep, cat_estado, cat_usuario_creacion, cat_fecha_creacion, cat_reporta_movimiento )  " + @"
                                                   VALUES ( compania, codigo_articulo, codigo_consep, unidad_medida_consep, nombre_consep, cat_estado, cat_usuario_creacion, getdate(), cat_reporta_movimiento);";

                using (SqlConnection con = new SqlConnection(conex.connectionString))
                {
                    // Dapper opens the closed connection for this call and takes each @parameter
                    // from the property of the same name on productos; the MERGE returns no rows,
                    // so the query result is ignored.
                    con.Query<ProductosModel>(sql, productos);
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in UpdateInsertProductos: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Looks up one article and its distribution unit in the EASY linked server. It returns an
        /// empty list, never null, when nothing matches; query errors propagate because there is no
        /// try/catch.
        /// </summary>
        public List<ProductosModel> getProductoUnd(string codigo)
        {
            ObtenerConexion conex = new ObtenerConexion("ReporteConsep");
            List<ProductosModel> sqlTabla = new List<ProductosModel>();
            using (SqlConnection con = new SqlConnection(conex.connectionString))
            {
                // The LEFT JOIN keeps an article whose unit is not found, with
                // unidad_medida_consep left null. Columns are aliased to the ProductosModel
                // property names so Dapper can map them.
                sqlTabla = con.Query<ProductosModel>("select a.compania, a.codigo as codigo_articulo, a.descripcion as nombre_consep,u.unidadmedida  as unidad_medida_consep from EASY.easygestionempresarial.dbo.tbl_articulos a left join EASY.easygestionempresarial.dbo.tbl_unidadmedida u on a.unidad_distribucion = u.idunidadmedida where codigo=@codigo;", new { codigo }).AsList();
            }
            if (sqlTabla == null || sqlTabla.Count == 0)
            {
                return new List<ProductosModel>();
            }
            return sqlTabla;
        }

        /// <summary>
        /// Adds to CONSEP_OficinasLicencias every qualifying office from the EASY office table that
        /// is not yet there. Running it again inserts only offices added since. Returns false after
        /// logging any exception.
        /// </summary>
        public bool CopiarOficinas(string nombreCorto)
        {
            try
            {
                ObtenerConexion conex = new ObtenerConexion("ReporteConsep");

                // The SELECT feeds an INSERT with no column list, so its fourteen values must
                // follow the table's column order; adding or reordering a column changes where
                // each value lands. The COLLATE clause lets codes from the two databases be
                // compared. Only active offices ('A') in the listed SUCURSAL codes are copied, and
                // codes '000' and 'TOT' are skipped.
                string insertOficinaLicencia = @"
            INSERT INTO CONSEP_OficinasLicencias
             select o.oficina, o.Nombre,'X', o.estado,fecha_apertura,null,null, null,@NombreCorto,getdate(),null,null,null,null 
        from EASY.EasyGestionEmpresarial.dbo.oficina o where o.oficina collate SQL_Latin1_General_CP1_CI_AS 
        not in(select ofi_codigo from CONSEP_OficinasLicencias) and (o.SUCURSAL='002' or o.SUCURSAL='003' or o.SUCURSAL='004' or o.SUCURSAL='008' or o.SUCURSAL='009')
        and o.oficina not in('000','TOT')and o.estado='A';";

                using (SqlConnection con = new SqlConnection(conex.connectionString))
                {
                    con.Open();

                    using (SqlCommand cmd = new SqlCommand(insertOficinaLicencia, con))
                    {
                        // A null nombreCorto is stored as SQL NULL instead of causing a
                        // missing-parameter error.
                        cmd.Parameters.AddWithValue("@NombreCorto", (object)nombreCorto ?? DBNull.Value);
                        cmd.ExecuteNonQuery();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in CopiarOficinas: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Copies estado and es_franquicia from the EASY office table onto each matching licence
        /// row. Rows are touched only when a value differs or ofi_franquicia is still null. Returns
        /// true when the statement ran, even if zero rows changed.
        /// </summary>
        public bool updateEstadosOficinas()
        {
            try
            {
                ObtenerConexion conex = new ObtenerConexion("ReporteConsep");

                // The COLLATE clauses let columns from databases with different collations be
                // compared. The "is null" test is needed because <> against a null ofi_franquicia
                // is never true, so such rows would otherwise never be filled.
                string updateSql = @"
            update CONSEP_OficinasLicencias set ofi_estado = o.estado, ofi_franquicia = o.es_franquicia from CONSEP_OficinasLicencias c, EASY.EasyGestionEmpresarial.dbo.oficina o
     where c.ofi_codigo collate SQL_Latin1_General_CP1_CI_AS = o.oficina and (c.ofi_estado collate SQL_Latin1_General_CP1_CI_AS <> o.estado or c.ofi_franquicia collate SQL_Latin1_General_CP1_CI_AS <> o.es_franquicia or c.ofi_franquicia is null); ";

                using (SqlConnection con = new SqlConnection(conex.connectionString))
                {
                    con.Open();

                    using (SqlCommand cmd = new SqlCommand(updateSql, con))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in ActualizarOficinas: " + ex.Message);
                return false;
            }
        }



        /// <summary>
        /// Returns employees and franchisees in one list, or null on any failure with the exception
        /// discarded.
        /// </summary>
        public List<Representante> ObtenerEmpleados()
        {
            ObtenerConexion conex = new ObtenerConexion("ReporteConsep");
            try
            {
                using (SqlConnection con = new SqlConnection(conex.connectionString))
                {
                    con.Open();
                    // The franchisee SELECT supplies empty APELLIDOS and EMAIL so both halves of
                    // the UNION have the same five columns. TOP 100 applies only to the employee
                    // half. The first ten characters of cli_numero_idcliente serve as CEDULA.
                    string sql = @" select top 100 CEDULA collate Modern_Spanish_CI_AS as CEDULA, CEDULA +' '+APELLIDOS+' '+NOMBRES collate Modern_Spanish_CI_AS AS EMPLEADO,  NOMBRES collate Modern_Spanish_CI_AS as NOMBRES, APELLIDOS collate Modern_Spanish_CI_AS as APELLIDOS,    EMAIL collate Modern_Spanish_CI_AS as EMAIL  from [bdgeneral].[dbo].[EMPLEADOS] where ACTIVO = 1 OR CEDULA='1700000000'union  select  substring(cli_numero_idcliente,1,10) as CEDULA ,substring(cli_numero_idcliente,1,10)+' '+nombre as EMPLEADO,             nombre as NOMBRES, '' as APELLIDOS, '' as EMAIL from comisionfranquiciados.dbo.VTA_FRA_FranquiciadosFarmacia where far_estado='A';";
                    return con.Query<Representante>(sql).ToList();
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Returns false when no row has this ofi_codigo. The row count decides the result and
        /// exceptions propagate to the caller. A null property value is saved as NULL.
        /// </summary>
        public bool UpdateOficinaLicencia(OficinasLicenciasModel oficina)
        {
            ObtenerConexion conex = new ObtenerConexion("ReporteConsep");
            using (var con = new SqlConnection(conex.connectionString))
            using (var cmd = new SqlCommand(@"UPDATE dbo.CONSEP_OficinasLicencias
                         SET ofi_licencia = @ofi_licencia,
                             ofi_fecha_emision_licencia = @ofi_fecha_emision_licencia,
                             ofi_fecha_vigencia_licencia = @ofi_fecha_vigencia_licencia,
                             ofi_usuario_actualizacion = @ofi_usuario_actualizacion,
                             ofi_fecha_actualizacion = getdate(),
                             ofi_cedula_representante = @ofi_cedula_representante,
                             ofi_nombres_representante = @ofi_nombres_representante
                         WHERE ofi_codigo = @ofi_codigo", con))
            {
                // ofi_codigo is the only value passed without the null-to-DBNull conversion used
                // for the other fields.
                cmd.Parameters.AddWithValue("@ofi_codigo", oficina.ofi_codigo);
                cmd.Parameters.AddWithValue("@ofi_licencia", (object)oficina.ofi_licencia ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@ofi_fecha_emision_licencia", (object)oficina.ofi_fecha_emision_licencia ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@ofi_fecha_vigencia_licencia", (object)oficina.ofi_fecha_vigencia_licencia ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@ofi_usuario_actualizacion", (object)oficina.ofi_usuario_actualizacion ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@ofi_cedula_representante", (object)oficina.ofi_cedula_representante ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@ofi_nombres_representante", (object)oficina.ofi_nombres_representante ?? DBNull.Value);
                // The connection opens only after every parameter is bound, so it stays open just
                // for the single ExecuteNonQuery.
                con.Open();
                return cmd.ExecuteNonQuery() > 0;
            }
        }

        /// <summary>
        /// Inserts or updates one movement type keyed on mov_codigo_mov. Returns true when the
        /// MERGE ran and false after logging any exception.
        /// </summary>
        public bool UpdateInsertTipoMovimiento(TipoMovimientosModel movimiento)
        {
            try
            {
                ObtenerConexion conex = new ObtenerConexion("ReporteConsep");
                // A match overwrites code, CONSEP code, description and updating user and stamps
                // mov_fecha_modificado. The insert branch sets mov_fecha_creado with getdate() and
                // writes only the columns named in its list.
                string sql = @"
                                        MERGE dbo.GEN_RPT_Movimiento AS a " + @" USING (VALUES (@mov_codigo_mov, @mov_codigo,@mov_consep, @mov_descripcion, @mov_usuario_crea,@mov_usuario_actualiza)) AS t(mov_codigo_mov, mov_codigo,mov_consep, mov_descripcion, mov_usuario_crea,mov_usuario_actualiza) " + @"
                                                        ON a.mov_codigo_mov = t.mov_codigo_mov " + @"
                                               WHEN MATCHED THEN " + @"
                                                   UPDATE SET a.mov_codigo = t.mov_codigo,a.mov_consep = t.mov_consep,a.mov_descripcion = t.mov_descripcion, a.mov_usuario_actualiza = t.mov_usuario_actualiza, a.mov_fecha_modificado = getdate() " + @"
                                               WHEN NOT MATCHED THEN " + @"
                                                   INSERT ( mov_codigo, mov_consep, mov_descripcion, mov_usuario_crea, mov_fecha_creado )  " + @"
                                                   VALUES ( mov_codigo, mov_consep, mov_descripcion, mov_usuario_crea, getdate());";

                using (SqlConnection con = new SqlConnection(conex.connectionString))
                {
                    // As in UpdateInsertProductos, Dapper opens the connection and binds the
                    // @names from the properties of movimiento.
                    con.Query<TipoMovimientosModel>(sql, movimiento);
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in UpdateInsertTipoMovimiento: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns every company-parameter row, or null on any failure with the exception
        /// discarded.
        /// </summary>
        public List<ParametrosEmpresaModel> Lisempresa()
        {
            ObtenerConexion conex = new ObtenerConexion("ReporteConsep");
            try
            {
                using (SqlConnection con = new SqlConnection(conex.connectionString))
                {
                    con.Open();
                    // SELECT * maps by column name, so a table column with no matching
                    // ParametrosEmpresaModel property is left out of the result.
                    string sql = @"select * from dbo.CONSEP_PAR_ParametrosEmpresa ";
                    return con.Query<ParametrosEmpresaModel>(sql).ToList();
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// The company row is identified by emp_ruc. The result is true only if at least one row
        /// was updated. A null property value is saved as NULL.
        /// </summary>
        public bool UpdateEmpresa(ParametrosEmpresaModel empresa)
        {
            ObtenerConexion conex = new ObtenerConexion("ReporteConsep");
            using (var con = new SqlConnection(conex.connectionString))
            using (var cmd = new SqlCommand(@"UPDATE dbo.CONSEP_PAR_ParametrosEmpresa
                         SET emp_codigo_empresa_consep = @emp_codigo_empresa_consep,
                             emp_licencia_consep = @emp_licencia_consep,
                             emp_razon_social = @emp_razon_social,
                             emp_codigo_sin_movimiento = @emp_codigo_sin_movimiento,
                             emp_usuario_actualiza = @emp_usuario_actualiza,
                             emp_fecha_actualizacion = getdate()
                         WHERE emp_ruc = @emp_ruc", con))
            {
                cmd.Parameters.AddWithValue("@emp_ruc", empresa.emp_ruc);
                cmd.Parameters.AddWithValue("@emp_codigo_empresa_consep", (object)empresa.emp_codigo_empresa_consep ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@emp_licencia_consep", (object)empresa.emp_licencia_consep ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@emp_razon_social", (object)empresa.emp_razon_social ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@emp_codigo_sin_movimiento", (object)empresa.emp_codigo_sin_movimiento ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@emp_usuario_actualiza", (object)empresa.emp_usuario_actualiza ?? DBNull.Value);
                // emp_fecha_actualizacion is set by the server's getdate(), not by a value sent
                // from the model.
                con.Open();
                return cmd.ExecuteNonQuery() > 0;
            }
        }

        /// <summary>
        /// Inserts a period or updates the description of an existing one, keyed on per_codigo.
        /// Returns true when the MERGE ran and false after logging any exception.
        /// </summary>
        public bool UpdateInsertPeriodo(PeriodosModel periodo)
        {
            try
            {
                ObtenerConexion conex = new ObtenerConexion("ReporteConsep");
                // On a match only per_descripcion changes; month, year, state and creation data of
                // an existing period stay as first inserted, so passing a different per_estado
                // here does not change it. The insert stamps per_fecha_creacion with getdate().
                string sql = @"
                                        MERGE dbo.CONSEP_Periodo AS a " + @" USING (VALUES (@per_codigo, @per_mes ,@per_anio,@per_mes_nombre,@per_descripcion,@per_estado,@per_usuario_creacion)) AS t(per_codigo, per_mes ,per_anio,per_mes_nombre,per_descripcion,per_estado,per_usuario_creacion) " + @"
                                                        ON a.per_codigo = t.per_codigo " + @"
                                               WHEN MATCHED THEN " + @"
                                                   UPDATE SET a.per_descripcion = t.per_descripcion " + @"
                                               WHEN NOT MATCHED THEN " + @"
                                                   INSERT ( per_codigo, per_mes, per_anio, per_mes_nombre, per_descripcion, per_estado, per_usuario_creacion, per_fecha_creacion )  " + @"
                                                   VALUES (  per_codigo, per_mes, per_anio, per_mes_nombre, per_descripcion, per_estado, per_usuario_creacion, getdate());";

                using (SqlConnection con = new SqlConnection(conex.connectionString))
                {
                    // Dapper opens the connection and binds each @per_ parameter from the property
                    // of the same name on periodo.
                    con.Query<PeriodosModel>(sql, periodo);
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in UpdateInsertPeriodo: " + ex.Message);
                return false;
            }
        }
    }
}
