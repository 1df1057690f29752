namespace Elvezo.Core.BasicTypes
{
    /// <summary>
    /// ISO 4217 currency codes of the amounts a Money holds.
    /// </summary>
    public enum Currency
    {
        DKK,
        EUR,
        SEK,
        NOK,
        GBP,
        USD
    }
}
