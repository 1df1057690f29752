/*
 * Wraps a sequence of payment statuses, with NoPayments as a shared empty instance.
 */
using System.Collections.Generic;
using Elvezo.Core.PaymentStatus;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.MoneyMath
{
  public class PaymentAmountSeries
  {
    private readonly int _hashCode;

    public PaymentAmountSeries(IEnumerable<IPaymentStatus> series)
    {
      Series = series;
      _hashCode = CalculateHash(Series);
    }

    /// <summary>
    /// XORs the element hashes, so order does not matter, a null series gives 0 and two equal
    /// elements cancel out; the series is enumerated once, at construction.
    /// </summary>
    private static int CalculateHash<T>(IEnumerable<T> series)
    {
      if (series == null) return 0;
      var h = 0;
      foreach (var x in series) h ^= x.GetHashCode();
      return h;
    }

    public static readonly PaymentAmountSeries NoPayments = new PaymentAmountSeries(new IPaymentStatus[] { });

    public IEnumerable<IPaymentStatus> Series { get; }
  }
}
