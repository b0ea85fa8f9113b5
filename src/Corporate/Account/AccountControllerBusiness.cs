/*
 * Supplies data for the corporate site: share prices, a corporate news search, job listings and
 * single jobs. Almost everything is read from the EFGCMSContext given to the constructor, and
 * nothing is written back. The price methods read price_history directly. The two search methods
 * run a count query and a paged query with the same filter, then fill a view model with the page
 * of items, the total count, the page count and the current page number. The searches catch
 * exceptions and return the view model as far as it was filled.
 */
using ClientCMS.Business.Models;
using ClientCMS.Data;
using ClientCMS.Data.Models.POCO;
using ClientCMS.Data.Models.POCO.Config;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientCMS.Business.Corporate.Account
{
    public class AccountControllerBusiness
    {
        /// <summary>
        /// Every method reads this property at call time, so a context assigned after construction
        /// is the one used.
        /// </summary>
        public EFGCMSContext Context { get; set; }
        public AccountControllerBusiness(EFGCMSContext context)
        {
            Context = context;
        }
        /// <summary>
        /// Maps every price_history row to its date and close price, with no filter and no ordering
        /// applied.
        /// </summary>
        public List<ChartsDataModel> GetChartsData()
        {
            return Context.price_history.Select(s=>new ChartsDataModel { TransactionDate=s.date , ClosePrice=s.close_price }).ToList();
        }
        /// <summary>
        /// Does not touch the database; it returns a list with one two-dimensional array of fixed
        /// strings, where [i,0] is a time of day and [i,1] is a price.
        /// </summary>
        public List<string[,]> GetDailyChartsData()
        {
            var results = new List<string[,]>();
            results.Add(new string[,] {  {"10:34:28", "12.18"},
                {
                "10:40:10",
                "12.18"
                },
            {
                "10:43:48",
                "12.18"
                },
            {
                "10:48:15",
                "12.18"
                },
            {
                "10:51:55",
                "12.17"
                },
            {
                "10:54:00",
                "12.2"
                },
            {
                "10:59:10",
                "12.2"
                },
            {
                "11:03:56",
                "12.2"
                },
            {
                "11:08:12",
                "12.2"
                },
            {
                "11:12:08",
                "12.2"
                },
            {
                "11:15:20",
                "12.2"
                },
            {
                "11:18:13",
                "12.2"
                },
            {
                "11:21:10",
                "12.2"
                },
            {
                "11:28:18",
                "12.15"
                },
            {
                "11:31:13",
                "12.15"
                },
            {
                "11:35:37",
                "12.15"
                },
            {
                "11:39:53",
                "12.15"
                },
            {
                "11:44:20",
                "12.15"
                },
            {
                "11:47:34",
                "12.21"
                },
            {
                "11:50:51",
                "12.21"
                },
            {
                "11:52:47",
                "12.21"
                },
            {
                "11:58:44",
                "12.21"
                },
            {
                "12:04:04",
                "12.21"
                },
            {
                "12:08:24",
                "12.21"
                }
                });
            return results;
        }
        /// <summary>
        /// Newest price row by date, or null when the table is empty.
        /// </summary>
        public price_history GetShareDetailsData()
        {
            return Context.price_history.OrderByDescending(s=>s.date).FirstOrDefault();
        }
        /// <summary>
        /// Pages through entries of one section type in one language. A blank country, year or news
        /// argument switches that filter off, and page counts from 1.
        /// </summary>
        public CorporateNewsSearchResultViewModel SearchCorporateNews(string country,string year,string news,string lang,int sectiontypeId, int page, int pageSize)
        {
            List<SectionDataCarrier> sectionDataCarriers = null;
            CorporateNewsSearchResultViewModel corporateNewsDetailsViewModel = null;
            try
            {
                corporateNewsDetailsViewModel = new CorporateNewsSearchResultViewModel();
                sectionDataCarriers = new List<SectionDataCarrier>();
                // Only sections of the requested type that are published and not deleted are used;
                // both queries below filter by these ids.
                var sectionIdList = Context.Sections.Where(s=> s.SectionType.Id == sectiontypeId  && s.DeletedAt == null && s.PublishedAt != null).Select(a=>a.Id).ToList();
                
                // Each filter is an Any over the carrier's items. With country set, some item
                // named "country" (trimmed, case-insensitive) must equal it exactly; year and news
                // are substring matches on items named "date" and "details". A carrier with no
                // items fails all three checks even when every filter is blank.
                var totalItems = Context.SectionDataCarriers.Where(s=> sectionIdList.Contains(s.Section.Id) && s.Section.Page.Language.Code == lang
                && s.Items.Any(d => string.IsNullOrWhiteSpace(country) || (!string.IsNullOrWhiteSpace(country) && d.SectionTypeItem.Name.Trim().ToLower() == "country" && d.Content == country))
               && s.Items.Any(d => string.IsNullOrWhiteSpace(year) || (!string.IsNullOrWhiteSpace(year) && d.SectionTypeItem.Name.Trim().ToLower() == "date" && d.Content.Contains(year)))
                    && s.Items.Any(d => string.IsNullOrWhiteSpace(news) || (!string.IsNullOrWhiteSpace(news) && d.SectionTypeItem.Name.Trim().ToLower() == "details" && d.Content.Contains(news)))
                ).Include(s=>s.Section).ThenInclude(d=>d.Page).ThenInclude(a=>a.Language).Count();                
                // Example: 23 matches with pageSize 10 give 2.3, which Ceiling rounds up to 3
                // pages.
                double pageCount = (double)(totalItems ) / pageSize;
                var totalPages = (int)Math.Ceiling(pageCount);
                // Uses the same filter as the count and orders by section order, then carrier
                // order. Skip(pageSize * (page - 1)) makes page 2 with size 10 return matches 11
                // to 20. Items and their SectionTypeItem are loaded so callers can read item
                // contents.
                sectionDataCarriers = Context.SectionDataCarriers.Where(s => sectionIdList.Contains(s.Section.Id) && s.Section.Page.Language.Code == lang
                 && s.Items.Any(d => string.IsNullOrWhiteSpace(country) || (!string.IsNullOrWhiteSpace(country) && d.SectionTypeItem.Name.Trim().ToLower() == "country" && d.Content == country))
                && s.Items.Any(d => string.IsNullOrWhiteSpace(year) || (!string.IsNullOrWhiteSpace(year) && d.SectionTypeItem.Name.Trim().ToLower() == "date" && d.Content.Contains(year)))
                    && s.Items.Any(d => string.IsNullOrWhiteSpace(news) || (!string.IsNullOrWhiteSpace(news) && d.SectionTypeItem.Name.Trim().ToLower() == "details" && d.Content.Contains(news)))
                ).Include(s => s.Items).ThenInclude(s => s.SectionTypeItem).Include(s => s.Section).ThenInclude(d => d.Page).ThenInclude(a => a.Language).OrderBy(s => s.Section.SectionOrder).ThenBy(a => a.Order)
                .Skip(pageSize * (page - 1))
                .Take(pageSize).ToList();
                // LINQ's OrderBy is stable, so re-sorting by SectionOrder alone keeps the carrier
                // Order from the query within each section.
                corporateNewsDetailsViewModel.SectionDataCarrier = sectionDataCarriers.OrderBy(s=>s.Section.SectionOrder).ToList();
                corporateNewsDetailsViewModel.TotalItemsCount = totalItems;
                corporateNewsDetailsViewModel.PagesCount = totalPages;
                corporateNewsDetailsViewModel.CurrentPageNumber = page;
            }
            catch (Exception ex)
            {

            }
            return corporateNewsDetailsViewModel;
        }
        /// <summary>
        /// Lists jobs that are published, not expired and not deleted. A keyword of "All" or a
        /// blank one matches every department; otherwise Department must equal the keyword exactly.
        /// Paging works as in the news search: 25 jobs with pageSize 10 give 3 pages.
        /// </summary>
        public JobSearchViewModel SearchJobs(string searchKeyword, int page, int pageSize)
        {
            JobSearchViewModel jobSearchViewModel = null;            
            try
            {
                jobSearchViewModel = new JobSearchViewModel();
                jobSearchViewModel.TotalItemsCount = Context.Job.Where(s => s.IsDeleted == false && s.IsExpired == false && s.IsPublished == true && (searchKeyword == "All" || string.IsNullOrWhiteSpace(searchKeyword) || s.Department == searchKeyword)).Count();
                jobSearchViewModel.Jobs = Context.Job.Where(s => s.IsDeleted == false && s.IsExpired == false && s.IsPublished == true && (searchKeyword == "All" || string.IsNullOrWhiteSpace(searchKeyword) || s.Department == searchKeyword)).OrderBy(s => s.Order)
                      .Skip(pageSize * (page - 1))
                      .Take(pageSize).ToList();
                double pageCount = (double)(jobSearchViewModel.TotalItemsCount) / pageSize;
                jobSearchViewModel.PagesCount = (int)Math.Ceiling(pageCount);
                jobSearchViewModel.CurrentPageNumber = page;
            }
            catch (Exception ex)
            {

            }
            return jobSearchViewModel;
        }
        /// <summary>
        /// Returns null when no job has the id or the job is deleted, expired or unpublished, so
        /// this lookup only finds jobs the listing would show.
        /// </summary>
        public Job SingleJob(int id)
        {            
            return Context.Job.Where(s => s.IsDeleted == false && s.IsExpired == false && s.IsPublished == true && s.Id==id).FirstOrDefault();          
        }
    }
}
