-- Stands in for the outside databases that the program reaches through its SQL Server connection:
-- the ERP (linked server EASY, database EasyGestionEmpresarial), bdgeneral, comisionfranquiciados
-- and EasySeguridad. Tables, the ERP's procedure and a few sample rows; movements are dated in the
-- current month and the month before, counted from the day the script runs.
CREATE DATABASE EasyGestionEmpresarial;
GO
USE EasyGestionEmpresarial;
GO
CREATE TABLE dbo.tbl_unidadmedida (idunidadmedida int NOT NULL PRIMARY KEY, unidadmedida varchar(20) NULL);
CREATE TABLE dbo.tbl_articulos (compania varchar(10) NULL, codigo varchar(20) NOT NULL PRIMARY KEY, descripcion varchar(150) NULL, unidad_distribucion int NULL);
CREATE TABLE dbo.SI_Articulo_Complemento (arc_codigo varchar(20) NOT NULL PRIMARY KEY, arc_codigo_consep int NULL, arc_autorizacion_psico varchar(150) NULL);
CREATE TABLE dbo.oficina (oficina varchar(10) NOT NULL PRIMARY KEY, Nombre varchar(100) NULL, estado char(1) NULL, es_franquicia char(1) NULL, fecha_apertura datetime NULL, SUCURSAL varchar(3) NULL);
CREATE TABLE dbo.tbl_kardex (id int IDENTITY(1,1) NOT NULL PRIMARY KEY, oficina varchar(10) NULL, tipo_mov varchar(10) NULL, naturaleza char(1) NULL,
    codigo varchar(20) NULL, fecha datetime NULL, cantidad int NULL, cantidad_total int NULL, idbodega varchar(10) NULL, serie_factura varchar(25) NULL,
    numero_idcliente varchar(20) NULL, id_bodega varchar(10) NULL, nombre_razon varchar(150) NULL, licencia varchar(100) NULL);
GO
-- The month's movements of psychotropic articles, in the column order of ReporteConsep's GEN_RPT_MovimientosFull
-- (its identity column left out), the quantity named cantidad.
CREATE PROCEDURE dbo.PA_CONSEP_MovimientosPsicotropicos @anio int, @mes int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT c.arc_codigo_consep AS codigo_consep, k.oficina, k.tipo_mov, a.descripcion, k.naturaleza, k.codigo AS codigo_producto,
        k.fecha AS fecha_mov, k.cantidad, k.cantidad_total, o.Nombre AS descripcion_a, k.idbodega, k.serie_factura,
        k.numero_idcliente, k.id_bodega, k.nombre_razon, k.licencia AS licencia_consep, 'A' AS estado,
        CAST(NULL AS varchar(150)) AS mov_razon_social, CAST(NULL AS varchar(100)) AS mov_licencia, CAST(NULL AS varchar(5)) AS mov_consep
    FROM dbo.tbl_kardex k
    INNER JOIN dbo.tbl_articulos a ON a.codigo = k.codigo
    INNER JOIN dbo.SI_Articulo_Complemento c ON c.arc_codigo = k.codigo
    LEFT JOIN dbo.oficina o ON o.oficina = k.oficina
    WHERE YEAR(k.fecha) = @anio AND MONTH(k.fecha) = @mes AND c.arc_codigo_consep IS NOT NULL
    ORDER BY k.fecha, k.id;
END
GO
INSERT INTO dbo.tbl_unidadmedida VALUES (1, 'TABLETA'), (2, 'AMPOLLA'), (3, 'FRASCO');
INSERT INTO dbo.tbl_articulos VALUES ('1', '1001', 'CLONAZEPAM 2MG TABLETA', 1), ('1', '1002', 'ALPRAZOLAM 0.5MG TABLETA', 1),
    ('1', '1003', 'FENOBARBITAL 100MG TABLETA', 1), ('1', '1004', 'DIAZEPAM 10MG AMPOLLA', 2), ('1', '1005', 'MIDAZOLAM 15MG/3ML AMPOLLA', 2),
    ('1', '2001', 'PARACETAMOL 500MG TABLETA', NULL);
INSERT INTO dbo.SI_Articulo_Complemento VALUES ('1001', 501, 'AUT-PSI-1001'), ('1002', 502, 'AUT-PSI-1002'), ('1003', 503, 'AUT-PSI-1003'),
    ('1004', 504, 'AUT-PSI-1004'), ('1005', 505, 'AUT-PSI-1005');
INSERT INTO dbo.oficina VALUES ('101', 'Farmacia Centro', 'A', 'N', '2010-03-01', '002'), ('102', 'Farmacia Norte', 'A', 'S', '2012-06-15', '003'),
    ('103', 'Farmacia Sur', 'A', 'N', '2014-01-20', '004'), ('104', 'Farmacia Cumbayá', 'A', 'N', '2016-09-05', '008'),
    ('105', 'Farmacia Los Chillos', 'A', 'S', '2018-11-11', '009'), ('106', 'Farmacia El Valle', 'I', 'N', '2011-02-01', '002'),
    ('107', 'Bodega Guayaquil', 'A', 'N', '2009-05-05', '001'), ('TOT', 'Total compañía', 'A', 'N', NULL, '002');
