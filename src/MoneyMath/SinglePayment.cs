/*
 * Point-in-time term holding one payment; its constructors hand the time, the amount and an
 * optional TermType source to AbstractTerm.
 */
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time.Months;

namespace Elvezo.Core.MoneyMath
{
    public class SinglePayment : AbstractTerm
    {
        public SinglePayment(TimePoint atTime, Payment amount, TermType source)
            : base(atTime, amount, source)
        {

        }
        public SinglePayment(TimePoint atTime, Payment amount)
            : base(atTime, amount)
        {

        }
    }
}
