/*
 * Back-office operations on SectionType records, plus two lookups for the section type screens:
 * the live SectionTypeItems and a grouped DataType list for a drop-down. Live rows are those with
 * DeletedAt null, and GetSectionTypes also requires PublishedAt to be set. Add and Edit return the
 * saved entity, or null on any exception. Delete returns a message string for display, or null
 * when nothing was deleted. It sets DeletedAt instead of removing the row, and it refuses while
 * any live Section still refers to the type.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Mvc.Rendering;
using ClientCMS.Business.Backend.Base;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using ClientCMS.Data.Models.POCO;
using ClientCMS.Data;
using ClientCMS.Data.Models.BackOfficeViewModel;

namespace ClientCMS.Business.Backend.SectionTypes
{
    public class SctionTypeControllerBusiness : BaseBusiness
    {
        public SctionTypeControllerBusiness(EFGCMSContext context) : base(context)
        {
        }

        public List<Data.Models.POCO.SectionType> GetSectionTypes()
        {
            List<Data.Models.POCO.SectionType> sectionTypes = null;
            try
            {
                // Only types that are both not deleted and published are listed; an unpublished
                // type is left out here although GetById still finds it.
                sectionTypes = Context.SectionTypes.Where(e => e.DeletedAt == null && e.PublishedAt != null).ToList();
            }
            catch (Exception ex)
            {

            }
            return sectionTypes;
        }

        /// <summary>
        /// Returns SectionTypeItems, not SectionTypes, using the same live-item query as
        /// SectionTypeItemsControllerBusiness.AllSectionTypeItem.
        /// </summary>
        public List<SectionTypeItem> AllSectionType()
        {
            List<SectionTypeItem> sectionTypeItems = null;
            try
            {
                sectionTypeItems = Context.SectionTypeItems.Where(s => s.DeletedAt == null).ToList();
            }
            catch (Exception ex)
            {

            }
            return sectionTypeItems;
        }
        public SectionType Add(SectionTypeViewModel sectionTypeViewModel)
        {
            SectionType sectiontype = null;
            try
            {
                sectiontype = new SectionType
                {
                    CreatedAt = DateTime.Now,
                    DeletedAt = null,
                    IsRepeater = sectionTypeViewModel.IsRepeater,
                    Name = sectionTypeViewModel.Name,
                    UUID = sectionTypeViewModel.UUID,
                    CreatorId = sectionTypeViewModel.CreatorId,
                    UpdaterId = sectionTypeViewModel.UpdaterId
                };
                // PublishedAt stays null unless the view model asks for publishing; both
                // timestamps use local time from DateTime.Now.
                if (sectionTypeViewModel.Published)
                {
                    sectiontype.PublishedAt = DateTime.Now;
                }
                Context.SectionTypes.Add(sectiontype);
                // The SaveChanges count is not checked: the entity is returned whenever no
                // exception occurs, and the catch turns any failure into null.
                Context.SaveChanges();
            }
            catch (Exception ex)
            {
                sectiontype = null;
            }
            return sectiontype;
        }

        public SectionType GetById(int id)
        {
            SectionType sectiontype = null;
            try
            {
                // Include brings the type's SectionTypeFields in the same query, so callers can
                // read the fields without another lookup.
                sectiontype = Context.SectionTypes.Where(s => s.DeletedAt == null && s.Id == id).Include(s => s.SectionTypeFields).FirstOrDefault();
            }
            catch (Exception ex)
            {

            }
            return sectiontype;
        }

        public bool IsExist(int id)
        {
            bool response = false;
            try
            {
                response = Context.SectionTypes.Where(d => d.DeletedAt == null && d.Id == id).Any();
            }
            catch (Exception ex)
            {

            }
            return response;
        }

        public SectionType Edit(SectionTypeViewModel model)
        {
            SectionType sectiontype = null;
            try
            {
                // A missing or deleted type leaves sectiontype null, so the next member access
                // throws and the catch returns null.
                sectiontype = Context.SectionTypes.Where(s => s.DeletedAt == null && s.Id == model.Id).Include(e => e.SectionTypeFields).FirstOrDefault();
                // Only the unpublish case is handled here, before sectiontype.Update(model) is
                // applied.
                if (!model.Published)
                {
                    sectiontype.PublishedAt = null;
                }
                sectiontype.UpdaterId = model.UpdaterId;
                sectiontype.Update(model);
                Context.SectionTypes.Update(sectiontype);
                // Reload re-reads the row after a successful save, so the returned entity holds
                // the stored values; if nothing was written, the in-memory values are returned
                // unchanged.
                if (Context.SaveChanges() > 0)
                {
                    Context.Entry(sectiontype).Reload();
                }

            }
            catch (Exception ex)
            {
                sectiontype = null;
            }
            return sectiontype;
        }
        public string Delete(int id)
        {
            string response = null;
            string sectionUsed = null;
            try
            {
                var type = Context.SectionTypes.Where(s=>s.Id == id && s.DeletedAt == null).FirstOrDefault();
                // The Any check ensures FirstOrDefault on the next line has a row to read. A null
                // Title becomes an empty string, which still blocks deletion because only a null
                // sectionUsed allows it. For example, a type used by a section titled Home yields
                // "Delete this sectionType failed,it used in section in page Home."
                if (Context.Sections.Any(d => d.SectionType.Id == id && d.DeletedAt == null))
                {
                    sectionUsed = Context.Sections.Where(d => d.SectionType.Id == id && d.DeletedAt == null).Include(s => s.SectionType).FirstOrDefault().Title ?? string.Empty;
                }
                // An unknown or already deleted id returns null with no message.
                if (type != null)
                {
                    if (sectionUsed == null)
                    {
                        type.DeletedAt = DateTime.Now;
                        Context.Update(type);
                        // If SaveChanges writes nothing, response stays null even though DeletedAt
                        // was set in memory.
                        if (Context.SaveChanges() > 0)
                        {
                            response = "Delete this sectionType successfuly.";
                        }
                    }
                    else
                        response = "Delete this sectionType failed,it used in section in page " + sectionUsed + ".";
                }
            }
            catch (Exception ex)
            {

            }
            return response;
        }

        public List<SelectListItem> GetDataGrpouList()
        {
            List<SelectListItem> groupList = new List<SelectListItem>();
            try
            {
                // Include loads each group's DataTypes up front, so the loop below runs no further
                // queries.
                var dataTypeGroups = Context.DataTypeGroups.Where(s => s.DeletedAt == null).Include(e => e.DataTypes).ToList();
                foreach (var item in dataTypeGroups)
                {
                    // One SelectListGroup instance is shared by every item of a group, so the
                    // items render under one group heading. A group with no DataTypes adds
                    // nothing, and each item's Value is the DataType Id as a string.
                    SelectListGroup selectListGroup = new SelectListGroup()
                    {
                        Name = item.GroupName
                    };
                    foreach (var childItem in item.DataTypes)
                    {
                        SelectListItem selectListItem = new SelectListItem()
                        {
                            Group = selectListGroup,
                            Text = childItem.Name,
                            Value = childItem.Id.ToString()
                        };
                        groupList.Add(selectListItem);
                    }
                }
            }
            catch (Exception ex)
            {

            }
            // On an exception, the items added before it are returned, not null.
            return groupList;
        }
    }
}
