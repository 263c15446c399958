/*
 * An ApplicationException subtype with only a parameterless constructor, so it carries no message.
 */
using System;

namespace FENREVIA.DT.Negocio.Dominio
{
    public class DocumentoNoDisponibleException : System.ApplicationException
    {
        public DocumentoNoDisponibleException()
        {
        }
    }
}
