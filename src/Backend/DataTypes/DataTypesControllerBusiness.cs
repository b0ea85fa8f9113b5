/*
 * Reads, adds, updates and soft-deletes data type records through the shared EF Core context from
 * BaseBusiness. Each method wraps its database work in a try block that swallows exceptions, so
 * callers see failure only as null, false or an empty string. The list reads and IsExist skip rows
 * whose DeletedAt is set. Delete sets DeletedAt instead of removing the row, and refuses while a
 * SectionTypeItem that is not itself deleted still points at the data type.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Data;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;

namespace ClientCMS.Business.Backend.DataTypes
{
    public class DataTypesControllerBusiness : BaseBusiness
    {
        public DataTypesControllerBusiness(EFGCMSContext context) : base(context)
        {

        }
        #region DataType
        /// <summary>
        /// Eager-loads DataTypeGroup so callers can read each type's group without a further query.
        /// Returns null, not an empty list, if the query throws.
        /// </summary>
        public List<DataType> GetListOfDataTypes()
        {
            List<DataType> dataTypes = null;

            try
            {
                dataTypes = Context.DataTypes.Include(a => a.DataTypeGroup).Where(s => s.DeletedAt == null).ToList();
            }
            catch (System.Exception)
            {
            }
            return dataTypes;
        }

        public List<DataTypeGroup> GetListOfDataTypeGroup()
        {
            List<DataTypeGroup> dataTypes = null;

            try
            {
                dataTypes = Context.DataTypeGroups.Where(s => s.DeletedAt == null).ToList();
            }
            catch (System.Exception)
            {
            }
            return dataTypes;
        }

        /// <summary>
        /// Returns the same instance that was passed in, which after SaveChanges carries any
        /// store-generated key. Returns null when nothing was written or the save throws.
        /// </summary>
        public DataType Add(DataType dataType)
        {
            DataType newType = null;
            try
            {
                Context.DataTypes.Add(dataType);
                if (Context.SaveChanges() > 0)
                {
                    newType = dataType;

                }
            }
            catch (System.Exception)
            {
            }
            return newType;
        }

        /// <summary>
        /// Copies only IsList, Name, PublishedAt, UpdatedAt, UpdaterId, Editor and Description onto
        /// the stored row, so DeletedAt and the group link keep their stored values. The lookup
        /// ignores DeletedAt, so a soft-deleted type can still be updated. Returns false if no row
        /// has the id.
        /// </summary>
        public bool Update(DataType dataType)
        {
            bool result = false;

            try
            {
                var oldType = Context.DataTypes.Where(s => s.Id == dataType.Id).FirstOrDefault();
                if (oldType != null)
                {
                    oldType.IsList = dataType.IsList;
                    oldType.Name = dataType.Name;
                    oldType.PublishedAt = dataType.PublishedAt;
                    oldType.UpdatedAt = dataType.UpdatedAt;
                    oldType.UpdaterId = dataType.UpdaterId;
                    oldType.Editor = dataType.Editor;
                    oldType.Description = dataType.Description;
                    Context.DataTypes.Update(oldType);
                    result = Context.SaveChanges() > 0;
                }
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
                result = Context.DataTypes.Where(s => s.DeletedAt == null && s.Id == id).Any();
            }
            catch (System.Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Returns a message rather than a flag. The result is the success text, the in-use text,
        /// or an empty string when the id is missing or already deleted, when the save writes
        /// nothing, or when an exception occurs.
        /// </summary>
        public string Delete(int id)
        {
            string result = string.Empty;
            try
            {
                // Only references whose own DeletedAt is null block deletion. For example, a type
                // used by one soft-deleted item and no live ones can still be deleted.
                if (!Context.SectionTypeItems.Where(s => s.DataType.Id == id && s.DeletedAt == null).Include(s => s.DataType).Any())
                {
                    var dataType = Context.DataTypes.Where(s => s.Id == id && s.DeletedAt == null).FirstOrDefault();
                    if (dataType != null)
                    {
                        // Marks the row deleted using local server time. The DeletedAt filters in
                        // the reads and IsExist hide it from then on.
                        dataType.DeletedAt = System.DateTime.Now;
                        Context.DataTypes.Update(dataType);
                        if (Context.SaveChanges() > 0)
                        {
                            result = "Delete this data type successfuly.";
                        }
                    }
                }
                else
                {
                    result = "Can't delete this data type, it used in SectionTypeItems.";

                }
            }
            catch (System.Exception)
            {
            }
            return result;
        }
        #endregion
    }
}
