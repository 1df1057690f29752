using Elvezo.Core.PaymentType;
using Elvezo.Core.Time.Months;
using System.Linq.Expressions;

namespace Elvezo.Core.MoneyMath
{
    /// <summary>
    /// Represents a term value of a loan or deposit, which is sensitive to the size of the interval chosen
    /// </summary>
    public class InterestRate : AbstractTermPeriod
    {
        public InterestRate(TimePointInterval interval, Payment amount, TermType source)
            :base(interval, amount, source)
        {

        }
        public InterestRate(TimePointInterval interval, Payment amount)
            :base(interval, amount)
        {

        }
    }
}
