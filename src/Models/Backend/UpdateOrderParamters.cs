/*
 * Wraps an array of item strings; the array starts null.
 */
namespace ClientCMS.Business.Models.Backend
{
    public class UpdateOrderParamters
    {
        public string[] Items { get; set; }
    }


}
