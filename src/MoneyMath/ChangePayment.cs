/*
 * Point-in-time term whose constructors pass the time, the payment and an optional TermType source
 * straight to AbstractTerm.
 */
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time.Months;

namespace Elvezo.Core.MoneyMath
{
    public class ChangePayment : AbstractTerm
    {
        public ChangePayment(TimePoint atTime, Payment amount, TermType source)
            : base(atTime, amount, source)
        {

        }
        public ChangePayment(TimePoint atTime, Payment amount)
            : base(atTime, amount)
        {

        }
    }
}
