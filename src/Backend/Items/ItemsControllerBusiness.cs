/*
 * Lists, fetches, adds, updates and deletes Item rows through the shared context. Reads and
 * IsExist skip rows with DeletedAt set, but Delete removes the row outright. Exceptions are
 * swallowed and reported as null or false.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Data;
using ClientCMS.Data.Models.POCO;
using System.Collections.Generic;
using System.Linq;

namespace ClientCMS.Business.Backend.Items
{
    public class ItemsControllerBusiness : BaseBusiness
    {
        public ItemsControllerBusiness(EFGCMSContext context) : base(context)
        {

        }
        public List<Item> GetListOfItems()
        {
            List<Item> items = null;

            try
            {
                items = Context.Items.Where(s => s.DeletedAt == null).ToList();
            }
            catch (System.Exception)
            {
            }
            return items;
        }

        public bool Add(Item item)
        {
            bool result = false;
            try
            {
                Context.Items.Add(item);
                result = Context.SaveChanges() > 0;
            }
            catch (System.Exception)
            {
            }
            return result;
        }

        public Item GetById(int id)
        {
            Item item = null;
            try
            {
                // A soft-deleted item returns null exactly as a missing id does.
                item = Context.Items.Where(s => s.DeletedAt == null).FirstOrDefault(m => m.Id == id);
            }
            catch (System.Exception)
            {
            }
            return item;
        }

        /// <summary>
        /// Update attaches the given entity and marks every property modified, so all columns,
        /// DeletedAt included, are overwritten with the caller's values. The caller must pass a
        /// complete item. If another instance with the same key is already tracked by this context,
        /// EF throws and the method returns false.
        /// </summary>
        public bool Update(Item item)
        {
            bool result = false;

            try
            {
                Context.Items.Update(item);
                result = Context.SaveChanges() > 0;
            }
            catch (System.Exception)
            {
            }
            return result;
        }

        public bool IsExist(int id)
        {
            bool result = false;

            try
            {
                result = Context.Items.Where(s => s.DeletedAt == null && s.Id == id).Any();
            }
            catch (System.Exception)
            {
            }
            return result;
        }

        public bool Delete(int id)
        {
            bool result = false;
            try
            {
                // When no live item has the id, item is null, Remove throws, and the catch turns
                // that into false.
                var item = Context.Items.Where(s => s.DeletedAt == null).FirstOrDefault(m => m.Id == id);
                Context.Items.Remove(item);
                result = Context.SaveChanges() > 0;
            }
            catch (System.Exception)
            {
            }
            return result;
        }
    }
}
