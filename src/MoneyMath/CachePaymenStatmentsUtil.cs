using System.Collections.Generic;
using System.Linq;

namespace Elvezo.Core.MoneyMath
{
    public static class CachePaymenStatmentsUtil
    {
        public static string ToStringTable(this CachePaymentStatments statments, int digits=2)
        {
            var all = statments.TakeAll();

            var all2  = all.GroupBy(x => x.Source, x => x).Select(x => x.Key);
            var all3 = all.GroupBy(x => x.PaidAtTime.Time,x=>x).ToDictionary(x=>x.Key, x=> x.ToDictionary(y=>y.Source,y=>y));
            
            var pad = 16+digits;
            var order= all2.Where(x=>x != TermType.Balance).Concat(new []{ TermType.Balance }).ToList();

            var b = string.Concat(order.Aggregate("AtTime".PadLeft(pad), (seed, element) => (seed + element.ToString("G").PadLeft(pad))),"\n");
            foreach (var key in all3.Keys)
            {
                b += key.ToString("d").PadLeft(pad);
                if (!all3.TryGetValue(key, out var dic))
                    dic = new Dictionary<TermType, IPaymentStatement>();

                foreach (var orderItem in order)
                {
                    if (dic.TryGetValue(orderItem, out var statementValue))
                    {
                        b += (statementValue.Amount.Amount ).ToString("C" + digits).PadLeft(pad);
                    }
                    else
                    {
                        b += 0.ToString("C" + digits).PadLeft(pad);
                    }
                }
                b += "\n";
            }
            return b;
        }
        public static CachePaymentStatments ToCache(this IEnumerable<IPaymentStatement> paymentStatements, bool lazy=true)
            => new CachePaymentStatments(paymentStatements,lazy);
       
    }
}
