/*
 * Pairs a time kept as text with a non-nullable price.
 */
namespace ClientCMS.Business.Models
{
    public class DailyChartsModel
    {
        public string Time { get; set; }
        public double Price { get; set; }
    }
}
