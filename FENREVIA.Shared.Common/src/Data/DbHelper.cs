using System;

namespace FENREVIA.Shared.Common.Data
{
    public static class DbHelper
    {
        /// <summary>
        /// A value for an ADO.NET parameter or data cell: DBNull for null, and also for the type's
        /// default value (0, DateTime.MinValue) unless defectoComoNulo is false.
        /// </summary>
        public static object ToADOParameterValue<T>(this T? valor, bool defectoComoNulo = true) where T : struct
        {
            if (!valor.HasValue || (defectoComoNulo && valor.Value.Equals(default(T))))
            {
                return DBNull.Value;
            }
            return valor.Value;
        }

        /// <summary>
        /// Null for null and DBNull; otherwise the value as decimal.
        /// </summary>
        public static decimal? GetNullableDecimal(this object valor)
        {
            return valor == null || valor is DBNull ? (decimal?)null : Convert.ToDecimal(valor);
        }
    }
}
