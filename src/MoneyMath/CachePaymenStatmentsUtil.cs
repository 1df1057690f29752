/*
 * Turns payment statements into a CachePaymentStatments and renders a fully enumerated cache as a
 * text table: one row per payment time, one column per TermType source, Balance last.
 */
using System.Collections.Generic;
using System.Linq;

namespace Elvezo.Core.MoneyMath
{
    public static class CachePaymenStatmentsUtil
    {
        public static string ToStringTable(this CachePaymentStatments statments, int digits=2)
        {
            // TakeAll drains the whole source, so the table covers every statement.
            var all = statments.TakeAll();

            var sources  = all.GroupBy(x => x.Source, x => x).Select(x => x.Key);
            // A source repeated at the same time makes the inner ToDictionary throw.
            var byTime = all.GroupBy(x => x.PaidAtTime.Time,x=>x).ToDictionary(x=>x.Key, x=> x.ToDictionary(y=>y.Source,y=>y));
            
            // Each column is 16 plus digits wide, e.g. 18 characters at two decimals.
            var pad = 16+digits;
            // Balance is always the last column, printing zero on each row when no Balance
            // statement exists.
            var order= sources.Where(x=>x != TermType.Balance).Concat(new []{ TermType.Balance }).ToList();

            var table = string.Concat(order.Aggregate("AtTime".PadLeft(pad), (seed, element) => (seed + element.ToString("G").PadLeft(pad))),"\n");
            foreach (var key in byTime.Keys)
            {
                table += key.ToString("d").PadLeft(pad);
                if (!byTime.TryGetValue(key, out var row))
                    row = new Dictionary<TermType, IPaymentStatement>();

                foreach (var orderItem in order)
                {
                    if (row.TryGetValue(orderItem, out var statementValue))
                    {
                        table += (statementValue.Amount.Amount ).ToString("C" + digits).PadLeft(pad);
                    }
                    else
                    {
                        table += 0.ToString("C" + digits).PadLeft(pad);
                    }
                }
                table += "\n";
            }
            return table;
        }
        public static CachePaymentStatments ToCache(this IEnumerable<IPaymentStatement> paymentStatements, bool lazy=true)
            => new CachePaymentStatments(paymentStatements,lazy);
       
    }
}
