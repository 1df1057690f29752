/*
 * Combines several cashflow actions into one that acts as their sum. Transform builds a new
 * combination from each member's transformed action. GetPayment adds the members' payments for the
 * same term arguments. DefinedAsReal requires every member to agree on real versus nominal. The
 * term-date bounds return the widest possible dates and never consult the members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvezo.Core.DiscountFactors;
using Elvezo.Core.MoneyMath.Calculator.DepositStop;
using Elvezo.Core.Time.Dates.DateGenerator;
using Elvezo.Core.Time.Dates.DayCount;

namespace Elvezo.Core.MoneyMath.Calculator
{
    public class CombineDeposits : ICashflowAction
    {
        public ICashflowAction[] DepositsIn { get; private set; }

        public CombineDeposits(params ICashflowAction[] deposits)
        {
            DepositsIn = deposits;
        }

        public ICashflowAction Transform(DateTime toDate, IDiscountFactors discountFactors, Rounding rounding)
        {
            var newDeposit = new List<ICashflowAction>();

            foreach (var dep in DepositsIn)
            {
                newDeposit.Add(dep.Transform(toDate, discountFactors, rounding));
            }

            return new CombineDeposits(newDeposit.ToArray());
        }

        public decimal GetPayment(DateTime start, DateTime end, DateTime time, DateTime timeE,
            ISet<TermType> events, decimal nrTerms, decimal balance, decimal principal, decimal interestRatePayment,
            Rounding rounding, decimal discountFactor, decimal growthFactor, IDayCountConvention dayCount)
        {
            // Every member receives identical arguments, including the rounding delegate, and the
            // members' results are summed as returned.
            return DepositsIn.Select(x =>
                x.GetPayment(start, end, time, timeE, events, nrTerms, balance, principal, interestRatePayment,
                    rounding, discountFactor, growthFactor, dayCount)).Sum();
        }

        public bool? DefinedAsReal()
        {
            var results = DepositsIn.Select(x => x.DefinedAsReal()).ToArray();
            // An empty member list passes the first All check, and First then throws. A null from
            // any member fails both checks and raises the mixing error.
            if (results.All(x => x.HasValue && x.Value) || results.All(x => x.HasValue && !x.Value))
            {
                return results.First();
            }

            throw new ArgumentException("CombinedDeposits can not handle mixes of Real and Nominal.");
        }

        public DateTime FirstTermDate(IDepositStop stopper, DateTime from, DateTime to) => DateTime.MinValue;

        public DateTime LastPaymentTerm(IDepositStop stopper, DateTime from, DateTime to) => DateTime.MaxValue;
    }
}
