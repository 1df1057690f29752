/*
 * Keeps a running balance term by term. Each term first takes a primo deposit, which passes
 * through the primo stopper. It then accrues interest on the balance after that deposit, credits
 * the accrued interest only on terms ending in a summary, and takes an ultimo deposit through the
 * ultimo stopper. Every term is yielded lazily as a FullTerm, each amount stamped with the
 * context's present time. The balance and accrued interest live in the iterator, so every
 * enumeration starts again from zero and terms must be consumed in order.
 */
using Elvezo.Core.MoneyMath.Calculator.Term;
using Elvezo.Core.PaymentType;
using System;
using System.Collections.Generic;

namespace Elvezo.Core.MoneyMath.Calculator
{
    /// <summary>
    /// The balance-keeping counterpart of CashflowCalculatorGrowth: the balance starts at 0, earns the
    /// context's rate from term to term, is credited the accrued interest at each summary, and hands
    /// its balance to the stoppers.
    /// </summary>
    public abstract class CashflowCalculatorWithBalance
    {
        public static IEnumerable<FullTerm> Calculate(CashflowCalculatorContext context, DateTime fromTime, DateTime toTime)
        {
            // Both actions are transformed against fromTime once per enumeration, before any term
            // is walked, so every term uses the same transformed deposits.
            var primo = context.TransformCashflowAction(context.Primo, fromTime);
            var ultimo = context.TransformCashflowAction(context.Ultimo, fromTime);

            DateTime? presentTime = context.PresentTime(fromTime);

            // Starts at zero on every enumeration: nothing carries over from an earlier run over
            // the same context.
            var balance = 0m;
            var accruedInterest = 0m;

            foreach (var term in context.Calculate(fromTime, toTime))
            {
                // Make deposits on Primo
                var pPayment = primo.GetPayment(fromTime, toTime,
                    term.From, term.To, term.TypeFrom, term.PeriodLength,
                    balance, 0m, 0m, context.Rounding, term.FactorPrimo, term.GrowthFactor, context.DayConvention);

                // Stopper
                pPayment = context.PrimoStop.CalculateInstallment(term.From, balance, pPayment, 0);
                // Interest below is charged on this post-deposit balance, so a primo deposit earns
                // interest in the very term it is paid.
                var balancePrimo = balance + pPayment;

                // Interest accrues every term and is credited at a summary.
                accruedInterest += context.Rounding(balancePrimo *
                    context.RateCalculator.CalculateRatePayment(context.PrTermRatesToUse[term.From], term.PeriodLength));
                // Only a summary term credits interest. Between summaries the accrual grows but
                // stays out of the balance, so it earns no interest of its own until credited.
                var isSummary = term.TypeTo.Contains(TermType.Summary);
                var creditedInterest = isSummary ? accruedInterest : 0m;

                // Make deposits on Ultimo
                var uPayment = ultimo.GetPayment(fromTime, toTime,
                    term.To, term.To, term.TypeTo, isSummary ? term.PeriodLengthAccrued : term.PeriodLength,
                    balancePrimo + creditedInterest, 0m, creditedInterest, context.Rounding, term.FactorUltimo,
                    term.GrowthFactor, context.DayConvention);

                // Stopper
                uPayment = context.UltimoStop.CalculateInstallment(term.To, balancePrimo + creditedInterest, uPayment,
                    creditedInterest);
                // The ultimo stopper may return a negative payment, as when a target is reached
                // and the credited interest is withdrawn again to hold the balance.
                balance = balancePrimo + creditedInterest + uPayment;

                yield return new FullTerm(term,
                    new Payment(pPayment, presentTime), new Payment(uPayment, presentTime),
                    new Payment(balancePrimo, presentTime), new Payment(balance, presentTime),
                    new Payment(accruedInterest, presentTime), new Payment(creditedInterest, presentTime));

                // Reset only after the yield, so the FullTerm of a summary term still reports the
                // interest accrued up to and including it.
                if (isSummary) accruedInterest = 0m;
            }
        }
    }
}
