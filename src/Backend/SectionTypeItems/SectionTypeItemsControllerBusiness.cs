/*
 * Reads, creates, edits and removes SectionTypeItem rows through the Context inherited from
 * BaseBusiness. The reads and the existence check skip rows whose DeletedAt is set, but Delete
 * removes the row from the database outright. Add and Edit look up the DataType, and for Add also
 * the SectionType, by id among live rows before saving. Each method wraps its work in try/catch
 * and, on any exception, returns its starting value: null for the queries and false for the
 * boolean methods.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Data;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientCMS.Business.Backend.SectionTypeItems
{
    public class SectionTypeItemsControllerBusiness : BaseBusiness
    {
        public SectionTypeItemsControllerBusiness(EFGCMSContext context) : base(context)
        {
        }

        public List<SectionTypeItem> AllSectionTypeItem()
        {
            List<SectionTypeItem> sectionTypeItems = null;
            try
            {
                // The DeletedAt filter runs in the database; an empty table gives an empty list,
                // and null comes back only when the query throws.
                sectionTypeItems = Context.SectionTypeItems.Where(s => s.DeletedAt == null).ToList();
            }
            catch (Exception ex)
            {

            }
            return sectionTypeItems;
        }
        public bool Add(SectionTypeItemViewModel sectionViewModel)
        {
            bool response = false;
            try
            {
                SectionTypeItem sectionTypeItem = new SectionTypeItem();
                sectionTypeItem.Name = sectionViewModel.Name;
                sectionTypeItem.CreatorId = sectionViewModel.CreatorId;
                sectionTypeItem.UpdaterId = sectionViewModel.UpdaterId;
                sectionTypeItem.Required = sectionViewModel.Required;
                // If no live DataType or SectionType has the given id, FirstOrDefault yields null
                // and that navigation is assigned null rather than failing here.
                sectionTypeItem.DataType = Context.DataTypes.Where(s => s.DeletedAt == null && s.Id == sectionViewModel.DataTypeId).FirstOrDefault();
                sectionTypeItem.SectionType = Context.SectionTypes.Where(s => s.DeletedAt == null && s.Id == sectionViewModel.SectionTypeId).FirstOrDefault();
                Context.SectionTypeItems.Add(sectionTypeItem);
                // Success means SaveChanges reported at least one written row; an exception from
                // it leaves response false.
                response = Context.SaveChanges() > 0;
            }
            catch (Exception ex)
            {

            }
            return response;
        }

        public SectionTypeItem GetById(int id)
        {
            SectionTypeItem sectionTypeItem = null;
            try
            {
                sectionTypeItem = Context.SectionTypeItems.Where(s => s.DeletedAt == null && s.Id == id).FirstOrDefault();
            }
            catch (Exception ex)
            {

            }
            return sectionTypeItem;
        }

        public bool IsExist(int id)
        {
            bool response = false;
            try
            {
                // Any() asks only whether a matching live row exists, so no entity is loaded.
                response = Context.SectionTypeItems.Where(d => d.DeletedAt == null && d.Id == id).Any();
            }
            catch (Exception ex)
            {

            }
            return response;
        }

        public bool Edit(SectionTypeItemViewModel model)
        {
            bool response = false;
            try
            {
                // Include loads DataType so its Id can be compared below; if no live row matches,
                // the assignments that follow throw and Edit returns false.
                var sectionItem = Context.SectionTypeItems.Where(s=>s.DeletedAt==null && s.Id==model.Id).Include(e=>e.DataType).SingleOrDefault();
                sectionItem.Name = model.Name;
                sectionItem.Required = model.Required;
                // DataType is looked up again only when the id changed; SectionType, CreatorId and
                // UpdaterId are not touched by Edit.
                if (sectionItem.DataType.Id!=model.DataTypeId)
                {
                    sectionItem.DataType = Context.DataTypes.Where(s => s.DeletedAt == null && s.Id == model.DataTypeId).SingleOrDefault();
                }
                Context.Update(sectionItem);
                response = Context.SaveChanges() > 0;
            }
            catch (Exception ex)
            {

            }
            return response;
        }
        public bool Delete(int id)
        {
            bool response = false;
            try
            {
                // Unlike the reads, this lookup does not filter on DeletedAt, and Remove deletes
                // the row instead of setting DeletedAt.
                var sectionTypeItem = Context.SectionTypeItems.Where(s => s.Id == id).FirstOrDefault();
                if (sectionTypeItem != null)
                {
                    Context.SectionTypeItems.Remove(sectionTypeItem);
                    response = Context.SaveChanges() > 0;
                }
            }
            catch (Exception ex)
            {

            }
            return response;
        }
    }
}
