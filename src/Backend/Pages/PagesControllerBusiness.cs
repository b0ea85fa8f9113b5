/*
 * Back-office business logic for CMS pages, run against the Context inherited from BaseBusiness:
 * it lists and pages through pages, creates, edits and soft-deletes them, reorders section data
 * carriers, and lists pages by role or user permission. Every method except the constructor wraps
 * its work in a try block with an empty catch, so a failure shows only as that method's default
 * result: an empty list, null, false or an unset result object. Add and Edit share two rules: one
 * live home page per language, and a URL unique per language, which gets a dash and two random
 * characters on a clash. Preview builds an edited page in memory from JSON posted by the editor,
 * laying sections and data carriers over the stored page without calling SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientCMS.Business.Backend.Base;
using ClientCMS.Business.Models.Backend;
using ClientCMS.Data;
using ClientCMS.Data.Models;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using ClientCMS.Common.Helpers;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace ClientCMS.Business.Backend.Pages
{
    /// <summary>
    /// Keeps no state of its own besides the inherited Context; Add, Edit, Delete and UpdateOrder
    /// each end with a single SaveChanges call.
    /// </summary>
    public class PagesControllerBusiness:  BaseBusiness
    {
        public PagesControllerBusiness(EFGCMSContext context) : base(context)
        {


        }

        public List<Page> GetListOfDistinctPages()
        {
            var result = new List<Page>();
            try
            {
                // new DateTime() is DateTime.MinValue, so this keeps every page that has a publish
                // date set. DeletedAt is not checked, so soft-deleted published pages are returned
                // too.
                result = Context.Pages.Distinct().Where(e=> e.PublishedAt !=null && e.PublishedAt.Value > new DateTime()).ToList();
            }
            catch (Exception)
            {
            }
            // Empty list when the query throws.
            return result;
        }

        public List<PageViewModelForJT> GetPages(int langId, string pageName, int jtStartIndex, int jtPageSize, string jtSorting)
        {
            var result = new List<PageViewModelForJT>();
            try
            {
                // Counts the whole filtered set before paging so each row can report the total,
                // repeating the main query's filters. langId 0 means any language, and a blank
                // pageName means no title filter; unpublished pages (PublishedAt null) are kept
                // alongside published ones.
                int pageTotalCount = Context.Pages.Where(s => s.DeletedAt == null
                                                             && (s.PublishedAt > new DateTime() || s.PublishedAt == null) &&
                                                             (langId == 0 || s.LanguageId == langId)
                                                             && (string.IsNullOrWhiteSpace(pageName) || s.Title.Contains(pageName))).Count();

                // Same filters, then Skip/Take picks the requested window; for example, start 20
                // and size 10 returns rows 21 to 30. Each row carries the same TotalPagesCount,
                // and only Creator.UserName is projected from the includes.
                result = Context.Pages.Where(s => s.DeletedAt == null && (s.PublishedAt > new DateTime() || s.PublishedAt == null)).Include(p => p.Creator).Include(p => p.Updater).Where(s => (langId == 0 || s.LanguageId == langId) && (string.IsNullOrWhiteSpace(pageName) || s.Title.Contains(pageName))).Select(s => new PageViewModelForJT
                {
                    Id = s.Id,
                    CreationDate = s.CreatedAt,
                    IsMultilingual = s.IsMultilingual,
                    Title = s.Title,
                    UserName = s.Creator.UserName,
                    TotalPagesCount = pageTotalCount

                }).Skip(jtStartIndex).Take(jtPageSize).ToList();
            }
            catch (Exception)
            {
            }
            // Empty list on any failure, which looks the same as no matches.
            return result;
        }

        public BasicParamtersString Add(PageViewModel pageViewModel)
        {
            var result = new BasicParamtersString();
            try
            {
                // With no Url supplied, the slug comes from FriendlyUrl on the title and the
                // language name; that name is null when the language id matches nothing.
                var pageName = string.IsNullOrWhiteSpace(pageViewModel.Url) ?
                StringHelper.FriendlyUrl(pageViewModel.Title, Context.Languages.Where(e => e.Id == pageViewModel.LanguageId).FirstOrDefault()?.Name) : pageViewModel.Url;

                // Counts URL clashes within the same language, including soft-deleted pages, since
                // DeletedAt is not filtered.
                var pageNameExist = Context.Pages.Where(p => p.Url == pageName && p.LanguageId == pageViewModel.LanguageId).Count();
                // On a clash the URL gains a dash and two random characters, so about-us becomes
                // about-us- plus two characters; the suffixed value is used without a further
                // lookup.
                pageName += (pageNameExist > 0 ? "-" + StringHelper.RandomString(2) : "");

                // Only one live home page per language may exist.
                if (Context.Pages.Any(e => e.IsHome && e.DeletedAt == null && e.LanguageId == pageViewModel.LanguageId) && pageViewModel.IsHome)
                {
                    // A refusal is reported through Value with Id left unset, and nothing is
                    // saved.
                    result.Value = "You can not create more than one Home page !";
                } else
                {
                    // New pages always start as not multilingual. First() on the language throws
                    // for an unknown LanguageId, which the catch turns into an empty result; a
                    // ParentId with no match leaves Parent null.
                    var newPage = new Page
                    {
                        Title = pageViewModel.Title,
                        Content = pageViewModel.Content,
                        IsHome = pageViewModel.IsHome,
                        IsMultilingual = false,
                        BannerImages = pageViewModel.BannerImage,
                        ThemeFile = pageViewModel.ThemeFile,
                        Parent = pageViewModel.ParentId != null ? Context.Pages.SingleOrDefault(e => e.Id == pageViewModel.ParentId) : null,
                        Url = pageName,
                        Language = Context.Languages.Where(l => l.Id == pageViewModel.LanguageId).First(),
                        CreatorId = pageViewModel.CreatorId,
                        UpdaterId = pageViewModel.UpdaterId
                    };
                    // Unpublished pages keep PublishedAt null, which the listing filters treat as
                    // unpublished.
                    if (pageViewModel.Published)
                    {
                        newPage.PublishedAt = DateTime.Now;
                    }

                    Context.Add(newPage);
                    // Id is filled in only after a save that affects rows, so callers can test Id
                    // to tell success.
                    if (Context.SaveChanges() > 0)
                    {
                        result.Id = newPage.Id;
                    }
                }

            }
            catch (Exception)
            {
            }
            return result;
        }

        public Page GetById(int id)
        {
            Page result = null;
            try
            {
                // Excludes soft-deleted pages and eagerly loads the language and the section
                // graph: data carriers with their items and item types, and section types with
                // their fields and data types.
                result = Context.Pages.Where(s => s.DeletedAt == null && s.Id == id).Include(s => s.Language).Include(_page => _page.Sections)
                .ThenInclude(_section => _section.SectionDataCarriers).ThenInclude(_sectionDataCarrier => _sectionDataCarrier.Items)
                .ThenInclude(_item => _item.SectionTypeItem).Include(_page => _page.Sections)
                .ThenInclude(_section => _section.SectionType).ThenInclude(_sectionType => _sectionType.SectionTypeFields).ThenInclude(_sectionTypeField => _sectionTypeField.DataType).Include(_page => _page.Sections).ThenInclude(_section => _section.SectionType)
            .ThenInclude(_sectionType => _sectionType.SectionTypeFields)
            .ThenInclude(_sectionTypeField => _sectionTypeField.DataType)
            .FirstOrDefault();
            }
            catch (Exception)
            {
            }
            // null when the id is missing, the page is soft-deleted or the query fails.
            return result;
        }

        public bool Edit(PageViewModel pageViewModel)
        {
            var result = false;
            try
            {
                // The lookup does not exclude soft-deleted pages. An unknown id gives null, the
                // next line then throws, and Edit returns false.
                var page = Context.Pages.Include(p => p.Translations).FirstOrDefault(p => p.Id == pageViewModel.Id);

                // Later changes are applied only when Update on the entity reports true; otherwise
                // nothing is saved and Edit returns false.
                if (page.Update(pageViewModel))
                {
                    // IsHome can be changed only on the current home page or while the language
                    // has no live home page, as on Add.
                    if (page.IsHome || !Context.Pages.Any(e => e.IsHome && e.DeletedAt == null && e.LanguageId == pageViewModel.LanguageId))
                    {
                        page.IsHome = pageViewModel.IsHome;
                    }
                    // FirstOrDefault leaves Language null for an unknown id; with a blank Url the
                    // FriendlyUrl call below then throws, and Edit returns false.
                    page.Language = Context.Languages.FirstOrDefault(m => m.Id == pageViewModel.LanguageId);

                    // A null ParentId clears Parent; an id with no match also leaves it null.
                    page.Parent = pageViewModel.ParentId != null ? Context.Pages.FirstOrDefault(m => m.Id == pageViewModel.ParentId) : null;

                    // page.Translations is loaded by the query above, so a page that has
                    // translations stays multilingual.
                    page.IsMultilingual = (pageViewModel.ParentId != null && pageViewModel.ParentId != 0) || page.Translations.Count() > 0;

                    // Recomputed on every edit: a blank Url rebuilds the slug from the current
                    // title, so renaming the title changes the URL.
                    page.Url = string.IsNullOrWhiteSpace(pageViewModel.Url) ?
                        StringHelper.FriendlyUrl(pageViewModel.Title, page.Language.Name) : pageViewModel.Url;

                    // The duplicate check compares against page.Url, the submitted or derived URL,
                    // so as on Add a URL already used in the language is suffixed.
                    var pageNameExist = Context.Pages.Where(p => p.Url == page.Url && p.Id != pageViewModel.Id && p.LanguageId == pageViewModel.LanguageId).Count();
                    // Submitting contact while another page in the language uses contact gives
                    // contact plus a dash and two random characters. The page's own row is
                    // excluded by id, so saving it again unchanged adds no suffix.
                    page.Url = pageNameExist == 0 ? page.Url : page.Url + "-" + StringHelper.RandomString(2);

                    page.UpdaterId = pageViewModel.UpdaterId;
                    page.BannerImages = pageViewModel.BannerImage;
                    page.ThemeFile = pageViewModel.ThemeFile;
                    // Each save while published resets PublishedAt to now; saving as unpublished
                    // clears it.
                    page.PublishedAt = pageViewModel.Published ? DateTime.Now : null;

                    Context.Pages.Update(page);
                    // True only when SaveChanges reports at least one affected row.
                    result = Context.SaveChanges() > 0;
                }

            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Soft-deletes by setting DeletedAt. This is refused while any live menu item in either
        /// menu collection points at the page. null means not found, nothing saved, or an error.
        /// </summary>
        public string Delete(int id)
        {
            string result = null;
            try
            {
                // Loads both menu-item collections for the guard below. Pages already soft-deleted
                // are not excluded, so deleting one again refreshes DeletedAt.
                var page = Context.Pages.Where(s => s.Id == id).Include(s => s.MenuItems).Include(ss => ss.ArMenuItems).FirstOrDefault();
                if (page != null)
                {
                    // Both navigation collections must be loaded, that is non-null, and hold no
                    // live item.
                    if (page.MenuItems != null && !page.MenuItems.Any(m => m.DeletedAt == null) && page.ArMenuItems != null && !page.ArMenuItems.Any(m => m.DeletedAt == null))
                    {
                        // Soft delete only: the row stays, and GetPages, GetById, AllPage and the
                        // permission lists skip it by filtering on DeletedAt == null.
                        page.DeletedAt = DateTime.Now;
                        Context.Pages.Update(page);

                        if (Context.SaveChanges() > 0)
                        {
                            // A save that affects no row leaves result null.
                            result = "Delete page successfuly";
                        }
                    }
                    else
                    {
                        // Returned while a live menu item still points at the page; the page is
                        // left untouched.
                        result = "Can't delete this page ,it used in menu";
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
        /// <summary>
        /// Only items[0] is read, as a JSON array of data-carrier ids written as strings, in
        /// display order. An empty array or JSON that is not a string array throws, giving false.
        /// </summary>
        public bool UpdateOrder(string[] items)
        {
            var result = false;
            try
            {
                var carrierIds = JsonConvert.DeserializeObject<string[]>(items[0]);
                // Order is the position in the array and counts ids that match nothing, so
                // ["7","99","3"] with 99 absent gives carrier 7 order 0 and carrier 3 order 2.
                int i = 0;
                foreach (var item in carrierIds)
                {
                    // A non-numeric id makes int.Parse throw; the catch then returns false before
                    // SaveChanges, so no order is written.
                    var dataCarrier = Context.SectionDataCarriers.Where(x => x.Id == int.Parse(item)).FirstOrDefault();
                    if (dataCarrier != null)
                    {
                        dataCarrier.Order = i;
                        Context.SectionDataCarriers.Update(dataCarrier);
                    }
                    i++;
                }
                // True only when SaveChanges affects at least one row.
                result = Context.SaveChanges() > 0;

            }
            catch (Exception)
            {
            }
            return result;
        }

        public bool IsExist(int id)
        {
            bool result = false;
            try
            {
                // Soft-deleted pages count as existing, since DeletedAt is not checked.
                result = Context.Pages.Any(e => e.Id == id);
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// pageId selects the stored page, previewModelstring carries the edited page fields and
        /// section list as JSON, and objectPar carries the edited data carriers as JSON.
        /// </summary>
        public Page Preview(int pageId, string previewModelstring, string objectPar)
        {
            // Starts as an empty Page so a pageId of 0 or less still yields an object; a positive
            // id with no match sets page to null.
            var page = new Page();
            PreviewModel previewModel = null;
            try
            {
                if (pageId > 0)
                {
                    // Loads the parent and its language, sections with their types and fields, and
                    // data carriers with items down to each item's data type. Soft-deleted rows
                    // are not filtered here; later steps filter carriers by DeletedAt.
                    page = Context.Pages.Where(_page => _page.Id == pageId).Include(p => p.Parent).Include(p => p.Parent.Language)
                .Include(p => p.Sections).ThenInclude(_section => _section.SectionType).ThenInclude(_sectionType => _sectionType.SectionTypeFields)
                .Include(_page => _page.Sections).ThenInclude(_section => _section.SectionDataCarriers).ThenInclude(_dataCarrier => _dataCarrier.Items)
                .ThenInclude(_item => _item.SectionTypeItem).ThenInclude(_sectionTypeItem => _sectionTypeItem.DataType).FirstOrDefault();
                }
                if (!string.IsNullOrWhiteSpace(previewModelstring))
                {
                    previewModel = JsonConvert.DeserializeObject<PreviewModel>(previewModelstring);
                }
                // Without a preview model, the stored page (or the empty one) is returned
                // unchanged.
                if (previewModel != null)
                {
                    page.Title = previewModel.PageTitle;
                    page.Content = previewModel.PageContent;
                    page.BannerImages = previewModel.BannerImage;
                    // Built before Sections is replaced, so SectionOrder is one past the stored
                    // maximum: stored orders 0, 1 and 4 give 5, and a page with no sections gives
                    // 0.
                    var newSection = new Section()
                    {
                        Content = previewModel.NewSection.Content,
                        CreatedAt = DateTime.Now,
                        CssClass = previewModel.NewSection.CssClass,
                        PublishedAt = DateTime.Now,
                        SectionDataCarriers = new List<SectionDataCarrier>(),
                        SectionType = Context.SectionTypes.Where(s => s.DeletedAt == null
                                                    && s.Id == previewModel.NewSection.SectionTypeId).FirstOrDefault(),
                        TabTitle = previewModel.NewSection.TabTitle,
                        SectionOrder = page.Sections.Count() > 0 ? page.Sections.Max(s => s.SectionOrder) + 1 : 0,
                        UseAsHeader = previewModel.NewSection.UseAsHeader,
                        Title = previewModel.NewSection.Title,
                        UUID = previewModel.NewSection.UUID,
                        Page = Context.Pages.Where(s => s.DeletedAt == null && s.Id == previewModel.NewSection.PageId).FirstOrDefault()
                    };
                    // Sections are rebuilt in SectionList order. Each entry takes its editable
                    // fields from the submission and its stored fields from the stored section
                    // with the same UUID. An entry whose UUID matches no stored section throws,
                    // and the catch returns the page as changed so far. Stored sections absent
                    // from SectionList drop out of the preview.
                    if (page.Sections != null && page.Sections.Any())
                    {
                        page.Sections = previewModel.SectionList.Select(s => new Section()
                        {

                            Content = s.Content,
                            CreatedAt = page.Sections.Where(a => a.UUID == s.UUID).FirstOrDefault().CreatedAt,
                            CssClass = page.Sections.Where(a => a.UUID == s.UUID).FirstOrDefault().CssClass,
                            PublishedAt = page.Sections.Where(a => a.UUID == s.UUID).FirstOrDefault().PublishedAt,
                            SectionDataCarriers = page.Sections.Where(a => a.UUID == s.UUID).FirstOrDefault().SectionDataCarriers.Where(a => a.DeletedAt == null).ToList(),
                            SectionType = Context.SectionTypes.Where(a => a.DeletedAt == null
                                                     && a.Id == s.SectionTypeId).FirstOrDefault(),
                            TabTitle = s.TabTitle,
                            SectionOrder = page.Sections.Where(a => a.UUID == s.UUID).FirstOrDefault().SectionOrder,
                            UseAsHeader = s.UseAsHeader,
                            Title = s.Title,
                            UUID = s.UUID,
                            Page = page.Sections.Where(a => a.UUID == s.UUID).FirstOrDefault().Page,
                            Creator = page.Sections.Where(a => a.UUID == s.UUID).FirstOrDefault().Creator,
                            CreatorId = page.Sections.Where(a => a.UUID == s.UUID).FirstOrDefault().CreatorId,
                            DeletedAt = page.Sections.Where(a => a.UUID == s.UUID).FirstOrDefault().DeletedAt,
                            NestBelow = page.Sections.Where(a => a.UUID == s.UUID).FirstOrDefault().NestBelow,
                            UpdatedAt = page.Sections.Where(a => a.UUID == s.UUID).FirstOrDefault().UpdatedAt,
                            Updater = page.Sections.Where(a => a.UUID == s.UUID).FirstOrDefault().Updater,
                            UpdaterId = page.Sections.Where(a => a.UUID == s.UUID).FirstOrDefault().UpdaterId
                        }
                        ).ToList();
                    }

                    // The new section is added only when its title is not blank.
                    if (!string.IsNullOrWhiteSpace(newSection.Title))
                    {
                        page.Sections.Add(newSection);
                    }


                    // objectPar holds, for each section, its data carriers as lists of key/value
                    // items.
                    var submittedSections = JsonConvert.DeserializeObject<List<SectionDataCarriersDataPreviewDesrilizeModel>>(objectPar);
                    List<SectionDataCarrierPreviewViewModel> sectionDataCarriersDataPreviewViewModelList = new List<SectionDataCarrierPreviewViewModel>();
                    foreach (var sectionData in submittedSections)
                    {
                        foreach (var dataCarrier in sectionData.DataCarriers)
                        {
                            // Id, Order, Title, Url and SectionId come from the first item whose
                            // trimmed key matches without regard to case; all values stay strings.
                            var sectionDataCarriersViewModel = new SectionDataCarrierPreviewViewModel()
                            {
                                Id = dataCarrier.Items.Where(s => s.Key.Trim().ToLower() == "id").FirstOrDefault().Value,
                                Order = dataCarrier.Items.Where(s => s.Key.Trim().ToLower() == "order").FirstOrDefault().Value,
                                Title = dataCarrier.Items.Where(s => s.Key.Trim().ToLower() == "title").FirstOrDefault().Value,
                                Url = dataCarrier.Items.Where(s => s.Key.Trim().ToLower() == "url").FirstOrDefault().Value,
                                SectionId = dataCarrier.Items.Where(s => s.Key.Trim().ToLower() == "sectionid").FirstOrDefault().Value,

                            };
                            // Groups item values by exact key so repeated itemId and Content
                            // entries line up by position.
                            var itemList = dataCarrier.Items.ToList().Select(x => new { x.Key, x.Value }).GroupBy(s => s.Key).Select(a => new ItemViewModelGroupBy
                            {
                                Key = a.Key,
                                ItemViewModelList = a.Select(s => s.Value).ToList()
                            }).ToList();
                            int i = 0;
                            // Pairs the i-th itemId with the i-th Content value: itemIds 11 and 12
                            // with only Content a give 11 with a and 12 with null. These keys
                            // match case-sensitively, unlike the lookups above.
                            foreach (var item in itemList.Where(s => s.Key == "itemId").SelectMany(s => s.ItemViewModelList).ToList())
                            {
                                sectionDataCarriersViewModel.Items.Add(new ItemViewModel()
                                {
                                    ItemId = item,
                                    Content = i < (itemList.Where(s => s.Key == "Content").SelectMany(s => s.ItemViewModelList)).Count() ? itemList.Where(s => s.Key == "Content").SelectMany(s => s.ItemViewModelList).ToList()[i] : null
                                });
                                i++;
                            }

                            sectionDataCarriersDataPreviewViewModelList.Add(sectionDataCarriersViewModel);
                        }
                    }
                    // Lays submitted values over the live stored carriers of live sections,
                    // matching ids as strings.
                    foreach (var dataCarrier in page.Sections.Where(s => !s.DeletedAt.HasValue).SelectMany(s => s.SectionDataCarriers).Where(dd => !dd.DeletedAt.HasValue).ToList())
                    {
                        dataCarrier.Title = sectionDataCarriersDataPreviewViewModelList.Where(s => s.Id == dataCarrier.Id.ToString()).FirstOrDefault()?.Title;
                        // Order is the carrier's position in the flattened submission list, or -1
                        // when it was not submitted; Title and Url then become null as well.
                        dataCarrier.Order = sectionDataCarriersDataPreviewViewModelList.IndexOf(sectionDataCarriersDataPreviewViewModelList.Where(s => s.Id == dataCarrier.Id.ToString()).FirstOrDefault());
                        dataCarrier.Url = sectionDataCarriersDataPreviewViewModelList.Where(s => s.Id == dataCarrier.Id.ToString()).FirstOrDefault()?.Url;
                        foreach (var item in dataCarrier.Items)
                        {
                            // Items not found in any submitted carrier get null content.
                            item.Content = sectionDataCarriersDataPreviewViewModelList.SelectMany(it => it.Items).ToList().Where(s => s.ItemId == item.Id.ToString()).FirstOrDefault()?.Content;

                        }

                    }
                    // Ids of 0 or less mark carriers created in the editor; a non-numeric id makes
                    // int.Parse throw and ends the preview through the catch.
                    foreach (var dataCarriersGroup in sectionDataCarriersDataPreviewViewModelList.GroupBy(s => s.Id).ToList())
                    {
                        if (int.Parse(dataCarriersGroup.Key) <= 0)
                        {
                            foreach (var dataCarrier in dataCarriersGroup)
                            {
                                if (!string.IsNullOrWhiteSpace(dataCarrier.Title))
                                {
                                    // Takes the first stored carrier of the section named by
                                    // SectionId as a template for the new carrier.
                                    var sectionDataCarrierObj = Context.Sections.Where(s => s.Id.ToString() == dataCarrier.SectionId)
                                  .SelectMany(aa => aa.SectionDataCarriers).FirstOrDefault();

                                    if (sectionDataCarrierObj != null && sectionDataCarrierObj.Section != null)
                                    {
                                        // Appends a copy of the template to the preview section
                                        // with the same UUID; the next line reads it back as that
                                        // section's last carrier.
                                        page.Sections.Where(s => s.UUID == sectionDataCarrierObj?.Section?.UUID).FirstOrDefault()?.SectionDataCarriers?.Add(new SectionDataCarrier(sectionDataCarrierObj));

                                        var lastDataCarrier = page.Sections.Where(s => s.UUID == sectionDataCarrierObj.Section.UUID)?.FirstOrDefault()?.SectionDataCarriers?.LastOrDefault();
                                        lastDataCarrier.Title = dataCarrier.Title;
                                        lastDataCarrier.Url = dataCarrier.Url;
                                        lastDataCarrier.PublishedAt = DateTime.Now;
                                        // Id 0 and a fresh UUID mark the copy as a new carrier.
                                        lastDataCarrier.Id = 0;
                                        lastDataCarrier.UUID = Guid.NewGuid();
                                        // Items are cloned into new objects, so setting their
                                        // Content below leaves the template's items unchanged.
                                        lastDataCarrier.Items = sectionDataCarrierObj.Items.Select(s => new Item()
                                        {
                                            Content = s.Content,
                                            CreatedAt = s.CreatedAt,
                                            Creator = s.Creator,
                                            CreatorId = s.CreatorId,
                                            DeletedAt = s.DeletedAt,
                                            Id = s.Id,
                                            PublishedAt = s.PublishedAt,
                                            SectionDataCarrier = s.SectionDataCarrier,
                                            SectionTypeItem = s.SectionTypeItem,
                                            UpdatedAt = s.UpdatedAt,
                                            Updater = s.Updater,
                                            UpdaterId = s.UpdaterId,
                                            UUID = s.UUID
                                        }
                                  ).ToList();
                                        // One past the highest Order in that section; that maximum
                                        // already includes the appended copy.
                                        lastDataCarrier.Order = page.Sections.Where(s => s.UUID == sectionDataCarrierObj.Section.UUID)
                                          .FirstOrDefault().SectionDataCarriers.Max(s => s.Order) + 1;
                                        int count = 0;
                                        // Template items and submitted items are paired by
                                        // position; fewer submitted items than template items
                                        // makes the index throw, which ends the preview through
                                        // the catch.
                                        foreach (var item in lastDataCarrier.Items)
                                        {
                                            // Id 0 marks each cloned item as new.
                                            item.Id = 0;
                                            item.Content = dataCarrier.Items[count].Content;
                                            count++;
                                        }

                                    }



                                }
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            // The page, possibly only partly updated if a step threw, or null when a positive id
            // matched nothing.
            return page;
        }

        /// <summary>
        /// isEditMode true lists live pages that already hold a permission row for role id; false
        /// lists live pages with no such row. Returns null, not an empty list, on failure.
        /// </summary>
        public List<Page> GetPagesWithRolePermession(int id, bool isEditMode)
        {
            List<Page> result = null;
            try
            {
                if (isEditMode)
                {
                    result = Context.Pages.Where(s => s.DeletedAt == null
                                                             && s.RolePermession.Any(p => p.PageId == s.Id && p.RoleId == id)).Include(a => a.RolePermession).ToList();
                }
                else
                {
                    result = Context.Pages.Where(s => s.DeletedAt == null
                                                              && !s.RolePermession.Any(p => p.PageId == s.Id && p.RoleId == id)).Include(a => a.RolePermession).ToList();

                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Same split as the role version, matching the user through the permission's User
        /// navigation and loading it; null on failure.
        /// </summary>
        public List<Page> GetPagesWithUserPermession(int id, bool isEditMode)
        {
            List<Page> result = null;
            try
            {
                if (isEditMode)
                {
                    result = Context.Pages.Where(s => s.DeletedAt == null
                                                             && s.UserPermession.Any(p => p.PageId == s.Id && p.User.Id == id)).Include(a => a.UserPermession).ThenInclude(u => u.User).ToList();
                }
                else
                {
                    result = Context.Pages.Where(s => s.DeletedAt == null
                                                              && !s.UserPermession.Any(p => p.PageId == s.Id && p.User.Id == id)).Include(a => a.UserPermession).ThenInclude(u => u.User).ToList();

                }
            }
            catch (Exception)
            {
            }
            return result;
        }
        public List<Page> AllPage()
        {
            List<Page> result = null;
            try
            {
                // Every page not soft-deleted; null, not an empty list, on failure.
                result = Context.Pages.Where(s => s.DeletedAt == null).ToList();
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
