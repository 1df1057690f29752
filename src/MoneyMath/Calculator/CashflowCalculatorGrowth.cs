/*
 * Turns the context's term timeline into primo and ultimo payments. Both actions are first
 * transformed for inflation. For each ContextTerm, the primo action is priced at the term start
 * over that term's length and the ultimo action at the term end, each passed through its deposit
 * stop. At summary boundaries the ultimo uses the length accrued since the previous summary
 * instead of the single term's length. Each payment is tagged with the context's present time,
 * which is set only for present-value output with inflation.
 */
using Elvezo.Core.MoneyMath.Calculator.Term;
using Elvezo.Core.PaymentType;
using System;
using System.Collections.Generic;

namespace Elvezo.Core.MoneyMath.Calculator
{
    public abstract class CashflowCalculatorGrowth
    {
        /// <summary>
        /// The result is lazy and follows the context's term sequence; every enumeration recomputes
        /// all payments.
        /// </summary>
        public static IEnumerable<GrowthTerm> Calculate(CashflowCalculatorContext context, DateTime fromTime, DateTime toTime)
        {
            var primo = context.TransformCashflowAction(context.Primo, fromTime);
            var ultimo = context.TransformCashflowAction(context.Ultimo, fromTime);

            // Null for nominal output or without inflation, so the payments then carry no present
            // time.
            DateTime? presentTime = context.PresentTime(fromTime);

            foreach (var term in context.Calculate(fromTime, toTime))
            {
                // Make deposits on Primo
                // PrimoStop contains ActionTime which is used before amount.
                var pPayment = primo.GetPayment(fromTime, toTime,
                term.From, term.To, term.TypeFrom, term.PeriodLength,
                    0m, 0m, 0m, context.Rounding, term.FactorPrimo, term.GrowthFactor, context.DayConvention);

                // Stopper
                pPayment = context.PrimoStop.CalculateInstallment(term.From, 0, pPayment, 0);

                // At a summary boundary the ultimo is priced over PeriodLengthAccrued, which
                // covers every term since the previous summary.
                if (term.TypeTo.Contains(TermType.Summary))
                {
                    // Make deposits on Ultimo
                    var uPayment = ultimo.GetPayment(fromTime, toTime,
                        term.To, term.To, term.TypeTo, term.PeriodLengthAccrued,
                                                        0m, 0m, 0m, context.Rounding, term.FactorUltimo, term.GrowthFactor, context.DayConvention);

                    // Stopper
                    uPayment = context.UltimoStop.CalculateInstallment(term.To, 0, uPayment, 0);

                    yield return new GrowthTerm(term, new Payment(pPayment, presentTime), new Payment(uPayment, presentTime));
                    // The continue skips the single-term ultimo payment below, so each term yields
                    // exactly once.
                    continue;
                }

                // Do ultimo payment
                // UltimoStop contains ActionTime which is used before amount.
                var uPayment2 = ultimo.GetPayment(fromTime, toTime,
                    term.To, term.To, term.TypeTo, term.PeriodLength,
                    0m, 0m, 0m, context.Rounding, term.FactorUltimo, term.GrowthFactor, context.DayConvention);

                // Stopper
                uPayment2 = context.UltimoStop.CalculateInstallment(term.To, 0, uPayment2, 0);

                yield return new GrowthTerm(term, new Payment(pPayment, presentTime), new Payment(uPayment2, presentTime));
            }
        }
    }
}
