-- Schema of the shared database (FENREVIASharedEntities) on PostgreSQL, and of the ERP tables (M3) its procedures read.
--
-- Naming convention, followed by every schema of this project (shared, m3, ofertas, dt):
--   * one PostgreSQL schema per original SQL Server database (shared, ofertas, dt), and m3 for the ERP's tables;
--   * a table or view is named after its EF entity type, in lower case (Articulo_KIT -> shared.articulo_kit,
--     vw_Proveedor -> shared.vw_proveedor); a column after its EF property, in lower case (IdArticulo -> idarticulo);
--     many-to-many link tables are <entity>_<entity> with the two key columns;
--   * names are written unquoted here, so they are folded to lower case; the SSDL uses the same lower-case names
--     (the EF provider quotes them), and the MSL maps each property to its lower-case column;
--   * a stored procedure becomes a PL/pgSQL function in the schema with the same name (folded to lower case) and the
--     same parameters in the same order, their names quoted as the code writes them ("idArticulo"), since Npgsql calls
--     a CommandType.StoredProcedure command with named arguments; its result set is the function's result columns;
--     an OUTPUT parameter is an OUT column of the same name, which Npgsql copies into the command's Output parameter.
--   Callers find the functions by name through the connection's "Search Path=shared,m3,public".
--
-- The script can be run again on a database where it already ran: it creates only what is missing and replaces views
-- and functions. It holds no data: the programs and the tests put their own rows in.

CREATE SCHEMA IF NOT EXISTS shared;
CREATE SCHEMA IF NOT EXISTS m3;

-- ERP (M3) data ------------------------------------------------------------------------------------------------------

-- Article master; planta is the article's production plant as three-digit text ("007").
CREATE TABLE IF NOT EXISTS m3.articulo (
    idarticulo varchar(15) PRIMARY KEY,
    nombre varchar(100),
    descripcion varchar(255),
    color varchar(50),
    tipoarticulo varchar(10),
    grupoproducto varchar(10),
    grupoarticulo varchar(10),
    grupotecnologico varchar(15),
    clasificacion varchar(15),
    tipoproducto varchar(10),
    catalogo varchar(10),
    kit boolean NOT NULL DEFAULT false,
    planta varchar(3)
);

CREATE TABLE IF NOT EXISTS m3.lote (
    idarticulo varchar(15) NOT NULL,
    lote varchar(15) NOT NULL,
    asignable varchar(10),
    pedido varchar(15),
    linea integer NOT NULL DEFAULT 0,
    referencia1 varchar(50),
    referencia2 varchar(50),
    origen varchar(50),
    controlcalidad varchar(10),
    estado varchar(10),
    PRIMARY KEY (idarticulo, lote)
);

-- Unit cost of an article at a plant, by cost type, valid from fecha.
CREATE TABLE IF NOT EXISTS m3.coste (
    idarticulo varchar(15) NOT NULL,
    planta varchar(3) NOT NULL,
    tipocoste varchar(1) NOT NULL,
    fecha timestamp NOT NULL,
    coste numeric(18,6) NOT NULL,
    PRIMARY KEY (idarticulo, planta, tipocoste, fecha)
);

-- Material structure: quantity of each component per unit of the article, by plant and structure type.
CREATE TABLE IF NOT EXISTS m3.estructura (
    idarticulo varchar(15) NOT NULL,
    planta varchar(3) NOT NULL,
    estructura varchar(3) NOT NULL,
    componente varchar(15) NOT NULL,
    cantidad numeric(18,6) NOT NULL,
    PRIMARY KEY (idarticulo, planta, estructura, componente)
);

-- Production rate (kg/h) of a work centre, optionally narrowed to a machine, an article or a technology group;
-- eslimpieza marks the rate of a cleaning run.
CREATE TABLE IF NOT EXISTS m3.produccion (
    id serial PRIMARY KEY,
    centrotrabajo varchar(15) NOT NULL,
    idmaquina varchar(15),
    idarticulo varchar(15),
    grupotecnologico varchar(15),
    eslimpieza boolean NOT NULL DEFAULT false,
    kgh numeric(18,6) NOT NULL
);

