-- Schema of the technical-documentation database (DocumentacionTecnicaEntities) on PostgreSQL: schema dt, named as the
-- head of FENREVIA.Shared.Negocio/sql/shared.sql says (table = entity type, column = property, both in lower case;
-- each stored procedure a PL/pgSQL function of the same name and parameters). The ERP procedures and the plant of an
-- article read the m3 schema; callers find everything through "Search Path=dt,m3,shared,public".
--
-- The technical data maintained by hand (articulo, plasticodt, fibradt and the composition: articulo_cas,
-- articulo_polimero, articulo_svhc) feed the calculated sheets (fichatecnica, hojaseguridad), which the report
-- procedures read for the article and its plant. The document lists read dt_articulo_cliente(_lote), which
-- SP_CargarDatosSeleccionDocumento rebuilds from the ERP's deliveries (m3.entrega).
--
-- The script can be run again on a database where it already ran; it holds no data.

CREATE SCHEMA IF NOT EXISTS dt;
CREATE SCHEMA IF NOT EXISTS m3;

-- ERP (M3) data: lots of articles delivered to customers.
CREATE TABLE IF NOT EXISTS m3.entrega (
    cliente varchar(10) NOT NULL,
    idarticulo varchar(15) NOT NULL,
    lote varchar(15) NOT NULL,
    fecha timestamp,
    PRIMARY KEY (cliente, idarticulo, lote)
);

-- Tables ---------------------------------------------------------------------------------------------------------------

CREATE TABLE IF NOT EXISTS dt.aditivo (
    idaditivo smallint NOT NULL,
    descripcion varchar,
    PRIMARY KEY (idaditivo)
);

CREATE TABLE IF NOT EXISTS dt.idioma (
    ididioma varchar NOT NULL,
    descripcion varchar,
    aplicafichatecnica boolean NOT NULL DEFAULT false,
    aplicahojaseguridad boolean NOT NULL DEFAULT false,
    aplicacertificado boolean NOT NULL DEFAULT false,
    PRIMARY KEY (ididioma)
);

CREATE TABLE IF NOT EXISTS dt.aditivo_idioma (
    idaditivo smallint NOT NULL REFERENCES dt.aditivo ON DELETE CASCADE,
    ididioma varchar NOT NULL REFERENCES dt.idioma ON DELETE CASCADE,
    descripcion varchar,
    PRIMARY KEY (idaditivo, ididioma)
);

CREATE TABLE IF NOT EXISTS dt.planta (
    idplanta smallint NOT NULL,
    validadt boolean NOT NULL DEFAULT false,
    PRIMARY KEY (idplanta)
);

CREATE TABLE IF NOT EXISTS dt.almacen (
    idalmacen smallint NOT NULL,
    idplanta smallint NOT NULL REFERENCES dt.planta ON DELETE CASCADE,
    PRIMARY KEY (idalmacen)
);

-- Articles and their technical data kept by hand: plastic (plasticodt) or fibre (fibradt), one row each at most.
CREATE TABLE IF NOT EXISTS dt.articulo (
    idarticulo varchar NOT NULL,
    nombre varchar,
    descripcion varchar,
    grupotecnologico varchar,
    grupoproducto varchar,
    dosificacion varchar,
    polimero varchar,
    ral varchar,
    color varchar,
    tipoarticulo varchar,
    grupoarticulo varchar,
    escatalogocable boolean NOT NULL DEFAULT false,
    eskit boolean NOT NULL DEFAULT false,
    PRIMARY KEY (idarticulo)
);

CREATE TABLE IF NOT EXISTS dt.escenario (
    idescenario smallserial,
    codigo varchar,
    PRIMARY KEY (idescenario)
);

CREATE TABLE IF NOT EXISTS dt.cas (
    idcas varchar NOT NULL,
    descripcion varchar,
    numeroec varchar,
    idescenario smallint REFERENCES dt.escenario ON DELETE SET NULL,
    PRIMARY KEY (idcas)
);

CREATE TABLE IF NOT EXISTS dt.articulo_cas (
    idarticulo varchar NOT NULL REFERENCES dt.articulo ON DELETE CASCADE,
    idcas varchar NOT NULL REFERENCES dt.cas ON DELETE CASCADE,
    contenido numeric NOT NULL,
    PRIMARY KEY (idarticulo, idcas)
);

CREATE TABLE IF NOT EXISTS dt.polimero (
    idpolimero smallint NOT NULL,
    descripcion varchar,
    codigoigualaciones varchar,
    codigodt varchar,
    PRIMARY KEY (idpolimero)
);

CREATE TABLE IF NOT EXISTS dt.articulo_polimero (
    idarticulo varchar NOT NULL REFERENCES dt.articulo ON DELETE CASCADE,
    idpolimero smallint NOT NULL REFERENCES dt.polimero ON DELETE CASCADE,
    solidezintemperiemin integer,
    solidezintemperiemax integer,
    PRIMARY KEY (idarticulo, idpolimero)
);

CREATE TABLE IF NOT EXISTS dt.norma (
    idnorma varchar NOT NULL,
    descripcion varchar,
    PRIMARY KEY (idnorma)
);

