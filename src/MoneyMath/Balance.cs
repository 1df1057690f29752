using Elvezo.Core.PaymentType;
using Elvezo.Core.Time.Months;

namespace Elvezo.Core.MoneyMath
{
    /// <summary>
    /// Represents a payment done at given point in time. E.g. a balance
    /// </summary>
    public class Balance : AbstractTerm
    {
        public Balance(TimePoint atTime, Payment amount, TermType source)
            : base(atTime, amount, source)
        {

        }
        public Balance(TimePoint atTime, Payment amount)
            : base(atTime, amount)
        {

        }
    }
}
