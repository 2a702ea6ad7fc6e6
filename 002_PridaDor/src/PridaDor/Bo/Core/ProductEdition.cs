namespace PridaDor.Bo.Core
{
    /// <summary>
    /// Edition number carried by offline codes; only stored, so no names are defined.
    /// </summary>
    public enum ProductEdition
    {
    }
}
