namespace FENREVIA.Shared.Common.Enums
{
    /// <summary>
    /// Language codes as the ERP and the documents store them.
    /// </summary>
    public static class Idiomas
    {
        public const string Castellano = "ES";
        public const string Ingles = "EN";
    }
}