CREATE TABLE IF NOT EXISTS dt.tipoclasificacion (
    idtipoclasificacion smallint NOT NULL,
    descripcion varchar,
    PRIMARY KEY (idtipoclasificacion)
);

CREATE TABLE IF NOT EXISTS dt.clasificacion (
    idclasificacion smallserial,
    idcas varchar REFERENCES dt.cas ON DELETE CASCADE,
    idtipoclasificacion smallint NOT NULL REFERENCES dt.tipoclasificacion ON DELETE CASCADE,
    idnorma varchar NOT NULL REFERENCES dt.norma ON DELETE CASCADE,
    descripcion varchar,
    PRIMARY KEY (idclasificacion)
);

-- The technical sheet of an article at a plant, as SP_Calculo_Ficha_Tecnica_Articulo calculates it.
CREATE TABLE IF NOT EXISTS dt.fichatecnica (
    idfichatecnica serial,
    idarticulo varchar REFERENCES dt.articulo ON DELETE CASCADE,
    idplanta smallint NOT NULL,
    carrier varchar,
    color varchar,
    metalpesado boolean NOT NULL DEFAULT false,
    en71 boolean NOT NULL DEFAULT false,
    envases boolean NOT NULL DEFAULT false,
    usoalimentario boolean NOT NULL DEFAULT false,
    solidezintemperie boolean NOT NULL DEFAULT false,
    solidezluz smallint,
    temperatura integer,
    dosificacion varchar,
    material varchar,
    idgrupotecnologico varchar,
    blanco boolean NOT NULL DEFAULT false,
    ral varchar,
    bloqueado boolean NOT NULL DEFAULT false,
    idaditivo1 smallint,
    idaditivo2 smallint,
    idaditivo3 smallint,
    dialirides boolean NOT NULL DEFAULT false,
    PRIMARY KEY (idfichatecnica)
);

CREATE TABLE IF NOT EXISTS dt.grupotecnologico_idioma (
    idgrupotecnologico varchar NOT NULL,
    ididioma varchar NOT NULL REFERENCES dt.idioma ON DELETE CASCADE,
    descripcion varchar,
    PRIMARY KEY (idgrupotecnologico, ididioma)
);

-- The safety sheet of an article at a plant, as SP_Calculo_Hoja_Seguridad_Articulo calculates it.
CREATE TABLE IF NOT EXISTS dt.hojaseguridad (
    idhojaseguridad serial,
    idarticulo varchar REFERENCES dt.articulo ON DELETE CASCADE,
    idplanta smallint NOT NULL,
    carrier varchar,
    color varchar,
    metalpesado boolean NOT NULL DEFAULT false,
    temperatura integer,
    toxicidadpigmento integer,
    dialirides boolean NOT NULL DEFAULT false,
    idgrupotecnologico varchar,
    cadmio boolean NOT NULL DEFAULT false,
    cromo boolean NOT NULL DEFAULT false,
    pcb boolean NOT NULL DEFAULT false,
    svhc boolean NOT NULL DEFAULT false,
    ftalatos boolean NOT NULL DEFAULT false,
    bisfenol boolean NOT NULL DEFAULT false,
    PRIMARY KEY (idhojaseguridad)
);

CREATE TABLE IF NOT EXISTS dt.hojaseguridad_cas (
    idhojaseguridad integer NOT NULL REFERENCES dt.hojaseguridad ON DELETE CASCADE,
    idcas varchar NOT NULL,
    PRIMARY KEY (idhojaseguridad, idcas)
);

CREATE TABLE IF NOT EXISTS dt.norma_idioma (
    idnorma varchar NOT NULL REFERENCES dt.norma ON DELETE CASCADE,
    ididioma varchar NOT NULL REFERENCES dt.idioma ON DELETE CASCADE,
    descripcion varchar,
    PRIMARY KEY (idnorma, ididioma)
);

CREATE TABLE IF NOT EXISTS dt.polimero_idioma (
    idpolimero smallint NOT NULL REFERENCES dt.polimero ON DELETE CASCADE,
    ididioma varchar NOT NULL REFERENCES dt.idioma ON DELETE CASCADE,
    descripcion varchar,
    PRIMARY KEY (idpolimero, ididioma)
);

CREATE TABLE IF NOT EXISTS dt.svhc (
    idsvhc smallint NOT NULL,
    descripcion varchar,
    descripcionanexo14 varchar,
    descripcionanexo17 varchar,
    PRIMARY KEY (idsvhc)
);

CREATE TABLE IF NOT EXISTS dt.articulo_svhc (
    idarticulo varchar NOT NULL REFERENCES dt.articulo ON DELETE CASCADE,
    idsvhc smallint NOT NULL REFERENCES dt.svhc ON DELETE CASCADE,
    PRIMARY KEY (idarticulo, idsvhc)
);

CREATE TABLE IF NOT EXISTS dt.svhc_idioma (
    idsvhc smallint NOT NULL REFERENCES dt.svhc ON DELETE CASCADE,
    ididioma varchar NOT NULL,
    descripcion varchar,
    PRIMARY KEY (idsvhc, ididioma)
);

