/*
 * Holds the database context that each business class passes to this constructor, and exposes it
 * as Context.
 */
using ClientCMS.Data;

namespace ClientCMS.Business.Backend.Base
{
    public class BaseBusiness
    {
        public EFGCMSContext Context { get; set; }

        public BaseBusiness(EFGCMSContext context)
        {
            Context = context;
        }
    }
}
