-- ReporteConsep: the project's own database (tables and PA_Consep_GeneraReporteCabecera).
-- Column order follows the positional INSERTs of the data layer; identity columns are skipped by them.
CREATE DATABASE ReporteConsep;
GO
USE ReporteConsep;
GO
CREATE TABLE dbo.CONSEP_Periodo (
    per_codigo int NOT NULL PRIMARY KEY,
    per_mes int NOT NULL,
    per_anio int NOT NULL,
    per_mes_nombre varchar(20) NULL,
    per_descripcion varchar(200) NULL,
    per_estado char(1) NOT NULL DEFAULT 'A',
    per_usuario_creacion varchar(50) NULL,
    per_usuario_cierre varchar(50) NULL,
    per_fecha_creacion datetime NULL,
    per_fecha_cierre datetime NULL
);
CREATE TABLE dbo.CONSEP_PAR_ParametrosEmpresa (
    emp_ruc varchar(13) NOT NULL PRIMARY KEY,
    emp_razon_social varchar(255) NULL,
    emp_licencia_consep varchar(100) NULL,
    emp_codigo_empresa_consep varchar(20) NULL,
    emp_codigo_sin_movimiento varchar(20) NULL,
    emp_usuario_actualiza varchar(50) NULL,
    emp_fecha_creacion datetime NULL,
    emp_fecha_actualizacion datetime NULL
);
CREATE TABLE dbo.CONSEP_OficinasLicencias (
    ofi_codigo varchar(10) NOT NULL PRIMARY KEY,
    ofi_nombre varchar(100) NULL,
    ofi_licencia varchar(100) NULL,
    ofi_estado char(1) NULL,
    ofi_fecha_apertura datetime NULL,
    ofi_franquicia varchar(1) NULL,
    ofi_fecha_emision_licencia datetime NULL,
    ofi_fecha_vigencia_licencia datetime NULL,
    ofi_usuario_carga varchar(50) NULL,
    ofi_fecha_carga datetime NULL,
    ofi_cedula_representante varchar(13) NULL,
    ofi_nombres_representante varchar(150) NULL,
    ofi_usuario_actualizacion varchar(50) NULL,
    ofi_fecha_actualizacion datetime NULL
);
CREATE TABLE dbo.GEN_RPT_CatalogoProductos (
    compania varchar(10) NULL,
    codigo_articulo varchar(20) NOT NULL PRIMARY KEY,
    codigo_consep int NULL,
    unidad_medida_consep varchar(20) NULL,
    nombre_consep varchar(150) NULL,
    cat_estado bit NOT NULL DEFAULT 0,
    cat_usuario_creacion varchar(50) NULL,
    cat_usuario_modificacion varchar(50) NULL,
    cat_fecha_creacion datetime NULL,
    cat_fecha_modificacion datetime NULL,
    cat_reporta_movimiento int NULL
);
CREATE TABLE dbo.GEN_RPT_Movimiento (
    mov_codigo_mov int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    mov_codigo varchar(10) NULL,
    mov_descripcion varchar(100) NULL,
    mov_naturaleza char(1) NULL,
    mov_consep varchar(5) NULL,
    mov_usuario_crea varchar(50) NULL,
    mov_usuario_actualiza varchar(50) NULL,
    mov_fecha_creado datetime NULL,
    mov_fecha_modificado datetime NULL
);
CREATE TABLE dbo.GEN_RPT_MovimientosFull (
    mov_codigo int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    codigo_consep int NULL,
    oficina varchar(10) NULL,
    tipo_mov varchar(10) NULL,
    descripcion varchar(150) NULL,
    naturaleza char(1) NULL,
    codigo_producto varchar(20) NULL,
    fecha_mov datetime NULL,
    egreso int NULL,
    cantidad_total int NULL,
    descripcion_a varchar(150) NULL,
    idbodega varchar(10) NULL,
    serie_factura varchar(25) NULL,
    numero_idcliente varchar(20) NULL,
    id_bodega varchar(10) NULL,
    nombre_razon varchar(150) NULL,
    licencia_consep varchar(100) NULL,
    estado char(1) NULL,
    mov_razon_social varchar(150) NULL,
    mov_licencia varchar(100) NULL,
    mov_consep varchar(5) NULL
);
CREATE TABLE dbo.GEN_RPT_ReporteDetalle (
    rep_codigo int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    rep_codigo_consep int NULL,
    rep_oficina varchar(10) NULL,
    rep_tipo_mov varchar(10) NULL,
    rep_descripcion varchar(150) NULL,
    rep_naturaleza char(1) NULL,
    rep_codigo_producto varchar(20) NULL,
    rep_fecha_mov datetime NULL,
    rep_cantidad int NULL,
    rep_cantidad_total int NULL,
    rep_descripcion_a varchar(150) NULL,
    rep_idbodega varchar(10) NULL,
    rep_serie_factura varchar(25) NULL,
    rep_numero_idcliente varchar(20) NULL,
    rep_id_bodega varchar(10) NULL,
    rep_nombre_razon varchar(150) NULL,
    rep_licencia_consep varchar(100) NULL,
    rep_estado char(1) NULL,
    rep_mov_razon_social varchar(150) NULL,
    rep_mov_licencia varchar(100) NULL,
    rep_tipo_mov_actualizado varchar(5) NULL,
    rep_anio varchar(4) NULL,
    rep_mes varchar(2) NULL
);
CREATE TABLE dbo.GEN_RPT_ReporteCabecera (
    cab_nro_empresa varchar(20) NULL,
    cab_codigo_articulo_consep int NULL,
    cab_descripcion varchar(150) NULL,
    cab_anio varchar(4) NULL,
    cab_mes varchar(2) NULL,
    cab_saldo_inicial int NULL,
    cab_saldo_final int NULL,
    cab_diferencia_si_sf int NULL,
    cab_movimientos_mes int NULL,
    cab_diferencia int NULL,
    cab_usuario_carga varchar(50) NULL,
    cab_usuario_actualiza varchar(50) NULL,
    cab_fecha_carga datetime NULL,
    cab_fecha_actualiza datetime NULL,
    cab_estado char(1) NULL
);
GO
-- Rebuilds the month's header rows: one a product active in the catalogue. Opening balance = the
-- previous month's closing balance (else 0); movements = the month's detail ingresos minus egresos.
-- A closed month (period state 'C') keeps its rows.
CREATE PROCEDURE dbo.PA_Consep_GeneraReporteCabecera
    @_Anio_Actual int,
    @_Mes_Actual int,
    @_Usuario varchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @anio varchar(4) = CONVERT(varchar(4), @_Anio_Actual);
    DECLARE @mes varchar(2) = CONVERT(varchar(2), @_Mes_Actual);
    DECLARE @anio_ant varchar(4) = CONVERT(varchar(4), CASE WHEN @_Mes_Actual = 1 THEN @_Anio_Actual - 1 ELSE @_Anio_Actual END);
    DECLARE @mes_ant varchar(2) = CONVERT(varchar(2), CASE WHEN @_Mes_Actual = 1 THEN 12 ELSE @_Mes_Actual - 1 END);
    DECLARE @empresa varchar(20);
    SELECT @empresa = emp_codigo_empresa_consep FROM dbo.CONSEP_PAR_ParametrosEmpresa;

    IF NOT EXISTS (SELECT 1 FROM dbo.CONSEP_Periodo WHERE per_anio = @_Anio_Actual AND per_mes = @_Mes_Actual AND per_estado = 'C')
    BEGIN
        DELETE FROM dbo.GEN_RPT_ReporteCabecera WHERE cab_anio = @anio AND cab_mes = @mes;

        INSERT INTO dbo.GEN_RPT_ReporteCabecera (cab_nro_empresa, cab_codigo_articulo_consep, cab_descripcion, cab_anio, cab_mes,
            cab_saldo_inicial, cab_saldo_final, cab_diferencia_si_sf, cab_movimientos_mes, cab_diferencia,
            cab_usuario_carga, cab_usuario_actualiza, cab_fecha_carga, cab_fecha_actualiza, cab_estado)
        SELECT @empresa, t.codigo_consep, t.nombre_consep, @anio, @mes,
            t.saldo_inicial, t.saldo_inicial + t.movimientos, t.movimientos, t.movimientos, 0,
            @_Usuario, @_Usuario, GETDATE(), GETDATE(), 'A'
        FROM (SELECT p.codigo_consep, p.nombre_consep,
                ISNULL((SELECT SUM(c.cab_saldo_final) FROM dbo.GEN_RPT_ReporteCabecera c
                        WHERE c.cab_codigo_articulo_consep = p.codigo_consep AND c.cab_anio = @anio_ant AND c.cab_mes = @mes_ant), 0) AS saldo_inicial,
                ISNULL((SELECT SUM(CASE WHEN d.rep_naturaleza = 'I' THEN d.rep_cantidad WHEN d.rep_naturaleza = 'E' THEN -d.rep_cantidad ELSE 0 END)
                        FROM dbo.GEN_RPT_ReporteDetalle d
                        WHERE d.rep_codigo_consep = p.codigo_consep AND d.rep_anio = @anio AND d.rep_mes = @mes), 0) AS movimientos
              FROM dbo.GEN_RPT_CatalogoProductos p
              WHERE p.cat_estado = 1) t;
    END
END
GO