CREATE TABLE IF NOT EXISTS dt.productconditioning (
    idproductconditioning smallint NOT NULL,
    descripcion varchar,
    PRIMARY KEY (idproductconditioning)
);

CREATE TABLE IF NOT EXISTS dt.tipofibra (
    idtipofibra smallint NOT NULL,
    descripcion varchar,
    PRIMARY KEY (idtipofibra)
);

CREATE TABLE IF NOT EXISTS dt.fibradt (
    idarticulo varchar NOT NULL REFERENCES dt.articulo ON DELETE CASCADE,
    unitario boolean NOT NULL DEFAULT false,
    idtipofibra smallint REFERENCES dt.tipofibra ON DELETE SET NULL,
    temperaturafusiondesde smallint,
    temperaturafusionhasta smallint,
    temperaturafusionmaxima smallint,
    dispersioncolor varchar,
    porcentajeconcentracion numeric,
    puntofusion varchar,
    descripciontipofibra varchar,
    idproductconditioning smallint REFERENCES dt.productconditioning ON DELETE SET NULL,
    usuariocreacion varchar,
    fechacreacion timestamp,
    usuariomodificacion varchar,
    fechamodificacion timestamp,
    eliminado boolean NOT NULL DEFAULT false,
    solidezluz varchar,
    bloqueado boolean NOT NULL DEFAULT false,
    PRIMARY KEY (idarticulo)
);

CREATE TABLE IF NOT EXISTS dt.plasticodt (
    idarticulo varchar NOT NULL REFERENCES dt.articulo ON DELETE CASCADE,
    idaditivo smallint REFERENCES dt.aditivo ON DELETE SET NULL,
    color varchar,
    dialirides boolean NOT NULL DEFAULT false,
    en71 boolean NOT NULL DEFAULT false,
    metal varchar,
    metalpesado boolean NOT NULL DEFAULT false,
    idcas varchar,
    nombre varchar,
    pmetal boolean NOT NULL DEFAULT false,
    solidezluz integer,
    temperatura integer,
    solidezintemperie boolean NOT NULL DEFAULT false,
    tipo varchar,
    toxicidad integer,
    usoalimentario boolean NOT NULL DEFAULT false,
    compraventa boolean NOT NULL DEFAULT false,
    armonizada boolean NOT NULL DEFAULT false,
    svhc boolean NOT NULL DEFAULT false,
    numeroregistro varchar,
    observaciones varchar,
    bloqueado boolean NOT NULL DEFAULT false,
    usuariocreacion varchar,
    fechacreacion timestamp,
    usuariomodificacion varchar,
    fechamodificacion timestamp,
    eliminado boolean NOT NULL DEFAULT false,
    pcb boolean NOT NULL DEFAULT false,
    ftalatos boolean NOT NULL DEFAULT false,
    bisfenol boolean NOT NULL DEFAULT false,
    PRIMARY KEY (idarticulo)
);

CREATE TABLE IF NOT EXISTS dt.puntofusion (
    idpuntofusion smallint NOT NULL,
    descripcion varchar,
    PRIMARY KEY (idpuntofusion)
);

CREATE TABLE IF NOT EXISTS dt.titulofibra (
    idtitulo smallint NOT NULL,
    descripcion varchar,
    PRIMARY KEY (idtitulo)
);

-- The articles, and article lots, delivered to each customer (SP_CargarDatosSeleccionDocumento).
CREATE TABLE IF NOT EXISTS dt.dt_articulo_cliente (
    idarticulo varchar NOT NULL,
    cliente varchar NOT NULL,
    PRIMARY KEY (idarticulo, cliente)
);

CREATE TABLE IF NOT EXISTS dt.dt_articulo_cliente_lote (
    idarticulo varchar NOT NULL,
    cliente varchar NOT NULL,
    lote varchar NOT NULL,
    PRIMARY KEY (idarticulo, cliente, lote)
);

-- Quality-control results of article lots, with the specification each is checked against.
CREATE TABLE IF NOT EXISTS dt.controlcalidad (
    idcontrolcalidad serial,
    idarticulo varchar,
    lote varchar,
    orden smallint NOT NULL,
    parametro varchar,
    valor numeric,
    especificacion varchar,
    especificaciondesde numeric,
    especificacionhasta numeric,
    descripcionlarga varchar,
    PRIMARY KEY (idcontrolcalidad)
);

CREATE TABLE IF NOT EXISTS dt.cliente (
    idcliente varchar NOT NULL,
    descripcion varchar,
    PRIMARY KEY (idcliente)
);

-- Formula lines of an article at a plant (three-digit plant text); a KIT line names the kit's internal article.
CREATE TABLE IF NOT EXISTS dt.material (
    idplanta varchar NOT NULL,
    idarticulo varchar NOT NULL,
    tipoformula varchar NOT NULL,
    secuencia smallint NOT NULL,
    articulointerno varchar,
    cantidad numeric NOT NULL,
    PRIMARY KEY (idplanta, idarticulo, tipoformula, secuencia)
);

CREATE TABLE IF NOT EXISTS dt.tablatexto (
    ctstco varchar NOT NULL,
    clave varchar NOT NULL,
    ctlncd varchar NOT NULL,
    descripcion varchar,
    PRIMARY KEY (ctstco, clave, ctlncd)
);

