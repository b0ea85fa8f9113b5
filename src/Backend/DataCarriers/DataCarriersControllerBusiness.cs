/*
 * Manages section data carriers and their items through the shared database context: it adds,
 * loads, updates, soft-deletes and toggles publishing, and it checks whether a carrier exists. A
 * carrier is soft-deleted by setting DeletedAt, and every carrier lookup here skips rows where
 * DeletedAt is set. Deleted carriers therefore vanish from GetById, Toggle, IsExist and Delete
 * itself. Each method saves at once and catches any exception, so failure comes back as false,
 * null or an Add result without an Id.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Business.Models.Backend;
using ClientCMS.Data;
using ClientCMS.Data.Models.POCO;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientCMS.Business.Backend.DataCarriers
{
    public class DataCarriersControllerBusiness : BaseBusiness
    {
        public DataCarriersControllerBusiness(EFGCMSContext context) : base(context)
        {
        }

        public bool AddItems(List<Item> items)
        {
            bool isSuccess = false;

            try
            {
                Context.Items.AddRange(items);
                // SaveChanges returns the number of rows written, so success means at least one
                // item was inserted. An empty list saves nothing and yields false.
                isSuccess = Context.SaveChanges() > 0;
            }
            catch (Exception ex) { }

            return isSuccess;
        }

        public BasicParamtersString Add(SectionDataCarrier sectionDataCarrier)
        {
            BasicParamtersString basicParamters = null;

            try
            {
                basicParamters = new BasicParamtersString();

                // Clearing the Section navigation means only the carrier itself is added, not the
                // Section object that came attached to it.
                sectionDataCarrier.Section = null;

                Context.SectionDataCarriers.Add(sectionDataCarrier);
                if (Context.SaveChanges() > 0)
                {
                    Context.Entry(sectionDataCarrier).GetDatabaseValues();
                    // The key generated on save is copied into the result. If nothing was saved,
                    // Id keeps its default value.
                    basicParamters.Id = sectionDataCarrier.Id;
                }
            }
            catch (Exception ex) { }
            return basicParamters;
        }

        public SectionDataCarrier GetById(int id)
        {
            SectionDataCarrier sectionDataCarrier = null;

            try
            {
                // Loads the carrier with its section, page and language, plus every item with its
                // section type item and data type. A missing or soft-deleted id returns null.
                sectionDataCarrier = Context.SectionDataCarriers.Where(s => s.DeletedAt == null).
                    Include(e => e.Section.Page.Language).
                    Include(e => e.Items).
                    ThenInclude(e => e.SectionTypeItem).
                    ThenInclude(e => e.DataType).
                    Where(m => m.Id == id).FirstOrDefault();

            }
            catch (Exception ex) { }
            return sectionDataCarrier;
        }

        public bool RemoveItems(List<Item> items)
        {
            bool isSuccess = false;

            try
            {
                Context.Items.RemoveRange(items);
                // True only when at least one row was removed.
                isSuccess = Context.SaveChanges() > 0;
            }
            catch (Exception ex) { }

            return isSuccess;
        }

        public bool Update(SectionDataCarrier sectionDataCarrier)
        {
            bool isSuccess = false;

            try
            {
                Context.SectionDataCarriers.Update(sectionDataCarrier);
                isSuccess = Context.SaveChanges() > 0;
            }
            catch (Exception ex) { }

            return isSuccess;
        }

        public bool Delete(int id)
        {
            bool isSuccess = false;
            try
            {
   
                // Only a carrier that is not yet deleted is found. For a missing or already
                // deleted id this returns null, the next line throws, and the catch turns that
                // into false.
                SectionDataCarrier sectionDataCarrier = Context.SectionDataCarriers.Where(s =>
                s.DeletedAt == null).Where(m => m.Id == id)
                    .FirstOrDefault();

                // The row stays in the table and is hidden afterwards by the DeletedAt filters in
                // the other lookups.
                sectionDataCarrier.DeletedAt = DateTime.Now;

                Context.SectionDataCarriers.Update(sectionDataCarrier);
                isSuccess = (Context.SaveChanges() > 0);
            }
            catch (Exception ex) { }
            return isSuccess;
        }

        /// <summary>
        /// Showing a carrier stamps PublishedAt with the current time, and hiding it clears
        /// PublishedAt to null. Either way, UpdatedAt and UpdaterId record the change. An unknown
        /// or deleted id leaves the result false without saving.
        /// </summary>
        public bool Toggle(ToggleParamters toggleParamters)
        {
            bool isSuccess = false;
            try
            {
                // Check if any SectionDataCarrier have selected id
                SectionDataCarrier sectionDataCarrier = Context.SectionDataCarriers.Where(s => 
                s.DeletedAt == null).
                    Where(e => (e.Id == toggleParamters.Id)).FirstOrDefault();

                // if SectionDataCarrier exsits
                if (sectionDataCarrier != null)
                {
                    // check if show is true or fasle
                    if (toggleParamters.Show)
                    {
                        // Set show is true
                        sectionDataCarrier.PublishedAt = DateTime.Now;
                    }
                    else if (toggleParamters.Show == false)
                    {
                        // Set show is fasle
                        sectionDataCarrier.PublishedAt = null;
                    }

                    // Set the updated at date (Now)
                    sectionDataCarrier.UpdatedAt = DateTime.Now;
                    // Set the updater id (Current Admin)
                    sectionDataCarrier.UpdaterId = toggleParamters.UpdaterId;

                    Context.SectionDataCarriers.Update(sectionDataCarrier);
                    isSuccess = Context.SaveChanges() > 0;
                }

            }
            catch (Exception ex) { }

            return isSuccess;
        }

        /// <summary>
        /// Reports true only for an id whose carrier has no DeletedAt value. A failed query also
        /// reports false.
        /// </summary>
        public bool IsExist(int id)
        {
            bool isSuccess = false;

            try
            {
                // Check if any SectionDataCarrier have selected id
                isSuccess = Context.SectionDataCarriers.Where(s =>
                s.DeletedAt == null).
                    Where(e => (e.Id == id)).Any();
            }
            catch (Exception ex) { }

            return isSuccess;
        }

        public SectionTypeItem GetSectionTypeItemById(int id)
        {
            SectionTypeItem sectionTypeItem = null;

            try
            {
                // Skips soft-deleted section type items and returns null for those or for an
                // unknown id.
                sectionTypeItem = Context.SectionTypeItems.Where(s =>
                 s.DeletedAt == null).
                     Where(e => e.Id == id).FirstOrDefault();

            }
            catch (Exception ex) { }

            return sectionTypeItem;
        }

        public Section GetSectionById(int id)
        {
            Section section = null;

            try
            {
                // Loads the section with its page and that page's language, skipping soft-deleted
                // sections.
                section = Context.Sections.Where(s => s.DeletedAt == null).
                    Include(a => a.Page.Language).
                    Where(e => e.Id == id).FirstOrDefault();

            }
            catch (Exception ex) { }
            return section;
        }
    }
}
