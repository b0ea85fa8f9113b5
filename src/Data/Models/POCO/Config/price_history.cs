using System;
using System.ComponentModel.DataAnnotations;

namespace ClientCMS.Data.Models.POCO.Config
{
    /// <summary>
    /// The share's closing price of one day, keyed by that day.
    /// </summary>
    public class price_history
    {
        [Key]
        public DateTime date { get; set; }
        public double? close_price { get; set; }
    }
}