CREATE TABLE IF NOT EXISTS dt.escenario_idioma (
    idescenario smallint NOT NULL REFERENCES dt.escenario ON DELETE CASCADE,
    ididioma varchar NOT NULL REFERENCES dt.idioma ON DELETE CASCADE,
    descripcion varchar,
    documento bytea,
    PRIMARY KEY (idescenario, ididioma)
);

CREATE TABLE IF NOT EXISTS dt.rol (
    idrol smallint NOT NULL,
    descripcion varchar,
    PRIMARY KEY (idrol)
);

CREATE TABLE IF NOT EXISTS dt.usuario (
    idusuario integer NOT NULL,
    nombreusuario varchar,
    nombre varchar,
    PRIMARY KEY (idusuario)
);

CREATE TABLE IF NOT EXISTS dt.tipoplasticodt (
    idtipoplasticodt smallint NOT NULL,
    descripcion varchar,
    PRIMARY KEY (idtipoplasticodt)
);

-- Users and roles, many to many.
CREATE TABLE IF NOT EXISTS dt.usuario_rol (
    idusuario integer REFERENCES dt.usuario ON DELETE CASCADE,
    idrol smallint REFERENCES dt.rol ON DELETE CASCADE,
    PRIMARY KEY (idusuario, idrol)
);

-- Stored procedures ----------------------------------------------------------------------------------------------------
-- Text filters match when they are empty or contained in the value (any case); a customer, when given, narrows the
-- list to the articles (and lots) delivered to it.

-- The internal article of a kit (its first KIT formula line), or the code itself; CodigoArticuloAdaptador.CodigoInterno.
DROP FUNCTION IF EXISTS dt.articulointerno;
CREATE FUNCTION dt.articulointerno(codigo varchar) RETURNS varchar LANGUAGE sql STABLE AS $$
    SELECT coalesce((SELECT m.articulointerno FROM dt.material m
                      WHERE m.idarticulo = codigo AND m.tipoformula = 'KIT' AND m.articulointerno IS NOT NULL
                      ORDER BY m.idplanta, m.secuencia LIMIT 1), codigo)
$$;

-- The article's production plant in the ERP, as text ("007"); no row for an unknown article.
DROP FUNCTION IF EXISTS dt.SP_ObtenerPlantaArticulo;
CREATE FUNCTION dt.SP_ObtenerPlantaArticulo("idArticulo" varchar)
RETURNS TABLE (planta varchar) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT a.planta FROM m3.articulo a WHERE a.idarticulo = $1;
END $$;

-- Rebuilds the customers' article and lot pairs from the deliveries that match the customer, article and lot filters
-- (the same pairs serve every kind of document, so idDocumento does not narrow them).
DROP FUNCTION IF EXISTS dt.SP_CargarDatosSeleccionDocumento;
CREATE FUNCTION dt.SP_CargarDatosSeleccionDocumento("cliente" varchar, "codigoArticulo" varchar, "lote" varchar,
    "idDocumento" smallint) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM dt.dt_articulo_cliente s
     WHERE (coalesce($1, '') = '' OR s.cliente = $1) AND strpos(lower(s.idarticulo), lower(coalesce($2, ''))) > 0;
    INSERT INTO dt.dt_articulo_cliente (idarticulo, cliente)
    SELECT DISTINCT e.idarticulo, e.cliente FROM m3.entrega e
     WHERE (coalesce($1, '') = '' OR e.cliente = $1) AND strpos(lower(e.idarticulo), lower(coalesce($2, ''))) > 0;
    DELETE FROM dt.dt_articulo_cliente_lote s
     WHERE (coalesce($1, '') = '' OR s.cliente = $1) AND strpos(lower(s.idarticulo), lower(coalesce($2, ''))) > 0
       AND strpos(lower(s.lote), lower(coalesce($3, ''))) > 0;
    INSERT INTO dt.dt_articulo_cliente_lote (idarticulo, cliente, lote)
    SELECT e.idarticulo, e.cliente, e.lote FROM m3.entrega e
     WHERE (coalesce($1, '') = '' OR e.cliente = $1) AND strpos(lower(e.idarticulo), lower(coalesce($2, ''))) > 0
       AND strpos(lower(e.lote), lower(coalesce($3, ''))) > 0;
END $$;

-- Quality certificates: the article lots with quality-control results. A row type, since PL/pgSQL allows no output
-- column named like the parameter "lote".
DROP FUNCTION IF EXISTS dt.SP_ControlCalidadSeleccion;
DROP TYPE IF EXISTS dt.sp_controlcalidadseleccion_result;
CREATE TYPE dt.sp_controlcalidadseleccion_result AS (idarticulo varchar, lote varchar);
CREATE FUNCTION dt.SP_ControlCalidadSeleccion("idArticulo" varchar, "lote" varchar, "cliente" varchar)
RETURNS SETOF dt.sp_controlcalidadseleccion_result LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT DISTINCT c.idarticulo, c.lote FROM dt.controlcalidad c
     WHERE strpos(lower(c.idarticulo), lower(coalesce($1, ''))) > 0 AND strpos(lower(c.lote), lower(coalesce($2, ''))) > 0
       AND (coalesce($3, '') = '' OR EXISTS (SELECT 1 FROM dt.dt_articulo_cliente_lote s
                                              WHERE s.idarticulo = c.idarticulo AND s.lote = c.lote AND s.cliente = $3))
     ORDER BY c.idarticulo, c.lote;