CREATE TABLE IF NOT EXISTS m3.grupoproducto (
    grupoproducto varchar(10) PRIMARY KEY,
    descripcion varchar(100),
    linea varchar(50)
);

CREATE TABLE IF NOT EXISTS m3.grupotecnologico (
    grupotecnologico varchar(15) PRIMARY KEY,
    descripcion varchar(100)
);

CREATE TABLE IF NOT EXISTS m3.proveedor (
    proveedor varchar(10) PRIMARY KEY,
    descripcion varchar(100),
    tipoproveedor smallint NOT NULL DEFAULT 0,
    estado smallint NOT NULL DEFAULT 0,
    pais varchar(3),
    evaluable boolean NOT NULL DEFAULT false,
    cliente varchar(10)
);

-- Shared tables ------------------------------------------------------------------------------------------------------

CREATE TABLE IF NOT EXISTS shared.asistente (
    idasistente varchar(10) PRIMARY KEY,
    descripcion varchar(100)
);

CREATE TABLE IF NOT EXISTS shared.rol (
    idrol smallint PRIMARY KEY,
    descripcion varchar(100),
    esadministrador boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS shared.rolpermiso (
    idrol smallint PRIMARY KEY REFERENCES shared.rol,
    permiteva boolean NOT NULL DEFAULT false,
    permitecoste boolean NOT NULL DEFAULT false
);

-- A plant and its main warehouse point at each other: the two foreign keys are checked at commit.
CREATE TABLE IF NOT EXISTS shared.planta (
    idplanta smallint PRIMARY KEY,
    codigoplanta varchar(10),
    articuloplantilla varchar(15),
    responsable varchar(100),
    idalmacenprincipal smallint NOT NULL,
    ubicacion varchar(100)
);

CREATE TABLE IF NOT EXISTS shared.almacen (
    idalmacen smallint PRIMARY KEY,
    codigoalmacen varchar(10),
    idplanta smallint NOT NULL REFERENCES shared.planta DEFERRABLE INITIALLY DEFERRED,
    articuloplantilla varchar(15),
    desarrollaigualaciones boolean NOT NULL DEFAULT false,
    activo boolean NOT NULL DEFAULT true
);

DO $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_constraint WHERE conname = 'planta_idalmacenprincipal_fkey') THEN
        ALTER TABLE shared.planta ADD CONSTRAINT planta_idalmacenprincipal_fkey FOREIGN KEY (idalmacenprincipal)
            REFERENCES shared.almacen DEFERRABLE INITIALLY DEFERRED;
    END IF;
END $$;

CREATE TABLE IF NOT EXISTS shared.usuario (
    idusuario smallint PRIMARY KEY,
    nombreusuario varchar(50) UNIQUE,
    descripcion varchar(100)
);

