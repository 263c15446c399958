/*
 * Fibre data for one article, keyed by the same IdArticulo and reached from Articulo.FibraDT. It
 * holds optional type, conditioning, temperature and concentration fields alongside text values.
 * Audit user and date fields are nullable, and Eliminado and Bloqueado are plain booleans that
 * callers set.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
	using System;
	
	public class FibraDT
	{
    public string IdArticulo { get; set; }

    public bool Unitario { get; set; }

    public Nullable<short> IdTipoFibra { get; set; }

    public Nullable<short> TemperaturaFusionDesde { get; set; }

    public Nullable<short> TemperaturaFusionHasta { get; set; }

    public Nullable<short> TemperaturaFusionMaxima { get; set; }

    public string DispersionColor { get; set; }

    public Nullable<decimal> PorcentajeConcentracion { get; set; }

    public string PuntoFusion { get; set; }

    public string DescripcionTipoFibra { get; set; }

    public Nullable<short> IdProductConditioning { get; set; }

    /// <summary>
    /// Both navigations are virtual so EF can lazy-load them; each is null when its nullable id is
    /// null.
    /// </summary>
    public virtual ProductConditioning ProductConditioning { get; set; }
    public virtual TipoFibra TipoFibra { get; set; }

    public string UsuarioCreacion { get; set; }

    public Nullable<System.DateTime> FechaCreacion { get; set; }

    public string UsuarioModificacion { get; set; }

    public Nullable<System.DateTime> FechaModificacion { get; set; }

    public bool Eliminado { get; set; }

    public string SolidezLuz { get; set; }


    /// <summary>
    /// Virtual back-reference to the article that shares this IdArticulo.
    /// </summary>
    public virtual Articulo Articulo {get;set;}

    public bool Bloqueado {get;set;}


  }
}