END $$;

-- Technical sheets: the articles with a calculated sheet or with plastic or fibre data to calculate it from; blocked
-- (1) when any of them is.
DROP FUNCTION IF EXISTS dt.SP_FichaTecnicaSeleccion;
CREATE FUNCTION dt.SP_FichaTecnicaSeleccion("idArticulo" varchar, "cliente" varchar)
RETURNS TABLE (codigoarticulo varchar, bloqueado integer) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT t.idarticulo, max(t.bloqueado::integer)
      FROM (SELECT f.idarticulo, f.bloqueado FROM dt.fichatecnica f
            UNION ALL SELECT p.idarticulo, p.bloqueado FROM dt.plasticodt p WHERE NOT p.eliminado
            UNION ALL SELECT f.idarticulo, f.bloqueado FROM dt.fibradt f WHERE NOT f.eliminado) t
     WHERE strpos(lower(t.idarticulo), lower(coalesce($1, ''))) > 0
       AND (coalesce($2, '') = '' OR EXISTS (SELECT 1 FROM dt.dt_articulo_cliente s WHERE s.idarticulo = t.idarticulo AND s.cliente = $2))
     GROUP BY t.idarticulo ORDER BY t.idarticulo;
END $$;

-- Safety sheets (and compliance certificates): the articles with a calculated sheet or with plastic data to calculate
-- it from; blocked as their plastic data.
DROP FUNCTION IF EXISTS dt.SP_HojaSeguridadSeleccion;
CREATE FUNCTION dt.SP_HojaSeguridadSeleccion("idArticulo" varchar, "cliente" varchar)
RETURNS TABLE (codigoarticulo varchar, bloqueado integer) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT t.idarticulo, max(t.bloqueado::integer)
      FROM (SELECT h.idarticulo, false AS bloqueado FROM dt.hojaseguridad h
            UNION ALL SELECT p.idarticulo, p.bloqueado FROM dt.plasticodt p WHERE NOT p.eliminado) t
     WHERE strpos(lower(t.idarticulo), lower(coalesce($1, ''))) > 0
       AND (coalesce($2, '') = '' OR EXISTS (SELECT 1 FROM dt.dt_articulo_cliente s WHERE s.idarticulo = t.idarticulo AND s.cliente = $2))
     GROUP BY t.idarticulo ORDER BY t.idarticulo;
END $$;

-- Specifications: the articles with quality-control specifications; blocked as their plastic or fibre data.
DROP FUNCTION IF EXISTS dt.SP_EspecificacionesSeleccion;
CREATE FUNCTION dt.SP_EspecificacionesSeleccion("idArticulo" varchar, "cliente" varchar)
RETURNS TABLE (codigoarticulo varchar, bloqueado integer) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT DISTINCT c.idarticulo, coalesce(p.bloqueado, f.bloqueado, false)::integer
      FROM dt.controlcalidad c
      LEFT JOIN dt.plasticodt p ON p.idarticulo = c.idarticulo
      LEFT JOIN dt.fibradt f ON f.idarticulo = c.idarticulo
     WHERE strpos(lower(c.idarticulo), lower(coalesce($1, ''))) > 0
       AND (coalesce($2, '') = '' OR EXISTS (SELECT 1 FROM dt.dt_articulo_cliente s WHERE s.idarticulo = c.idarticulo AND s.cliente = $2))
     ORDER BY c.idarticulo;
END $$;

-- The quality-control results of an article lot, in their order, with the article and the customer named.
DROP FUNCTION IF EXISTS dt.SP_ControlCalidadReport;
CREATE FUNCTION dt.SP_ControlCalidadReport("idArticulo" varchar, "lote" varchar, "cliente" varchar)
RETURNS TABLE (idarticulointerno varchar, descripcionarticulo varchar, descripcionarticulocliente varchar,
    descripcioncliente varchar, grupotecnologico varchar, grupoproducto varchar, parametro varchar, valor numeric,
    especificacion varchar, especificaciondesde numeric, especificacionhasta numeric, descripcionlarga varchar)
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT dt.articulointerno(c.idarticulo), a.descripcion, NULL::varchar, k.descripcion,
        a.grupotecnologico, a.grupoproducto, c.parametro, c.valor, c.especificacion, c.especificaciondesde,
        c.especificacionhasta, c.descripcionlarga
      FROM dt.controlcalidad c
      LEFT JOIN dt.articulo a ON a.idarticulo = c.idarticulo
      LEFT JOIN dt.cliente k ON k.idcliente = $3
     WHERE c.idarticulo = $1 AND c.lote = $2
     ORDER BY c.orden, c.idcontrolcalidad;
END $$;

