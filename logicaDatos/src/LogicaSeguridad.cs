/*
 * Reads security data from the EasySeguridad database with Dapper: the permission rows a user has
 * under the fixed application code "REP", and the single user record matching a short name. Each
 * call opens and disposes its own connection and turns any exception into a null result.
 */
using conexion;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace logicaDatos
{
    public class LogicaSeguridad
    {
        public LogicaSeguridad() { }

        public List<AtribucionesModel> ObtenerAtribuciones(string usuario,string perfil)
        {
            ObtenerConexion d = new ObtenerConexion("EasySeguridad");
            // Fixed application code, so only permission rows registered under "REP" are returned,
            // whatever perfil holds; perfil is not used in the query.
            string sistema = "REP";
            try
            {
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();

                    string query = "SELECT * FROM EasySeguridad.dbo.Atribuciones (nolock) WHERE aplicacion = @aplicacion AND nombrecorto = @usuario";

                    var param = new { aplicacion = sistema, usuario = usuario };

                    var result = connection.Query<AtribucionesModel>(query, param).ToList();
                    return result;
                }
            }
            catch (Exception)
            {

            }
            // Reached only after an exception; an empty list means the user has no rows, while
            // null means the lookup failed.
            return null;
        }

        public UsuariosModel ObtenerDatosEmpleado(string usuario)
        {
            ObtenerConexion d = new ObtenerConexion("EasySeguridad");
            try
            {
                using (SqlConnection connection = new SqlConnection(d.connectionString))
                {
                    connection.Open();

                    string query = "SELECT * FROM EasySeguridad.dbo.Usuarios WITH (NOLOCK) WHERE nombrecorto = @usuario";

                    var param = new { usuario = usuario };
                    // FirstOrDefault returns null when no user matches, which looks the same to
                    // callers as the null from the catch block.
                    return connection.Query<UsuariosModel>(query, param).FirstOrDefault();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
