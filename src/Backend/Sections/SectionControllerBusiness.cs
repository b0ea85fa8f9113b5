/*
 * Manages sections in Context.Sections, where a null DeletedAt marks a live section. Delete
 * soft-deletes a section by stamping DeletedAt, while DeleteSection removes the row itself.
 * AllSection, GetById and IsExist see only live sections. Add attaches a new section to a live
 * page, places it after that page's existing sections, and gives non-repeater types one empty data
 * carrier. Every method returns false or null when its query throws or finds nothing.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Data;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using ClientCMS.Data.Models.BackOfficeViewModel;
using Newtonsoft.Json;

namespace ClientCMS.Business.Backend.Sections
{
    public class SectionControllerBusiness : BaseBusiness
    {
        public SectionControllerBusiness(EFGCMSContext context)
            : base(context)
        {
        }

        #region Delete
        /// <summary>
        /// Soft delete: the row stays but drops out of every read that filters on DeletedAt. An
        /// unknown id returns false.
        /// </summary>
        public bool Delete(int id)
        {
            bool deleteResult = false;
            try
            {
                var section = Context.Sections.Where(s => s.Id == id).FirstOrDefault();
                if (section != null)
                {
                    section.DeletedAt = DateTime.Now;
                    Context.Sections.Update(section);
                    deleteResult = Context.SaveChanges() > 0;
                }
            }
            catch(Exception e)
            {

            }

            return deleteResult;
        }
        #endregion

        #region DeleteSection
        /// <summary>
        /// Unlike Delete, this removes the row from the table. An unknown id returns false.
        /// </summary>
        public bool DeleteSection(int id)
        {
            bool deleteResult = false;
            try
            {
                var section = Context.Sections.Where(s => s.Id == id).FirstOrDefault();
                if (section != null)
                {
                    Context.Sections.Remove(section);
                    deleteResult = Context.SaveChanges() > 0;
                }
            }
            catch (Exception e)
            {

            }

            return deleteResult;
        }
        #endregion

        #region UpdateSectionOrder
        /// <summary>
        /// Only items[0] is read, and it must be a JSON array of id strings in display order.
        /// Example: ["12","7","30"] gives section 12 order 0, section 7 order 1 and section 30
        /// order 2.
        /// </summary>
        public bool UpdateSectionOrder(string[] items)
        {
            var result = false;
            try
            {
                var order = JsonConvert.DeserializeObject<string[]>(items[0]);
                int i = 0;
                foreach (var item in order)
                {
                    // An unknown id is skipped but still uses up its position, so the ids after it
                    // keep their array index. A non-numeric id throws, which ends in false with
                    // nothing saved.
                    var section = Context.Sections.Where(x => x.Id == int.Parse(item)).FirstOrDefault();
                    if (section != null)
                    {
                        section.SectionOrder = i;
                        Context.Sections.Update(section);
                    }
                    i++;
                }
                result = Context.SaveChanges() > 0;
            }
            catch (Exception e)
            {

            }
            return result;
        }
        #endregion

        #region AllSection
        /// <summary>
        /// Returns live sections from every page, or null if the query throws.
        /// </summary>
        public List<Section> AllSection()
        {
            List<Section> sections = null;

            try
            {
                sections = Context.Sections.Where(d => d.DeletedAt == null).ToList();
            }
            catch(Exception e)
            {

            }
            return sections;

        }
        #endregion

        #region Add
        public bool Add(SectionViewModel sectionViewModel)
        {
            bool addResult = false;
            try
            {
                Section section = new Section(sectionViewModel);
                // The page must be live, and its Sections are loaded so they can be counted below.
                // If no page matches, nothing is saved and the result stays false.
                Page page = Context.Pages
                               .Where(s => s.DeletedAt == null)
                               .Include(e => e.Sections)
                               .Where(p => p.Id == sectionViewModel.PageId)
                               .FirstOrDefault();
                if (page != null)
                {
                    section.Page = page;

                    // If no live section type has this id, SectionType stays null. The IsRepeater
                    // check further down then throws, so Add returns false without saving.
                    section.SectionType = Context.SectionTypes
                   .Where(s => s.DeletedAt == null)
                   .Where(e => e.Id == sectionViewModel.SectionTypeId).FirstOrDefault();

                    // The count covers every loaded section of the page, soft-deleted ones
                    // included. Example: a page with three sections gives the new one SectionOrder
                    // 4.
                    section.SectionOrder = page.Sections.Count() + 1;
                    section.CreatorId = sectionViewModel.CreatorId;
                    section.UpdaterId = sectionViewModel.UpdaterId;
                    section.Content = sectionViewModel.Content;

                    if (sectionViewModel.Published)
                    {
                        section.PublishedAt = DateTime.Now;
                    }
                    // IsWhiteBG maps to the "bg-white" CSS class; any other setting clears
                    // CssClass.
                    if (sectionViewModel.IsWhiteBG)
                    {
                        section.CssClass = "bg-white";
                    }
                    else
                    {
                        section.CssClass = string.Empty;
                    }

                    // A non-repeater type gets exactly one carrier, with Order 0 and an empty
                    // Title and Url. It is inserted in the same SaveChanges call as the section.
                    if (!section.SectionType.IsRepeater)
                    {                        
                        section.SectionDataCarriers.Add(new SectionDataCarrier() { Order = 0, Title = string.Empty, Url = string.Empty, CreatorId = section.CreatorId, UpdaterId = section.UpdaterId });
                    }

                    Context.Sections.Add(section);
                    addResult = Context.SaveChanges() > 0;
                }
            }
            catch (Exception e)
            {

            }
            return addResult;
        }
        #endregion

        #region GetById
        /// <summary>
        /// Loads a live section together with its page, its type's fields and their data types, and
        /// its data carriers with their items. Returns null if the id is unknown or the section is
        /// soft-deleted.
        /// </summary>
        public Section GetById(int id)
        {
            Section model = null;
            try
            {
                model = Context.Sections.Where(s => s.DeletedAt == null && s.Id == id)
                    .Include(e => e.Page)
                    .Include(e => e.SectionType)
                    .ThenInclude(a => a.SectionTypeFields)
                    .ThenInclude(d => d.DataType)
                    .Include(e => e.SectionDataCarriers)
                    .ThenInclude(e => e.Items)
                    .FirstOrDefault();
            }

            catch (Exception e)
            {

            }
            return model;
        }
        #endregion

        #region IsExist
        /// <summary>
        /// Returns true only for a live section with this id.
        /// </summary>
        public bool IsExist(int id)
        {
            bool exist = false;

            try
            {
                exist = Context.Sections.Where(d => d.DeletedAt == null && d.Id == id).Any();
            }
            catch (Exception e)
            {

            }
            return exist;
        }
        #endregion

        #region Edit
        public bool Edit(SectionViewModel model)
        {
            bool editResult = false;

            try
            {
                // This lookup has no DeletedAt filter, so a soft-deleted section can be edited. If
                // the id is unknown, section is null, the next assignment throws, and the method
                // returns false.
                Section section = Context.Sections
                    .Where(e => e.Id == model.Id)
                    .Include(e => e.Page)
                    .Include(e => e.SectionType)
                    .FirstOrDefault();

                // Unlike Add, the type lookup here does not filter on DeletedAt.
                section.SectionType = Context.SectionTypes.Where(e => e.Id == model.SectionTypeId).FirstOrDefault();
                section.Title = model.Title;
                section.TabTitle = model.TabTitle;
                section.UpdatedAt = DateTime.Now;
                section.UpdaterId = model.UpdaterId;
                section.Content = model.Content;
                section.UseAsHeader = model.UseAsHeader;
                // Every save with Published true sets PublishedAt to the current time, replacing
                // the earlier publish time; Published false clears it.
                section.PublishedAt = model.Published == false ? null : DateTime.Now;
                if (model.IsWhiteBG)
                {
                    section.CssClass = "bg-white";
                }
                else
                {
                    section.CssClass = string.Empty;
                }
                Context.Sections.Update(section);
                editResult = Context.SaveChanges() > 0;
            }
            catch (Exception e)
            {

            }

            return editResult;
        }
        #endregion
    }
}