-- The specifications of an article: its quality-control parameters with their ranges (called through NpgsqlCommand; the
-- columns land in dsEspecificaciones.Especificaciones).
DROP FUNCTION IF EXISTS dt.SP_EspecificacionesReport;
CREATE FUNCTION dt.SP_EspecificacionesReport("idArticulo" varchar, "idPlanta" varchar)
RETURNS TABLE (descripcionarticulo varchar, orden smallint, parametro varchar, especificacion varchar,
    especificaciondesde numeric, especificacionhasta numeric) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT DISTINCT a.descripcion, c.orden, c.parametro, c.especificacion, c.especificaciondesde,
        c.especificacionhasta
      FROM dt.controlcalidad c JOIN dt.articulo a ON a.idarticulo = c.idarticulo
     WHERE c.idarticulo = $1
     ORDER BY c.orden, c.parametro;
END $$;

-- Calculates the technical sheet of an article at its plant from its plastic or fibre data (replacing the old one).
DROP FUNCTION IF EXISTS dt.SP_Calculo_Ficha_Tecnica_Articulo;
CREATE FUNCTION dt.SP_Calculo_Ficha_Tecnica_Articulo("codigoArticulo" varchar) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM dt.fichatecnica f WHERE f.idarticulo = $1;
    INSERT INTO dt.fichatecnica (idarticulo, idplanta, carrier, color, metalpesado, en71, usoalimentario,
        solidezintemperie, solidezluz, temperatura, dosificacion, material, idgrupotecnologico, ral, bloqueado,
        idaditivo1, dialirides)
    SELECT a.idarticulo, m.planta::smallint, a.polimero, coalesce(p.color, a.color), coalesce(p.metalpesado, false),
        coalesce(p.en71, false), coalesce(p.usoalimentario, false), coalesce(p.solidezintemperie, false),
        p.solidezluz::smallint, p.temperatura, a.dosificacion, p.tipo, a.grupotecnologico, a.ral,
        coalesce(p.bloqueado, f.bloqueado), p.idaditivo, coalesce(p.dialirides, false)
      FROM dt.articulo a
      JOIN m3.articulo m ON m.idarticulo = dt.articulointerno(a.idarticulo)
      LEFT JOIN dt.plasticodt p ON p.idarticulo = a.idarticulo AND NOT p.eliminado
      LEFT JOIN dt.fibradt f ON f.idarticulo = a.idarticulo AND NOT f.eliminado
     WHERE a.idarticulo = $1 AND m.planta IS NOT NULL AND (p.idarticulo IS NOT NULL OR f.idarticulo IS NOT NULL);
END $$;

-- Calculates the safety sheet of an article at its plant from its plastic data (replacing the old one), with the
-- substances of its composition; cadmium and chromium when its metal is named so.
DROP FUNCTION IF EXISTS dt.SP_Calculo_Hoja_Seguridad_Articulo;
CREATE FUNCTION dt.SP_Calculo_Hoja_Seguridad_Articulo("codigoArticulo" varchar) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM dt.hojaseguridad h WHERE h.idarticulo = $1;
    INSERT INTO dt.hojaseguridad (idarticulo, idplanta, carrier, color, metalpesado, temperatura, toxicidadpigmento,
        dialirides, idgrupotecnologico, cadmio, cromo, pcb, svhc, ftalatos, bisfenol)
    SELECT a.idarticulo, m.planta::smallint, a.polimero, p.color, p.metalpesado, p.temperatura, p.toxicidad,
        p.dialirides, a.grupotecnologico, coalesce(p.metal ILIKE 'cadmio%', false), coalesce(p.metal ILIKE 'cromo%', false),
        p.pcb, p.svhc, p.ftalatos, p.bisfenol
      FROM dt.articulo a
      JOIN m3.articulo m ON m.idarticulo = dt.articulointerno(a.idarticulo)
      JOIN dt.plasticodt p ON p.idarticulo = a.idarticulo AND NOT p.eliminado
     WHERE a.idarticulo = $1 AND m.planta IS NOT NULL;
    INSERT INTO dt.hojaseguridad_cas (idhojaseguridad, idcas)
    SELECT h.idhojaseguridad, c.idcas FROM dt.hojaseguridad h JOIN dt.articulo_cas c ON c.idarticulo = h.idarticulo
     WHERE h.idarticulo = $1;
END $$;

-- Recalculates the plastic data from its composition: SVHC when it has any, and the substance of highest content.
DROP FUNCTION IF EXISTS dt.SP_ActualizarCalculoPlastico;
CREATE FUNCTION dt.SP_ActualizarCalculoPlastico("codigoArticulo" varchar) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    UPDATE dt.plasticodt p
       SET svhc = EXISTS (SELECT 1 FROM dt.articulo_svhc s WHERE s.idarticulo = p.idarticulo),
           (idcas, nombre) = (SELECT c.idcas, c.descripcion FROM dt.articulo_cas ac JOIN dt.cas c ON c.idcas = ac.idcas
                               WHERE ac.idarticulo = p.idarticulo ORDER BY ac.contenido DESC, c.idcas LIMIT 1)
     WHERE p.idarticulo = $1;
END $$;

