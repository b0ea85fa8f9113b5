/*
 * Thin EF wrapper for Medium and MediaType rows. A set DeletedAt marks a row as deleted, and every
 * lookup here excludes such rows.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Data;
using ClientCMS.Data.Models.POCO;
using System;
using System.Linq;

namespace ClientCMS.Business.Backend.Medias
{
    /// <summary>
    /// Data access for media rows; every method swallows exceptions and returns null or false, so
    /// callers cannot tell a failure from an empty result.
    /// </summary>
    public class MediaControllerBusiness : BaseBusiness
    {
        public MediaControllerBusiness(EFGCMSContext context) : base(context)
        {

        }
        public Medium Add(Medium medium)
        {
            Medium newMedium = null;
            try
            {
                // On success, the method returns the same instance that was passed in, so values
                // the database generated on insert, such as the key, can be read from it. It
                // returns null otherwise.
                Context.Media.Add(medium);
                if (Context.SaveChanges() > 0)
                {
                    newMedium = medium;
                    this.Context.Entry(newMedium).GetDatabaseValues();
                }
            }
            catch (Exception ex)
            { }
            return newMedium;
        }
        public Medium GetByFilename(string fileName)
        {
            Medium medium = null;
            try
            {
                // Names are compared ignoring case. If several rows match, the first non-deleted
                // match the database returns wins.
                medium = this.Context.Media.Where(s => s.DeletedAt == null && s.Name.ToLower() == fileName.ToLower()).FirstOrDefault();
            }
            catch (Exception ex)
            { }
            return medium;
        }
        public MediaType GetImageMediaType()
        {
            MediaType mediaType = null;
            try
            {
                // Looks up the media type named image, in any letter case, that is not deleted.
                mediaType = this.Context.MediaTypes.Where(e => e.Name.ToLower() == "image" && e.DeletedAt == null).FirstOrDefault();
            }
            catch (Exception ex)
            { }
            return mediaType;
        }
        public Medium Update(Medium medium)
        {
            try
            {
                // The passed object comes back whenever no exception occurs, even if SaveChanges
                // wrote nothing. Null signals an exception.
                Context.Media.Update(medium);
                Context.SaveChanges();

            }
            catch (Exception ex)
            { medium = null; }

            return medium;
        }
        public bool IsExist(int id)
        {
            bool isExist = false;
            try
            {
                // Soft-deleted media count as absent, and IsExistMediaType below applies the same
                // rule to media types.
                isExist = this.Context.Media.Where(s => s.DeletedAt == null && s.Id == id).Any();
            }
            catch (Exception ex)
            { }
            return isExist;
        }

        public bool IsExistMediaType(int id)
        {
            bool isExist = false;
            try
            {
                isExist = this.Context.MediaTypes.Where(s => s.DeletedAt == null && s.Id == id).Any();
            }
            catch (Exception ex)
            { }
            return isExist;
        }
    }
}
