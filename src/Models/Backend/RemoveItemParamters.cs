/*
 * Wraps a list of Item entities; the list starts null.
 */
using ClientCMS.Data.Models.POCO;
using System.Collections.Generic;

namespace ClientCMS.Business.Models.Backend
{
    public class RemoveItemParamters
    {
        public List<Item> Items { get; set; }
    }
}