-- The technical sheet of a plastic article at a plant; additives in the language, else their own description.
DROP FUNCTION IF EXISTS dt.SP_FichaTecnicaPlasticoReport;
CREATE FUNCTION dt.SP_FichaTecnicaPlasticoReport("idArticulo" varchar, "idPlanta" smallint, "idioma" varchar)
RETURNS TABLE (idarticulointerno varchar, aditivo1 varchar, aditivo2 varchar, aditivo3 varchar, carrier varchar,
    descripcionarticulo varchar, grupotecnologico varchar, dosificacion varchar, material varchar, grupoproducto varchar,
    en71 boolean, envases boolean, esblanco boolean, metalpesado boolean, ral varchar, solidezluz smallint,
    temperatura integer, tienesolidezintemperie boolean, usoalimentario boolean, dialirides boolean)
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT dt.articulointerno(f.idarticulo),
        (SELECT coalesce(i.descripcion, d.descripcion) FROM dt.aditivo d LEFT JOIN dt.aditivo_idioma i
             ON i.idaditivo = d.idaditivo AND i.ididioma = $3 WHERE d.idaditivo = f.idaditivo1),
        (SELECT coalesce(i.descripcion, d.descripcion) FROM dt.aditivo d LEFT JOIN dt.aditivo_idioma i
             ON i.idaditivo = d.idaditivo AND i.ididioma = $3 WHERE d.idaditivo = f.idaditivo2),
        (SELECT coalesce(i.descripcion, d.descripcion) FROM dt.aditivo d LEFT JOIN dt.aditivo_idioma i
             ON i.idaditivo = d.idaditivo AND i.ididioma = $3 WHERE d.idaditivo = f.idaditivo3),
        f.carrier, a.descripcion, f.idgrupotecnologico, f.dosificacion, f.material, a.grupoproducto, f.en71, f.envases,
        f.blanco, f.metalpesado, f.ral, f.solidezluz, f.temperatura, f.solidezintemperie, f.usoalimentario, f.dialirides
      FROM dt.fichatecnica f JOIN dt.articulo a ON a.idarticulo = f.idarticulo
     WHERE f.idarticulo = $1 AND f.idplanta = $2;
END $$;

-- The polymers of a plastic article with their weather fastness; names in the language, else their own.
DROP FUNCTION IF EXISTS dt.SP_FichaTecnicaPlasticoReport_Polimeros;
CREATE FUNCTION dt.SP_FichaTecnicaPlasticoReport_Polimeros("idArticulo" varchar, "idioma" varchar)
RETURNS TABLE (descripcion varchar, solidezintemperiemin integer, solidezintemperiemax integer)
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT coalesce(i.descripcion, p.descripcion), ap.solidezintemperiemin, ap.solidezintemperiemax
      FROM dt.articulo_polimero ap JOIN dt.polimero p ON p.idpolimero = ap.idpolimero
      LEFT JOIN dt.polimero_idioma i ON i.idpolimero = p.idpolimero AND i.ididioma = $2
     WHERE ap.idarticulo = $1
     ORDER BY p.idpolimero;
END $$;

-- The technical sheet of a fibre article at a plant: the calculated sheet with the fibre data (no colour
-- coordinates nor bulk density are kept, so those come empty).
DROP FUNCTION IF EXISTS dt.SP_FichaTecnicaFibraReport;
CREATE FUNCTION dt.SP_FichaTecnicaFibraReport("idArticulo" varchar, "idPlanta" smallint, "idioma" varchar)
RETURNS TABLE (idarticulointerno varchar, carrier varchar, descripcionarticulo varchar, grupotecnologico varchar,
    material varchar, grupoproducto varchar, unitario boolean, tipofibra varchar, temperaturafusiondesde smallint,
    temperaturafusionhasta smallint, temperaturafusionmaxima smallint, densidadaparente varchar, dispersioncolor varchar,
    solidezluz varchar, porcentajeconcentracion numeric, puntofusion varchar, descripciontipofibra varchar,
    dosificacion varchar, colorl varchar, colora varchar, colorb varchar, colorc varchar, colorh varchar,
    colorintensidad varchar, productconditioning varchar) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT dt.articulointerno(f.idarticulo), f.carrier, a.descripcion, f.idgrupotecnologico, f.material,
        a.grupoproducto, d.unitario, t.descripcion, d.temperaturafusiondesde, d.temperaturafusionhasta,
        d.temperaturafusionmaxima, NULL::varchar, d.dispersioncolor, d.solidezluz, d.porcentajeconcentracion,
        d.puntofusion, d.descripciontipofibra, f.dosificacion, NULL::varchar, NULL::varchar, NULL::varchar,
        NULL::varchar, NULL::varchar, NULL::varchar, c.descripcion
      FROM dt.fichatecnica f JOIN dt.articulo a ON a.idarticulo = f.idarticulo
      JOIN dt.fibradt d ON d.idarticulo = f.idarticulo
      LEFT JOIN dt.tipofibra t ON t.idtipofibra = d.idtipofibra
      LEFT JOIN dt.productconditioning c ON c.idproductconditioning = d.idproductconditioning
     WHERE f.idarticulo = $1 AND f.idplanta = $2;
