/*
 * Lists soft-deleted pages, sections and section data carriers (rows with a non-null DeletedAt)
 * and restores one of them by id, using the shared Context from BaseBusiness. Each Get method
 * filters on DeletedAt and eagerly loads the related rows a listing needs. Each Recover method
 * loads an entity by Id, calls that entity's own Recover, marks it updated and saves. Every method
 * catches any exception and returns its starting value instead: null for the lists and false for
 * the recover calls.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Common.Helpers;
using ClientCMS.Data;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientCMS.Business.Backend.Recover
{
    public class RecoverManagerControllerBusiness : BaseBusiness
    {
        /// <summary>
        /// init
        /// </summary>
        /// <param name="context"></param>
        public RecoverManagerControllerBusiness(EFGCMSContext context) : base(context)
        {
        }

        /// <summary>
        /// Get Deleted Pages
        /// </summary>
        /// <returns></returns>
        public List<Page> GetDeletedPages()
        {
            // This stays null if the query throws, so callers must handle null as well as an empty
            // list.
            List<Page> pages = null;
            try
            {
                // Creator is included so the caller can read each page's creator without a further
                // query.
                pages = Context.Pages.Where(s => s.DeletedAt != null).Include(p => p.Creator).ToList();
            }
            catch (Exception ex)
            {
            }
            return pages;
        }
        /// <summary>
        /// Recover Page // Undelete Page
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool RecoverPage(int id)
        {
            bool result = false;
            try
            {
                // An id with no matching row leaves result false, and nothing is saved.
                Page page = Context.Pages.Where(s => s.Id == id).FirstOrDefault();
                if (page != null)
                {
                    page.Recover();
                    // Update marks the whole entity as modified so that SaveChanges writes it
                    // back; result is true only when at least one row was affected.
                    Context.Pages.Update(page);
                    result = Context.SaveChanges() > 0;
                }
            }
            catch (Exception ex)
            {
            }
            return result;
        }
        /// <summary>
        /// Get Deleted Sections
        /// </summary>
        public List<Section> GetDeletedSections()
        {
            List<Section> sections = null;
            try
            {
                // A deleted section is listed only while its page's DeletedAt is null, so sections
                // under a deleted page are left out. Page and Creator are loaded for display.
                sections = Context.Sections.Where(s => s.DeletedAt != null && s.Page.DeletedAt==null).Include(t=>t.Page).Include(p=>p.Creator).ToList();
            }
            catch (Exception ex)
            {

            }
            return sections;
        }

        /// <summary>
        /// Recover Sections Undelete Sections
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool RecoverSections(int id)
        {
            bool result = false;
            try
            {
                Section section = Context.Sections.Where(s => s.Id == id).FirstOrDefault();
                if (section != null)
                {
                    section.Recover();
                    Context.Sections.Update(section);
                    result = Context.SaveChanges() > 0;
                }
            }
            catch (Exception ex)
            {
            }
            return result;
        }
        /// <summary>
        /// Get Deleted Items
        /// </summary>
        /// <returns></returns>
        public List<SectionDataCarrier> GetDeletedItems()
        {
            List<SectionDataCarrier> sectionDataCarriers = null;
            try
            {
                // Items are kept only when their section's DeletedAt is null; ThenInclude loads
                // each section's Page so the page can be reached through the section.
                sectionDataCarriers = Context.SectionDataCarriers.Where(s => s.DeletedAt != null && s.Section.DeletedAt == null).Include(t => t.Section).ThenInclude(p => p.Page).Include(p => p.Creator).ToList();
            }
            catch (Exception ex)
            {

            }
            return sectionDataCarriers;
        }
        /// <summary>
        /// Recover Items
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool RecoverItems(int id)
        {
            bool result = false;
            try
            {
                // This follows the same flow as RecoverPage: a missing id gives false, otherwise
                // Recover, Update and a single SaveChanges.
                SectionDataCarrier sectionDataCarrier = Context.SectionDataCarriers.Where(s => s.Id == id).FirstOrDefault();
                if (sectionDataCarrier != null)
                {
                    sectionDataCarrier.Recover();
                    Context.SectionDataCarriers.Update(sectionDataCarrier);
                    result = Context.SaveChanges() > 0;
                }
            }
            catch (Exception ex)
            {

            }
            return result;
        }

    }
}
