/*
 * Lazily pulls payment statements from an enumerator and caches them in three views: by time then
 * source, by source in fetch order, and one ordered list. Every public read pulls only as far as
 * it needs through Update, which also records the latest statement in _last. Pulling stops and
 * sets Done when the enumerator ends or when a fetched statement repeats the last one's source and
 * time, which lets a source that keeps returning its final item terminate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Elvezo.Core.MoneyMath
{
    public class CachePaymentStatments
    {
        /// <summary>
        /// Shared by every pulling method and never reset, so each statement is read once.
        /// </summary>
        private readonly IEnumerator<IPaymentStatement> _paymentsEnumerator;
      
        //Last will be updated as we go
        private IPaymentStatement _last;

        public CachePaymentStatments(IEnumerable<IPaymentStatement> payments, bool lazy = true)
            : this(payments.GetEnumerator(), lazy)
        {

        }

        //PaymentStatements are kept in a long form list,
        //with one index by date and one index by TermType.
        private readonly Dictionary<DateTime, Dictionary<TermType, IPaymentStatement>> _prDate =
            new Dictionary<DateTime, Dictionary<TermType, IPaymentStatement>>();

        private readonly Dictionary<TermType, IList<IPaymentStatement>> _prType =
            new Dictionary<TermType, IList<IPaymentStatement>>();

        private readonly IList<IPaymentStatement> _list = new List<IPaymentStatement>();

        /// <summary>
        /// Pulls until a statement later than time has been read, so every statement at time is
        /// cached; e.g. for times Jan, Feb, Feb, Mar, asking for Feb reads through Mar. A time
        /// never fetched throws KeyNotFoundException.
        /// </summary>
        public IDictionary<TermType, IPaymentStatement> this[DateTime time]
        {
            get
            {
                if (Done)
                    return _prDate[time];

                while (_last == null|| _last.PaidAtTime.Time <= time)
                {
                    var nextPaymentStatment = _paymentsEnumerator.MoveNext() ? _paymentsEnumerator.Current : null;
                    if (nextPaymentStatment == null)
                    {
                        Done = true;
                        break;
                    }
                    if (Compare(_last, nextPaymentStatment))
                    {//Ahh done
                        Done = true;
                        break;
                    }
                    Update(nextPaymentStatment);
                }
                return _prDate[time];
            }
        }

        public CachePaymentStatments(IEnumerator<IPaymentStatement> paymentEnumerator, bool lazy = true)
        {
            _paymentsEnumerator = paymentEnumerator;
            //By default dont enumerate in an eager way.
            if (!lazy)
                CalculateEager();
        }


        /// <summary>
        /// False when either side is null, so the first fetch, with _last still null, never ends
        /// the enumeration.
        /// </summary>
        private static bool Compare(IPaymentStatement s1, IPaymentStatement s2)
        {
            if (s2 == null)
                return false;
            if (s1 == null)
                return false;

            return s1.Source == s2.Source && s1.PaidAtTime == s2.PaidAtTime;
        }
        public IPaymentStatement this[DateTime time, TermType type] => this[time][type];

        /// <summary>
        /// Reads only what has been fetched and does not pull; a type not yet seen throws.
        /// </summary>
        public IReadOnlyCollection<IPaymentStatement> this[TermType type] 
            => new ReadOnlyCollection<IPaymentStatement>(_prType[type]);

        /// <summary>
        /// Wraps the live list, so statements fetched later appear in it.
        /// </summary>
        public IReadOnlyCollection<IPaymentStatement> AllSoFar
            => new ReadOnlyCollection<IPaymentStatement>(_list);

        /// <summary>
        /// With lazy false the constructor calls this with the default limit, draining the
        /// enumerator.
        /// </summary>
        private void CalculateEager(int numberOfElements =Int32.MaxValue)
        {
            var nr = 0;
            while (nr <= numberOfElements)
            {
                var nextPaymentStatment = _paymentsEnumerator.MoveNext() ? _paymentsEnumerator.Current : null;
                if (nextPaymentStatment == null)
                {
                    Done = true;
                    break;
                }
                if (Compare(nextPaymentStatment, _last))
                {//Ahh done
                    Done = true;
                    break;
                }
                nr++;
                Update(nextPaymentStatment);
                
            }
        }
        /// <summary>
        /// A second statement with the same time and source replaces the first in the time view,
        /// but both stay in the type view and the list.
        /// </summary>
        private void Update(IPaymentStatement payment)
        {
            if (!_prDate.ContainsKey(payment.PaidAtTime.Time))
            {
                _prDate.Add(payment.PaidAtTime.Time, new Dictionary<TermType, IPaymentStatement>()
                {
                    {payment.Source,payment}
                });
            }
            else
            {
                _prDate[payment.PaidAtTime.Time][payment.Source] = payment;
                
            }

            if (!_prType.ContainsKey(payment.Source))
            {
                _prType.Add(payment.Source,new List<IPaymentStatement> {payment});
            }
            else
            {
                _prType[payment.Source].Add(payment);
            }
            _list.Add(payment);

            _last = payment;
        }
        /// <summary>
        /// Returns a copy of the first i statements; if the source ends first, it returns the live
        /// AllSoFar wrapper holding fewer.
        /// </summary>
        public IReadOnlyCollection<IPaymentStatement> Take(int i)
        {
            while (_list.Count < i)
            {
                var nextPayment = _paymentsEnumerator.MoveNext() ? _paymentsEnumerator.Current : null;
                if (nextPayment == null)
                {
                    Done = true;
                    return AllSoFar;
                }
                if (Compare(_last, nextPayment))
                {//The last element is repeated, the enumeration is done.
                    Done = true;
                    return AllSoFar;
                }
                Update(nextPayment);
            }
            return new ReadOnlyCollection<IPaymentStatement>(AllSoFar.Take(i).ToList());
        }
        public IReadOnlyCollection<IPaymentStatement> TakeAll()
        {
            return Take(Int32.MaxValue);
        }

        public bool Done { get; private set; }
        public override string ToString()
        {
            // Shows only what is already fetched and pulls nothing.
            return AllSoFar.Aggregate("\n", (s, x) => (s + x.ToString() +"\n"));
        }
    }
}
