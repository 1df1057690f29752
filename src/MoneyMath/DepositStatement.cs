/*
 * Period-valued term: a payment over a TimePointInterval with an optional TermType source, both
 * constructors passing everything to AbstractTermPeriod.
 */
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time.Months;
using System.Xml.Serialization;

namespace Elvezo.Core.MoneyMath
{
    public class DepositStatement  : AbstractTermPeriod
    {
        public DepositStatement(TimePointInterval interval, Payment amount, TermType source)
           : base(interval, amount, source)
        {

        }
        public DepositStatement(TimePointInterval interval, Payment amount)
            : base(interval, amount)
        {

        }
    }
}
