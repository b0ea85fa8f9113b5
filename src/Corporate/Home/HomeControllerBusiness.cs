/*
 * Loads CMS pages through one EF Core context, eagerly bringing in their sections, section types,
 * field data types and data-carrier items. Index picks the language's home page, Pages finds a
 * page by URL, and Single finds a page together with one entry by that entry's URL. Pages and
 * Single first run PageExist, a URL-only check, then the full query that also filters on language,
 * deletion and publishing. Index and Pages swallow any exception and return null, while Single
 * lets exceptions reach the caller.
 */
using ClientCMS.Data;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using ClientCMS.Business.Corporate;
using ClientCMS.Data.Models;

namespace ClientCMS.Business.Corporate.Home
{
    public class HomeControllerBusiness
    {
        /// <summary>
        /// Every query in this class runs on this context, which the constructor supplies.
        /// </summary>
        public EFGCMSContext Context { get; set; }
        public HomeControllerBusiness(EFGCMSContext context)
        {
            Context = context;
        }
        public Page Index(string language)
        {
            Page selectedPage = null;
            try
            {
                // Returns the first live home page for the language, compared trimmed and
                // case-insensitively; null comes back when there is none or the query throws.
                selectedPage = Context.Pages.Where(p => p.IsHome==true && p.DeletedAt == null && p.Language.Code.Trim().ToLower() == language.Trim().ToLower()).Include(p => p.Sections).ThenInclude(_section => _section.SectionType).ThenInclude(_sectionType => _sectionType.SectionTypeFields).ThenInclude(a => a.DataType)
                                    .Include(p => p.Sections).ThenInclude(_section => _section.SectionDataCarriers).ThenInclude(_dataCarrier => _dataCarrier.Items).ThenInclude(a => a.SectionTypeItem).ThenInclude(a => a.DataType)
                                    .FirstOrDefault();
            }
            catch (Exception ex)
            {

            }
            return selectedPage;
        }

        /// <summary>
        /// Returns null when no page has the URL, when the full query finds nothing, or when
        /// anything throws.
        /// </summary>
        public Page Pages(string url, string language)
        {
            Page selectedPage=null;
            try
            {
                // Spaces become hyphens before both the check and the query, so "about us" is
                // looked up as "about-us"; Single does not do this for its page URL.
                url = url.Replace(' ', '-');
                // The existence check ignores language, deletion and publishing, so it can pass
                // while the query below still yields null.
                if(PageExist(url))
                {
                    // Besides sections, this loads the parent page and its language, plus menu
                    // items with their parent and grandparent items and those items' pages.
                    selectedPage = Context.Pages.Include(p => p.Parent).Include(p=>p.Sections).ThenInclude(_section => _section.SectionType).ThenInclude(_sectionType => _sectionType.SectionTypeFields).ThenInclude(a => a.DataType)
                                    .Include(p => p.MenuItems.Where(m => m.DeletedAt == null)).ThenInclude(m=>m.ParentItem).ThenInclude(m=>m.Page)
                                    .Include(p => p.MenuItems).ThenInclude(m => m.ParentItem.ParentItem).ThenInclude(m => m.Page)
                                    .Include(p => p.ArMenuItems.Where(mr => mr.DeletedAt == null)).ThenInclude(mr => mr.ParentItem)
                                    .Include(p => p.Parent.Language)
                                    .Include(p => p.Sections).ThenInclude(_section => _section.SectionType).ThenInclude(_sectionType => _sectionType.SectionTypeFields).ThenInclude(a => a.DataType)
                                    .Include(p => p.Sections).ThenInclude(_section => _section.SectionDataCarriers).ThenInclude(_dataCarrier => _dataCarrier.Items).ThenInclude(a => a.SectionTypeItem).ThenInclude(a => a.DataType)
                                    .Where(_page => _page.Url.ToLower() == url.ToLower() && _page.Language.Code.ToLower()==language.ToLower() && _page.DeletedAt == null && _page.PublishedAt.HasValue).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {

            }
            return selectedPage;
        }

        /// <summary>
        /// Returns an empty result when no page has the URL, and a page with a null Item when no
        /// entry on its live sections matches.
        /// </summary>
        public SingleReturnValue Single(string language, string pageUrl, string itemUrl)
        {
            var itemReturn = new SingleReturnValue();
            if (PageExist(pageUrl))
            {
                // As in Pages, only a live published page of the language is served; with none,
                // neither page nor entry is returned.
                itemReturn.Page = Context.Pages.Include(p => p.Sections).ThenInclude(_section => _section.SectionType).ThenInclude(_sectionType => _sectionType.SectionTypeFields).ThenInclude(a => a.DataType)
                                    .Include(p => p.Sections).ThenInclude(_section => _section.SectionDataCarriers).ThenInclude(_dataCarrier => _dataCarrier.Items).ThenInclude(_item => _item.SectionTypeItem).ThenInclude(a => a.DataType)
                                    .Include(p => p.Parent.Language)
                                    .Where(_page => _page.Url.ToLower() == pageUrl.ToLower() && _page.Language.Code.ToLower()== language.ToLower() && _page.DeletedAt == null && _page.PublishedAt.HasValue).FirstOrDefault();
                if (itemReturn.Page == null)
                {
                    return itemReturn;
                }
                // Deleted sections are dropped in memory after loading, so the entry match below
                // only accepts entries on live sections.
                itemReturn.Page.Sections = itemReturn.Page.Sections.Where(s => s.DeletedAt == null).ToList();
                // The query is deferred, so Count and each FirstOrDefault below run separately
                // against the database.
                var carriers = Context.SectionDataCarriers.Include(e => e.Section).ThenInclude(s => s.Page).ThenInclude(p=>p.Language)
                                                .Where(e => e.Url == itemUrl);
                // This fast path applies only when exactly one entry has the URL and its section
                // is among the page's live sections.
                if (carriers.Count() == 1 && itemReturn.Page.Sections.Contains(carriers.FirstOrDefault().Section))
                {
                    itemReturn.Item = carriers.FirstOrDefault();
                }
                else
                {
                    // With zero or several matches, the entries are loaded and joined to the
                    // page's sections, and the first hit is kept. For example, if two entries on
                    // different pages share a URL, the one on the requested page is chosen.
                    itemReturn.Item = carriers.AsEnumerable().Join(itemReturn.Page.Sections, i => i.Section, s => s, (i, s) => i).FirstOrDefault();
                }
            }
            return itemReturn;
        }
        /// <summary>
        /// Matches on URL alone, case-insensitively, without regard to language, deletion or
        /// publishing.
        /// </summary>
        private bool PageExist(string url)
        {
            return Context.Pages.Any(p => p.Url.ToLower() == url.ToLower());
        }
    }


}
