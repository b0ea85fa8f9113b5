/*
 * Pairs a transaction date with a close price that may be null.
 */
using System;

namespace ClientCMS.Business.Models
{
    public class ChartsDataModel
    {
        public DateTime TransactionDate { get; set; }
        public double? ClosePrice { get; set; }
    }
}
