/*
 * Manages language rows, using timestamps instead of flags: a row counts as deleted once DeletedAt
 * is set, and it is listed only when PublishedAt is also set. Reads skip deleted rows. Update goes
 * through GetById, so it only changes live rows. Delete refuses while any page still references
 * the language. Failures are swallowed and surface as null, false or an empty string.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Data;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientCMS.Business.Backend.Languages
{
    public class LanguagesControllerBusiness : BaseBusiness
    {
        public LanguagesControllerBusiness(EFGCMSContext context) : base(context)
        {

        }

        public List<Language> GetListOfLanguage()
        {
            List<Language> listOfLanguage = null;
            try
            {
                // Unpublished languages are left out here, but GetById and IsExist still return
                // them because those two check only DeletedAt.
                listOfLanguage = this.Context.Languages.Where(s => s.PublishedAt != null && s.DeletedAt == null).ToList();
            }
            catch (Exception ex)
            { }
            return listOfLanguage;
        }


        public List<Language> GetListOfLanguageDistinct()
        {
            List<Language> listOfLanguage = null;
            try
            {
                // Distinct compares whole rows and runs before the filter. The published and
                // not-deleted rules match GetListOfLanguage.
                listOfLanguage = this.Context.Languages.Distinct().Where(e => e.PublishedAt != null && e.DeletedAt == null).ToList();
            }
            catch (Exception ex)
            { }
            return listOfLanguage;
        }

        public bool Add(Language language)
        {
            bool isAdded = false;
            try
            {
                // The entity is saved exactly as passed in; no timestamps or ids are set here.
                this.Context.Languages.Add(language);
                isAdded = this.Context.SaveChanges() > 0;
            }
            catch (Exception ex)
            { }
            return isAdded;
        }
        public Language GetById(int id)
        {
            Language language = null;
            try
            {
                language = this.Context.Languages.Where(s => s.DeletedAt == null).FirstOrDefault(m => m.Id == id);
            }
            catch (Exception ex)
            { }
            return language;
        }
        public bool Update(Language language)
        {
            bool isUpdated = false;
            try
            {
                // GetById returns null for a missing or deleted id; the next line then throws, and
                // the method returns false. Only Name, Code, UpdaterId and UpdatedAt change, and
                // other columns keep their stored values.
                Language existingLanguage = GetById(language.Id);
                existingLanguage.Id = language.Id;
                existingLanguage.Name = language.Name;
                existingLanguage.Code = language.Code;
                existingLanguage.UpdaterId = language.UpdaterId;
                existingLanguage.UpdatedAt = DateTime.Now;
                this.Context.Languages.Update(existingLanguage);
                isUpdated = this.Context.SaveChanges() > 0;
            }
            catch (Exception ex)
            { }
            return isUpdated;

        }
        public bool IsExist(int id)
        {
            bool isExist = false;
            try
            {
                isExist = this.Context.Languages.Where(s => s.DeletedAt == null && s.Id == id).Any();
            }
            catch (Exception ex)
            { }

            return isExist;
        }
        public string Delete(int id)
        {
            string result = string.Empty;
            try
            {
                // Include loads the Pages collection in the same query, so the check below can see
                // which pages use this language.
                Language existingLanguage = Context.Languages.Where(s => s.Id == id && s.DeletedAt == null).Include(s => s.Pages).FirstOrDefault();
                if (existingLanguage!=null)
                {
                    // A null Pages collection takes the else branch and is reported as in use.
                    // Deletion is soft: DeletedAt is stamped and the row remains in the table.
                    if (existingLanguage.Pages != null && existingLanguage.Pages.Any() == false)
                    {
                        existingLanguage.DeletedAt = DateTime.Now;
                        Context.Languages.Update(existingLanguage);
                        if (Context.SaveChanges() > 0)
                        {
                            result = "Delete language successfuly";
                        }
                    }
                    else
                    {

                        result = "Can't delete this language, it used in pages";
                    }
                }


            }
            catch (Exception ex)
            { }
            // An empty string means the language was not found, nothing was saved, or an exception
            // occurred.
            return result;
        }


    }
}
