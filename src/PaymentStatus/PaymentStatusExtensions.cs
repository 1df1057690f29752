/*
 * DumpPs copies the sequence into a list once, writes the legend only when it is not empty, then
 * writes each status's ToString to Debug output, and returns the list so a chain continues without
 * enumerating the source again.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Linq;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.PaymentStatus {
    public static class PaymentStatusExtensions {
        public static IEnumerable<IPaymentStatus> DumpPs(this IEnumerable<IPaymentStatus> inputIn, string legend = "") {
            var input = inputIn.ToList();
            if(legend != "") Debug.Write($".: {legend} :.");
            foreach (var i in input) {
                Debug.Write(i.ToString());
            }
            return input;
        }
    }
}
