-- Stands in for the data that ReporteConsep holds in production: the company row, the catalogue, the
-- movement types mapped to the regulator's codes, offices already copied, and the periods (the month
-- before last closed with its header rows, last month open), counted from the day the script runs.
-- It empties the tables first, so running it again gives the same starting data.
USE ReporteConsep;
GO
DELETE FROM dbo.GEN_RPT_ReporteCabecera;
DELETE FROM dbo.GEN_RPT_ReporteDetalle;
DELETE FROM dbo.GEN_RPT_MovimientosFull;
DELETE FROM dbo.GEN_RPT_Movimiento;
DELETE FROM dbo.GEN_RPT_CatalogoProductos;
DELETE FROM dbo.CONSEP_OficinasLicencias;
DELETE FROM dbo.CONSEP_PAR_ParametrosEmpresa;
DELETE FROM dbo.CONSEP_Periodo;
INSERT INTO dbo.CONSEP_PAR_ParametrosEmpresa VALUES ('1790000000001', 'Farmacias del Ande S.A.', 'ARCSA-LIC-0456', '10234', '9', 'jperez', GETDATE(), NULL);
INSERT INTO dbo.GEN_RPT_CatalogoProductos (compania, codigo_articulo, codigo_consep, unidad_medida_consep, nombre_consep, cat_estado, cat_usuario_creacion, cat_fecha_creacion, cat_reporta_movimiento) VALUES
    ('1', '1001', 501, 'TABLETA', 'CLONAZEPAM 2MG TABLETA', 1, 'jperez', GETDATE(), 1),
    ('1', '1002', 502, 'TABLETA', 'ALPRAZOLAM 0.5MG TABLETA', 1, 'jperez', GETDATE(), 1),
    ('1', '1003', 503, 'TABLETA', 'FENOBARBITAL 100MG TABLETA', 1, 'jperez', GETDATE(), 1),
    ('1', '1004', 504, 'AMPOLLA', 'DIAZEPAM 10MG AMPOLLA', 0, 'jperez', GETDATE(), 1);
INSERT INTO dbo.GEN_RPT_Movimiento (mov_codigo, mov_descripcion, mov_naturaleza, mov_consep, mov_usuario_crea, mov_fecha_creado) VALUES
    ('COM', 'Compra a proveedor', 'I', '1', 'jperez', GETDATE()), ('FAC', 'Venta con factura', 'E', '2', 'jperez', GETDATE()),
    ('DEV', 'Devolución de cliente', 'I', '3', 'jperez', GETDATE()), ('TRS', 'Transferencia de salida', 'E', '4', 'jperez', GETDATE()),
    ('TRE', 'Transferencia de entrada', 'I', '5', 'jperez', GETDATE());
INSERT INTO dbo.CONSEP_OficinasLicencias VALUES ('106', 'Farmacia El Valle', 'LIC-2019-0106', 'A', '2011-02-01', 'N', '2023-01-10', '2025-01-10',
    'jperez', GETDATE(), '1712345678', 'PÉREZ LÓPEZ JUAN CARLOS', 'jperez', GETDATE());
DECLARE @a0 int = YEAR(GETDATE()), @m0 int = MONTH(GETDATE());
DECLARE @a1 int = CASE WHEN @m0 = 1 THEN @a0 - 1 ELSE @a0 END, @m1 int = CASE WHEN @m0 = 1 THEN 12 ELSE @m0 - 1 END;
DECLARE @a2 int = CASE WHEN @m1 = 1 THEN @a1 - 1 ELSE @a1 END, @m2 int = CASE WHEN @m1 = 1 THEN 12 ELSE @m1 - 1 END;
INSERT INTO dbo.CONSEP_Periodo (per_codigo, per_mes, per_anio, per_mes_nombre, per_descripcion, per_estado, per_usuario_creacion, per_usuario_cierre, per_fecha_creacion, per_fecha_cierre)
SELECT p.a * 100 + p.m, p.m, p.a, n.nombre, 'Reporte de ' + n.nombre, p.e, 'jperez', CASE WHEN p.e = 'C' THEN 'jperez' END, DATEADD(month, CASE WHEN p.e = 'C' THEN -1 ELSE 0 END, GETDATE()), CASE WHEN p.e = 'C' THEN GETDATE() END
FROM (VALUES (@a2, @m2, 'C'), (@a1, @m1, 'A')) AS p(a, m, e)
INNER JOIN (VALUES (1, 'Enero'), (2, 'Febrero'), (3, 'Marzo'), (4, 'Abril'), (5, 'Mayo'), (6, 'Junio'), (7, 'Julio'), (8, 'Agosto'),
    (9, 'Septiembre'), (10, 'Octubre'), (11, 'Noviembre'), (12, 'Diciembre')) AS n(n, nombre) ON n.n = p.m;
INSERT INTO dbo.GEN_RPT_ReporteCabecera
SELECT '10234', c.codigo_consep, c.nombre_consep, CONVERT(varchar(4), @a2), CONVERT(varchar(2), @m2), s.saldo, s.saldo, 0, 0, 0, 'jperez', 'jperez', GETDATE(), GETDATE(), 'C'
FROM dbo.GEN_RPT_CatalogoProductos c INNER JOIN (VALUES (501, 40), (502, 25), (503, 10)) AS s(cod, saldo) ON s.cod = c.codigo_consep;
GO