CREATE TABLE IF NOT EXISTS shared.usuariopermiso (
    idusuario smallint PRIMARY KEY REFERENCES shared.usuario,
    permiteva boolean NOT NULL DEFAULT false,
    permitecoste boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS shared.usuarioadextension (
    idusuario smallint PRIMARY KEY REFERENCES shared.usuario,
    nombre varchar(100),
    email varchar(255)
);

CREATE TABLE IF NOT EXISTS shared.politicaseguridad (
    idpoliticaseguridad integer PRIMARY KEY,
    nombre varchar(100)
);

CREATE TABLE IF NOT EXISTS shared.usuario_rol (
    idusuario smallint REFERENCES shared.usuario ON DELETE CASCADE,
    idrol smallint REFERENCES shared.rol ON DELETE CASCADE,
    PRIMARY KEY (idusuario, idrol)
);

CREATE TABLE IF NOT EXISTS shared.rol_politicaseguridad (
    idrol smallint REFERENCES shared.rol ON DELETE CASCADE,
    idpoliticaseguridad integer REFERENCES shared.politicaseguridad ON DELETE CASCADE,
    PRIMARY KEY (idrol, idpoliticaseguridad)
);

CREATE TABLE IF NOT EXISTS shared.rolpermiso_asistente (
    idrol smallint REFERENCES shared.rolpermiso ON DELETE CASCADE,
    idasistente varchar(10) REFERENCES shared.asistente ON DELETE CASCADE,
    PRIMARY KEY (idrol, idasistente)
);

CREATE TABLE IF NOT EXISTS shared.rolpermiso_planta (
    idrol smallint REFERENCES shared.rolpermiso ON DELETE CASCADE,
    idplanta smallint REFERENCES shared.planta ON DELETE CASCADE,
    PRIMARY KEY (idrol, idplanta)
);

CREATE TABLE IF NOT EXISTS shared.usuariopermiso_asistente (
    idusuario smallint REFERENCES shared.usuariopermiso ON DELETE CASCADE,
    idasistente varchar(10) REFERENCES shared.asistente ON DELETE CASCADE,
    PRIMARY KEY (idusuario, idasistente)
);

CREATE TABLE IF NOT EXISTS shared.usuariopermiso_planta (
    idusuario smallint REFERENCES shared.usuariopermiso ON DELETE CASCADE,
    idplanta smallint REFERENCES shared.planta ON DELETE CASCADE,
    PRIMARY KEY (idusuario, idplanta)
);

CREATE TABLE IF NOT EXISTS shared.articulo (
    idarticulo varchar(15) PRIMARY KEY,
    nombre varchar(100),
    descripcion varchar(255),
    color varchar(50),
    tipoarticulo varchar(10),
    grupoproducto varchar(10),
    grupoarticulo varchar(10),
    grupotecnologico varchar(15),
    clasificacion varchar(15),
    tipoproducto varchar(10),
    catalogo varchar(10),
    kit boolean NOT NULL DEFAULT false
);

-- The internal code of a kit article at a plant (three-digit plant text, "007").
CREATE TABLE IF NOT EXISTS shared.articulo_kit (
    articulo varchar(15) NOT NULL,
    articulointerno varchar(15),
    planta varchar(3) NOT NULL,
    PRIMARY KEY (articulo, planta)
);

CREATE TABLE IF NOT EXISTS shared.cliente (
    idcliente varchar(10) PRIMARY KEY,
    nombre varchar(100),
    estado smallint NOT NULL DEFAULT 0,
    idsector varchar(10),
    idmercado varchar(10),
    idprocceso varchar(10),
    pais varchar(3),
    zona varchar(10),
    idrepresentante varchar(10),
    representante varchar(100),
    idrepresentante2 varchar(10),
    idresponsable varchar(10),
    idasistente varchar(10),
    asistente varchar(100),
    mailasistente varchar(255),
    condicionesenvio varchar(10),
    condicionespago varchar(10),
    idioma varchar(2),
    grupo varchar(10)
);

-- Mail queue: a message is stored pending, then sent (estado 1) or failed (estado 2, with error).
CREATE TABLE IF NOT EXISTS shared.mensajeemail (
    idmensajeemail serial PRIMARY KEY,
    codigo uuid NOT NULL UNIQUE,
    idaplicacionenvio smallint NOT NULL,
    "from" varchar(255),
    "to" text,
    cc text,
    cco text,
    subject varchar(255),
    body text,
    fechacreacion timestamp NOT NULL,
    usuariocreacion varchar(50),
    estado smallint,
    error text,
    fechaenvio timestamp
);

CREATE TABLE IF NOT EXISTS shared.mensajeemail_adjunto (
    idmensajeemailadjunto serial PRIMARY KEY,
    idmensajeemail integer NOT NULL REFERENCES shared.mensajeemail ON DELETE CASCADE,
    nombre varchar(255),
    datos bytea
);

CREATE TABLE IF NOT EXISTS shared.maquina (
    idmaquina varchar(15) PRIMARY KEY,
    centrotrabajo varchar(15),
    idplanta smallint,
    fase varchar(50),
    subfase varchar(50)
);

-- Exchange rate of a currency against EUR (units of EUR per unit of the currency) and the date it was set.
CREATE TABLE IF NOT EXISTS shared.moneda (
    divisa varchar(3) PRIMARY KEY,
    valorcambio numeric(18,6),
    fecha timestamp NOT NULL
);

-- Views (read-only sets in the model) over the ERP's tables --------------------------------------------------------

CREATE OR REPLACE VIEW shared.vw_grupoproducto AS
    SELECT grupoproducto, descripcion, linea FROM m3.grupoproducto;

CREATE OR REPLACE VIEW shared.vw_grupotecnologico AS
    SELECT grupotecnologico, descripcion FROM m3.grupotecnologico;

CREATE OR REPLACE VIEW shared.vw_proveedor AS
    SELECT proveedor, descripcion, tipoproveedor, estado, pais, evaluable, cliente FROM m3.proveedor;

-- Stored procedures ------------------------------------------------------------------------------------------------

-- The article's production plant in the ERP, as text ("007"); no row for an unknown article.
DROP FUNCTION IF EXISTS shared.SP_ObtenerPlantaArticulo;
CREATE FUNCTION shared.SP_ObtenerPlantaArticulo("idArticulo" varchar)
RETURNS TABLE (planta varchar) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT a.planta FROM m3.articulo a WHERE a.idarticulo = $1;
END $$;

-- Material cost of an article at a plant on a date, in one row (coste, warnings).
-- With usaDetalle the cost is the sum over the structure's components of quantity x component cost; without it, the
-- article's own cost. A component cost is the latest of the cost type valid on the date. porcentajeMerma (a fraction)
-- is added on top. warnings lists what is missing: the structure, or the costs of the components named.
DROP FUNCTION IF EXISTS shared.SP_Calcular_Coste_Articulo_Ext;
CREATE FUNCTION shared.SP_Calcular_Coste_Articulo_Ext("idArticulo" varchar, "idPlanta" varchar,
    "tipoCoste" varchar, "estructura" varchar, "fecha" timestamp, "usaDetalle" boolean, "porcentajeMerma" numeric,
    OUT coste numeric, OUT warnings varchar) LANGUAGE plpgsql STABLE AS $$
DECLARE
    dia timestamp := coalesce($5, localtimestamp);
    lineas integer;
    sincoste varchar;
BEGIN
    IF coalesce($6, true) THEN
        SELECT count(*), sum(e.cantidad * c.coste), string_agg(CASE WHEN c.coste IS NULL THEN e.componente END, ', ')
          INTO lineas, coste, sincoste
          FROM m3.estructura e
          LEFT JOIN LATERAL (SELECT k.coste FROM m3.coste k
                              WHERE k.idarticulo = e.componente AND k.planta = $2 AND k.tipocoste = $3 AND k.fecha <= dia
                              ORDER BY k.fecha DESC LIMIT 1) c ON true
         WHERE e.idarticulo = $1 AND e.planta = $2 AND e.estructura = $4;
        IF lineas = 0 THEN
            warnings := format('Sin estructura %s del artículo %s en la planta %s', $4, $1, $2);
        ELSIF sincoste IS NOT NULL THEN
            warnings := format('Sin coste %s en la planta %s: %s', $3, $2, sincoste);
        END IF;
    ELSE
        SELECT k.coste INTO coste FROM m3.coste k
         WHERE k.idarticulo = $1 AND k.planta = $2 AND k.tipocoste = $3 AND k.fecha <= dia
         ORDER BY k.fecha DESC LIMIT 1;
        IF coste IS NULL THEN
            warnings := format('Sin coste %s en la planta %s: %s', $3, $2, $1);
        END IF;
    END IF;
    coste := coste * (1 + coalesce($7, 0));
END $$;

-- The same cost with the defaults of the short overload (cost type 4, structure FAB, today, detail, 5% shrinkage).
DROP FUNCTION IF EXISTS shared.SP_Calcular_Coste_Articulo;
CREATE FUNCTION shared.SP_Calcular_Coste_Articulo("idArticulo" varchar, "idPlanta" varchar,
    OUT coste numeric, OUT warnings varchar) LANGUAGE plpgsql STABLE AS $$
BEGIN
    SELECT r.coste, r.warnings INTO coste, warnings
      FROM shared.SP_Calcular_Coste_Articulo_Ext($1, $2, '4', 'FAB', localtimestamp, true, 0.05) r;
END $$;

-- Production rate in kg/h of a work centre: the most specific rate that fits (article, then technology group, then
-- machine; an empty column fits anything).
DROP FUNCTION IF EXISTS shared.SP_Obtener_ProduccionKgh;
CREATE FUNCTION shared.SP_Obtener_ProduccionKgh("articulo" varchar, "grupoTecnologico" varchar,
    "maquina" varchar, "centroTrabajo" varchar, "esLimpieza" boolean)
RETURNS TABLE (kgh numeric) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT p.kgh FROM m3.produccion p
     WHERE p.centrotrabajo = $4 AND p.eslimpieza = coalesce($5, false)
       AND (p.idmaquina IS NULL OR p.idmaquina = $3)
       AND (p.idarticulo IS NULL OR p.idarticulo = $1)
       AND (p.grupotecnologico IS NULL OR p.grupotecnologico = $2)
     ORDER BY p.idarticulo IS NULL, p.grupotecnologico IS NULL, p.idmaquina IS NULL
     LIMIT 1;
END $$;

DROP FUNCTION IF EXISTS shared.SP_Obtener_ArticuloM3;
CREATE FUNCTION shared.SP_Obtener_ArticuloM3("idArticulo" varchar)
RETURNS TABLE (nombre varchar, descripcion varchar, color varchar, tipoarticulo varchar, grupoproducto varchar,
    grupoarticulo varchar, grupotecnologico varchar, clasificacion varchar, tipoproducto varchar, catalogo varchar,
    kit boolean) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT a.nombre, a.descripcion, a.color, a.tipoarticulo, a.grupoproducto, a.grupoarticulo,
        a.grupotecnologico, a.clasificacion, a.tipoproducto, a.catalogo, a.kit
      FROM m3.articulo a WHERE a.idarticulo = $1;
END $$;

-- Articles whose code, name or description contains the filter (any case), by code.
DROP FUNCTION IF EXISTS shared.SP_Seleccionar_ArticulosM3;
CREATE FUNCTION shared.SP_Seleccionar_ArticulosM3("filtro" varchar)
RETURNS TABLE (idarticulo varchar, nombre varchar, descripcion varchar, color varchar, tipoarticulo varchar,
    grupoproducto varchar, grupoarticulo varchar, grupotecnologico varchar, clasificacion varchar,
    tipoproducto varchar, catalogo varchar, kit boolean) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT a.idarticulo, a.nombre, a.descripcion, a.color, a.tipoarticulo, a.grupoproducto,
        a.grupoarticulo, a.grupotecnologico, a.clasificacion, a.tipoproducto, a.catalogo, a.kit
      FROM m3.articulo a
     WHERE strpos(lower(a.idarticulo), lower(coalesce($1, ''))) > 0
        OR strpos(lower(a.nombre), lower(coalesce($1, ''))) > 0
        OR strpos(lower(a.descripcion), lower(coalesce($1, ''))) > 0
     ORDER BY a.idarticulo;
END $$;

DROP FUNCTION IF EXISTS shared.SP_Obtener_LoteM3;
CREATE FUNCTION shared.SP_Obtener_LoteM3("idArticulo" varchar, "lote" varchar)
RETURNS TABLE (asignable varchar, pedido varchar, linea integer, referencia1 varchar, referencia2 varchar,
    origen varchar, controlcalidad varchar, estado varchar) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT l.asignable, l.pedido, l.linea, l.referencia1, l.referencia2, l.origen, l.controlcalidad, l.estado
      FROM m3.lote l WHERE l.idarticulo = $1 AND l.lote = $2;
END $$;

-- The lots of an article whose code contains the lot filter (any case), by lot; the rows of m3.lote as they are.
DROP FUNCTION IF EXISTS shared.SP_Seleccionar_LotesM3;
CREATE FUNCTION shared.SP_Seleccionar_LotesM3("idArticulo" varchar, "lote" varchar)
RETURNS SETOF m3.lote LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT l.* FROM m3.lote l
     WHERE l.idarticulo = $1 AND strpos(lower(l.lote), lower(coalesce($2, ''))) > 0
     ORDER BY l.lote;
END $$;