DECLARE @a0 int = YEAR(GETDATE()), @m0 int = MONTH(GETDATE());
DECLARE @a1 int = CASE WHEN @m0 = 1 THEN @a0 - 1 ELSE @a0 END, @m1 int = CASE WHEN @m0 = 1 THEN 12 ELSE @m0 - 1 END;
INSERT INTO dbo.tbl_kardex (oficina, tipo_mov, naturaleza, codigo, fecha, cantidad, cantidad_total, idbodega, serie_factura, numero_idcliente, id_bodega, nombre_razon, licencia) VALUES
    ('101', 'COM', 'I', '1001', DATEFROMPARTS(@a1, @m1, 2), 100, 100, 'B01', '001-001-000000101', '1790011122001', 'B01', 'Distribuidora Farmacéutica del Pacífico S.A.', 'LIC-PRV-778'),
    ('101', 'FAC', 'E', '1001', DATEFROMPARTS(@a1, @m1, 5), 2, 2, 'B01', '001-002-000004501', '1712345678', 'B01', 'José Peña Ibáñez, Cía. Ltda.', '0'),
    ('102', 'FAC', 'E', '1002', DATEFROMPARTS(@a1, @m1, 6), 3, 3, 'B02', '002-001-000000777', '0912345678', 'B02', 'Clínica Santa Mónica; María Ortíz', ''),
    ('101', 'DEV', 'I', '1001', DATEFROMPARTS(@a1, @m1, 9), 1, 1, 'B01', '001-002-000004502', '1712345678', 'B01', 'José Peña Ibáñez, Cía. Ltda.', 'LIC-778'),
    ('103', 'TRS', 'E', '1004', DATEFROMPARTS(@a1, @m1, 12), 5, 5, 'B03', '003-009-000000031', NULL, 'B01', 'Farmacia Centro', 'ARCSA-LIC-0456'),
    ('101', 'FAC', 'E', '2001', DATEFROMPARTS(@a1, @m1, 12), 10, 10, 'B01', '001-002-000004510', '9999999999', 'B01', 'Consumidor final', NULL),
    ('101', 'COM', 'I', '1002', DATEFROMPARTS(@a0, @m0, 1), 50, 50, 'B01', '001-001-000000130', '1790011122001', 'B01', 'Distribuidora Farmacéutica del Pacífico S.A.', 'LIC-PRV-778'),
    ('104', 'FAC', 'E', '1002', DATEFROMPARTS(@a0, @m0, 2), 2, 2, 'B04', '004-001-000000210', '1709876543', 'B04', 'Dr. Andrés Núñez: consultorio/médico', 'LIC-MED-12'),
    ('104', 'FAC', 'E', '1002', DATEFROMPARTS(@a0, @m0, 2), 1, 1, 'B04', '004-001-000000210', '1709876543', 'B04', 'Dr. Andrés Núñez: consultorio/médico', 'LIC-MED-12'),
    ('105', 'FAC', 'E', '1001', DATEFROMPARTS(@a0, @m0, 3), 1, 1, 'B05', '005-001-000000088', '1711223344', 'B05', 'Hospital San José', '  ');
GO
CREATE DATABASE bdgeneral;
GO
USE bdgeneral;
GO
CREATE TABLE dbo.EMPLEADOS (CEDULA varchar(13) NOT NULL PRIMARY KEY, APELLIDOS varchar(100) NULL, NOMBRES varchar(100) NULL, EMAIL varchar(100) NULL, ACTIVO bit NULL);
GO
INSERT INTO dbo.EMPLEADOS VALUES ('1712345678', 'PÉREZ LÓPEZ', 'JUAN CARLOS', 'jperez@farmacias.ec', 1), ('0912345678', 'MUÑOZ VEGA', 'ANA MARÍA', 'amunoz@farmacias.ec', 1),
    ('1798765432', 'LÓPEZ ARIAS', 'MARTA', 'mlopez@farmacias.ec', 1), ('1700000000', 'GENÉRICO', 'REPRESENTANTE', NULL, 0),
    ('1711111111', 'SALAZAR', 'PEDRO', NULL, 0);
GO
CREATE DATABASE comisionfranquiciados;
GO
USE comisionfranquiciados;
GO
CREATE TABLE dbo.VTA_FRA_FranquiciadosFarmacia (cli_numero_idcliente varchar(13) NOT NULL PRIMARY KEY, nombre varchar(150) NULL, far_estado char(1) NULL);
GO
INSERT INTO dbo.VTA_FRA_FranquiciadosFarmacia VALUES ('1790012345001', 'Farmacia Señor de los Milagros', 'A'),
    ('1791234567001', 'Farmacia La Dolorosa', 'A'), ('0990011122001', 'Farmacia Cerrada', 'I');
GO
CREATE DATABASE EasySeguridad;
GO
USE EasySeguridad;
GO
CREATE TABLE dbo.Usuarios (nombrecorto varchar(30) NOT NULL PRIMARY KEY, nombres varchar(100) NULL, apellidos varchar(100) NULL, cedula varchar(13) NULL, email varchar(100) NULL, estado char(1) NULL);
CREATE TABLE dbo.Atribuciones (aplicacion varchar(10) NOT NULL, nombrecorto varchar(30) NOT NULL, perfil varchar(30) NULL);
GO
INSERT INTO dbo.Usuarios VALUES ('jperez', 'JUAN CARLOS', 'PÉREZ LÓPEZ', '1712345678', 'jperez@farmacias.ec', 'A'),
    ('mlopez', 'MARTA', 'LÓPEZ ARIAS', '1798765432', 'mlopez@farmacias.ec', 'A'), ('psalazar', 'PEDRO', 'SALAZAR', '1711111111', NULL, 'I');
INSERT INTO dbo.Atribuciones VALUES ('REP', 'jperez', 'ADMINISTRADOR'), ('REP', 'mlopez', 'CONSULTA'), ('VTA', 'jperez', 'VENDEDOR');
GO
