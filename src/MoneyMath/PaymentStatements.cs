/*
 * Base types for payment statements. Each term holds an amount, the time point it is stamped at, a
 * term type and that point's events, and prints itself as one fixed-width row. Period terms add an
 * interval and are stamped at the interval's end.
 */
using System.Linq;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.MoneyMath
{
    public abstract class AbstractTerm : IPaymentStatement
    {
        public Payment Amount { get; }
        public TimePoint PaidAtTime { get; }
        public TermType Source { get; }
        public TimeEvent[] TimeEventType { get; }
        /// <summary>
        /// Without a source, the term is tagged TermType.NoneGiven.
        /// </summary>
        protected AbstractTerm(TimePoint paidAtTime, Payment amount) : this(paidAtTime, amount, TermType.NoneGiven){}

        protected AbstractTerm(TimePoint paidAtTime, Payment amount, TermType source)
        {
            Source = source;
            TimeEventType = paidAtTime.TimeEvent;
            Amount = amount;
            PaidAtTime = paidAtTime;
        }

        public override string ToString()
        {
            // Columns are the source right-aligned to 15 characters, the short date, the amount as
            // currency with two decimals padded to 17, the amount's own date or "Nominal" padded
            // to 10, and then the events in brackets.
            return Source.ToString().PadLeft(15) + " " + 
                   PaidAtTime.Time.ToString("d") + " " +
                   Amount.Amount.ToString("C2").PadLeft(17) + " " +
                   (Amount.AtTime?.ToString("d") ?? "Nominal").PadLeft(10) + " [" +string.Join(", ", TimeEventType) + "]";
        }
    }

    public abstract class AbstractTermPeriod : AbstractTerm, IPaymentStatementInterval
    {
        public TimePointInterval Period { get; }

        /// <summary>
        /// A period statement is stamped at the end point of its interval.
        /// </summary>
        protected AbstractTermPeriod(TimePointInterval interval, Payment amount) : base(interval.To, amount)
        {
            Period = interval;
        }
        
        protected AbstractTermPeriod(TimePointInterval interval, Payment amount, TermType source) : base(interval.To, amount, source)
        {
            Period = interval;
        }

        public override string ToString()
        {
            return base.ToString() + " " + Period;
        }
    }
}