END $$;

-- The safety sheet of an article at a plant.
DROP FUNCTION IF EXISTS dt.SP_HojaSeguridadReport;
CREATE FUNCTION dt.SP_HojaSeguridadReport("idArticulo" varchar, "idPlanta" smallint, "idioma" varchar)
RETURNS TABLE (idarticulointerno varchar, carrier varchar, descripcionarticulo varchar, grupotecnologico varchar,
    grupoproducto varchar, color varchar, cadmio boolean, cromo boolean, metalpesado boolean, pcb boolean,
    temperatura integer, toxicidadpigmento integer, dialirides boolean, svhc boolean, ftalatos boolean,
    bisfenol boolean, idplanta smallint) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT dt.articulointerno(h.idarticulo), h.carrier, a.descripcion, h.idgrupotecnologico,
        a.grupoproducto, h.color, h.cadmio, h.cromo, h.metalpesado, h.pcb, h.temperatura, h.toxicidadpigmento,
        h.dialirides, h.svhc, h.ftalatos, h.bisfenol, h.idplanta
      FROM dt.hojaseguridad h JOIN dt.articulo a ON a.idarticulo = h.idarticulo
     WHERE h.idarticulo = $1 AND h.idplanta = $2
     ORDER BY h.idhojaseguridad;
END $$;

-- The hazardous components of an article: each substance of its composition with a classification, one row per
-- classification, numbered by substance; the content is the stored one at both ends of the range.
DROP FUNCTION IF EXISTS dt.SP_HojaSeguridadReport_Peligrosos;
CREATE FUNCTION dt.SP_HojaSeguridadReport_Peligrosos("idArticulo" varchar, "planta" varchar)
RETURNS TABLE (numerocas varchar, descripcion varchar, numeroec varchar, tipoclasificacion varchar, norma varchar,
    descripcionnorma varchar, registro varchar, contenidoinferior numeric, contenidosuperior numeric,
    componente integer) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT c.idcas, c.descripcion, c.numeroec, t.descripcion, k.idnorma, k.descripcion, NULL::varchar,
        ac.contenido, ac.contenido, (dense_rank() OVER (ORDER BY c.idcas))::integer
      FROM dt.articulo_cas ac JOIN dt.cas c ON c.idcas = ac.idcas
      JOIN dt.clasificacion k ON k.idcas = c.idcas
      JOIN dt.tipoclasificacion t ON t.idtipoclasificacion = k.idtipoclasificacion
     WHERE ac.idarticulo = $1
     ORDER BY c.idcas, k.idtipoclasificacion, k.idnorma;
END $$;

-- The standards of the classifications of an article's substances, by type; described in the language, else as stored.
DROP FUNCTION IF EXISTS dt.SP_HojaSeguridadReport_Normas;
CREATE FUNCTION dt.SP_HojaSeguridadReport_Normas("idArticulo" varchar, "planta" varchar, "idioma" varchar)
RETURNS TABLE (tipoclasificacion smallint, idnorma varchar, descripcion varchar) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT DISTINCT k.idtipoclasificacion, n.idnorma, coalesce(i.descripcion, n.descripcion)
      FROM dt.articulo_cas ac JOIN dt.clasificacion k ON k.idcas = ac.idcas
      JOIN dt.norma n ON n.idnorma = k.idnorma
      LEFT JOIN dt.norma_idioma i ON i.idnorma = n.idnorma AND i.ididioma = $3
     WHERE ac.idarticulo = $1
     ORDER BY 1, 2;
END $$;

-- The article's SVHC listed in REACH annex 14 or 17 (anexo): their text for that annex.
DROP FUNCTION IF EXISTS dt.SP_HojaSeguridadReport_Anexos;
CREATE FUNCTION dt.SP_HojaSeguridadReport_Anexos("idArticulo" varchar, "planta" varchar, "anexo" smallint)
RETURNS TABLE (descripcion varchar) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT x.texto
      FROM (SELECT CASE $3 WHEN 14 THEN s.descripcionanexo14 WHEN 17 THEN s.descripcionanexo17 END AS texto
              FROM dt.articulo_svhc a JOIN dt.svhc s ON s.idsvhc = a.idsvhc WHERE a.idarticulo = $1) x
     WHERE x.texto IS NOT NULL
     ORDER BY 1;
END $$;

-- The exposure scenarios of an article's substances that have a document in the language.
DROP FUNCTION IF EXISTS dt.SP_HojaSeguridadReport_Escenarios;
CREATE FUNCTION dt.SP_HojaSeguridadReport_Escenarios("idArticulo" varchar, "planta" varchar, "idioma" varchar)
RETURNS TABLE (idescenario smallint, descripcion varchar, documento bytea) LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT e.idescenario, e.descripcion, e.documento
      FROM dt.escenario_idioma e
     WHERE e.ididioma = $3 AND e.documento IS NOT NULL
       AND e.idescenario IN (SELECT c.idescenario FROM dt.articulo_cas ac JOIN dt.cas c ON c.idcas = ac.idcas
                              WHERE ac.idarticulo = $1)
     ORDER BY e.idescenario;
END $$;
