/*
 * Shared single instances of the two IPartialTerm implementations, NoBrokenTerms and
 * AllowBrokenTerm.
 */
namespace Elvezo.Core.MoneyMath
{
    public static class PartialTerms
    {
        public static readonly IPartialTerm NoBrokenTerms = new NoBrokenTerms();
        public static readonly IPartialTerm AllowBrokenTerm = new AllowBrokenTerm();
    }
}
