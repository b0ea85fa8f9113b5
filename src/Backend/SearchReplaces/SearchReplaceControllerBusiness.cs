/*
 * Replaces a search term inside stored item content, either across every page or within one page,
 * and stamps each changed item with the current time and the updater. All edits are saved in one
 * SaveChanges call at the end.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Data;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;

namespace ClientCMS.Business.Backend.SearchReplaces
{
    public class SearchReplaceControllerBusiness : BaseBusiness
    {
        public SearchReplaceControllerBusiness(EFGCMSContext context)
            : base(context)
        {
        }

        #region SearchAndReplace
        public bool SearchAndReplace(SearchAndReplace search)
        {
            bool result = false;

            try
            {
                // The % signs around the term make LIKE match it anywhere in Content. A PageId of
                // 0 turns the page filter off; any other value keeps only items whose carrier's
                // section belongs to that page.
                foreach (var item in Context
                                        .Items.Where(items =>
                                                EF.Functions.Like(items.Content, String.Format("%{0}%", search.SearchTerm))
                                                && (search.PageId == 0 || items.SectionDataCarrier.Section.Page.Id == search.PageId)
                                        ))
                {
                    // string.Replace changes every occurrence of the term in the content, not just
                    // the first.
                    item.Content = item.Content.Replace(search.SearchTerm, search.Replace);
                    item.UpdatedAt = DateTime.Now;
                    item.UpdaterId = search.UpdaterId;
                    Context.Update(item);
                }
                // The result is true when at least one row is written, so a term with no matching
                // items gives false.
                result = Context.SaveChanges() > 0;
            }
            catch (Exception e)
            {

            }
            return result;
        }
        #endregion
    }
}
