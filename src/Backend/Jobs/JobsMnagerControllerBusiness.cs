/*
 * Reads and writes job postings through the EF context held by the base class. Deleting sets
 * IsDeleted, so the row stays in the table, and IsExpired separates current jobs from expired
 * ones. The active list and the paged grid show rows that are neither deleted nor expired. The
 * expired list and RecoverJob move rows between those two states. Display position comes from the
 * Order column: Add appends after the current maximum, and UpdateJobOrderBySort renumbers all
 * non-deleted rows from zero. Every method catches all exceptions and reports failure as null, a
 * default view model or false.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Data;
using ClientCMS.Data.Models;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientCMS.Business.Backend.Jobs
{
    public class JobsMnagerControllerBusiness : BaseBusiness
    {
        public JobsMnagerControllerBusiness(EFGCMSContext context) : base(context)
        {

        }

        /// <summary>
        /// Returns jobs that are not deleted and not expired, sorted by Order ascending. The result
        /// is null if the query throws and an empty list if no row matches.
        /// </summary>
        public List<Job> GetListOfJob()
        {
            List<Job> jobs=null;
            try
            {
                jobs = this.Context.Job.Where(s => s.IsDeleted==false && s.IsExpired == false).OrderBy(s=>s.Order).ToList();
            }
            catch
            { }
            return jobs;
        }
        /// <summary>
        /// Uses the same ordering as GetListOfJob but selects jobs that are expired and not
        /// deleted. RecoverJob can bring these jobs back to the active list.
        /// </summary>
        public List<Job> GetListOfExpJob()
        {
            List<Job> jobs = null;
            try
            {
                jobs = this.Context.Job.Where(s => s.IsDeleted == false && s.IsExpired == true).OrderBy(s => s.Order).ToList();
            }
            catch
            { }
            return jobs;
        }
        public List<JobsViewModelForJT> GetJobs(string jobName, int jtStartIndex = 0, int jtPageSize = 10, string jtSorting = null)
        {
            List<JobsViewModelForJT> listGrid = null;
            try
            {
                // The count runs the same filter without paging, so every returned row carries the
                // total number of matches in TotalCount. A grid can use that total for its pager
                // even when the page itself is short.
                int jobTotalCount = this.Context.Job.Where(s => s.IsDeleted == false && s.IsExpired == false && (string.IsNullOrWhiteSpace(jobName) || s.Title.ToLower().Contains(jobName.Trim().ToLower()))).Count();
                // The search term is trimmed and matched against Title ignoring case. Example:
                // start 20 and size 10 returns matches 21 to 30 by Order.
                listGrid = Context.Job.Where(s => s.IsDeleted == false && s.IsExpired == false && (string.IsNullOrWhiteSpace(jobName) || s.Title.ToLower().Contains(jobName.Trim().ToLower()))).OrderBy(s=>s.Order).Skip(jtStartIndex).Take(jtPageSize).Select(s => new JobsViewModelForJT{
                    Id=s.Id,Title=s.Title,PostingDate=s.PostingDate,Location=s.Location,Corporatelevel=s.Corporatelevel,Department=s.Department,IsPublished=s.IsPublished,Order=s.Order,TotalCount=jobTotalCount
                }).OrderBy(s=>s.Order).ToList();
            }
            catch (Exception ex)
            {
            }
            // Null means the query threw. An empty list means the page starts past the last match.
            return listGrid;
        }
        public bool Add(JobViewModel jobViewModel)
        {
            bool isAdded = false;
            try
            {
                // Order is one past the highest Order among all rows, deleted and expired rows
                // included, or 0 for an empty table; with Orders 0, 3 and 7, the new job gets 8.
                // Id 0 leaves the key to the database, and PostingDate is stamped with the
                // server's local time instead of being taken from the view model.
                Job job = new Job
                {
                    Title = jobViewModel.Title,
                    Location = jobViewModel.Location,
                    Corporatelevel = jobViewModel.Corporatelevel,
                    CorporatelevelCap = jobViewModel.CorporatelevelCap,
                    DepartmentCap = jobViewModel.DepartmentCap,
                    Department = jobViewModel.Department,
                    Experience = jobViewModel.Experience,
                    ExperienceCap = jobViewModel.ExperienceCap,
                    Id = 0,
                    IsExpired = jobViewModel.IsExpired,
                    JobDesc = jobViewModel.JobDesc,
                    ShorDesc = jobViewModel.ShorDesc,
                    CreatorId = jobViewModel.CreatorId,
                    PostingDate = DateTime.Now,
                    IsDeleted = false,
                    IsPublished=jobViewModel.IsPublished,
                    Order=Context.Job.Any()?Context.Job.Max(s=>s.Order)+1:0
                };

                this.Context.Job.Add(job);
                // True only when SaveChanges reports at least one written row.
                isAdded = this.Context.SaveChanges() > 0;
            }
            catch 
            {
            }
            return isAdded;
        }
        public JobViewModel GetById(int id)
        {
            // This blank instance is returned when the id is missing or soft-deleted, so callers
            // get a view model with default values instead of null.
            JobViewModel jobViewModel = new JobViewModel();
            try
            {
                Job job = this.Context.Job.Where(s => s.IsDeleted == false && s.Id == id).FirstOrDefault();
                if (job != null)
                {
                    // Update writes back whatever PostingDate the caller sends.
                    jobViewModel = new JobViewModel
                    {
                        Title = job.Title,
                        Location = job.Location,
                        Corporatelevel = job.Corporatelevel,
                        CorporatelevelCap = job.CorporatelevelCap,
                        DepartmentCap = job.DepartmentCap,
                        Department = job.Department,
                        Experience = job.Experience,
                        ExperienceCap = job.ExperienceCap,
                        Id = job.Id,
                        IsExpired = job.IsExpired,
                        JobDesc = job.JobDesc,
                        ShorDesc = job.ShorDesc,
                        CreatorId = job.CreatorId,
                        PostingDate = job.PostingDate,
                        IsDeleted = job.IsDeleted,
                        IsPublished=job.IsPublished,
                        Order=job.Order
                    };

                }
            }
            catch 
            {
            }
            return jobViewModel;
        }
        public bool Update(JobViewModel jobViewModel)
        {
            bool isUpdated = false;
            try
            {
                // The lookup ignores IsDeleted, so a soft-deleted job can still be edited, and
                // sending IsDeleted false restores it.
                Job job = this.Context.Job.Where(s => s.Id == jobViewModel.Id).FirstOrDefault();
                if (job != null)
                {
                    // Every field is overwritten, including IsDeleted and Order, so a caller must
                    // send back the values read from GetById to keep them unchanged.
                    job.Title = jobViewModel.Title;
                    job.Location = jobViewModel.Location;
                    job.Corporatelevel = jobViewModel.Corporatelevel;
                    job.CorporatelevelCap = jobViewModel.CorporatelevelCap;
                    job.DepartmentCap = jobViewModel.DepartmentCap;
                    job.Department = jobViewModel.Department;
                    job.Experience = jobViewModel.Experience;
                    job.ExperienceCap = jobViewModel.ExperienceCap;
                    job.Id = jobViewModel.Id;
                    job.IsExpired = jobViewModel.IsExpired;
                    job.JobDesc = jobViewModel.JobDesc;
                    job.ShorDesc = jobViewModel.ShorDesc;
                    job.CreatorId = jobViewModel.CreatorId;
                    job.PostingDate = jobViewModel.PostingDate;
                    job.IsDeleted = jobViewModel.IsDeleted;
                    job.IsPublished = jobViewModel.IsPublished;
                    job.Order = jobViewModel.Order;
                    this.Context.Job.Update(job);
                    // Stays false when no job has the given id.
                    isUpdated = this.Context.SaveChanges() > 0;
                }
            }
            catch 
            { }
            return isUpdated;
        }

        public bool Delete(int id)
        {
            bool isDeleted = false;
            try
            {
                // A missing or already deleted id leaves job null. The next line then throws, and
                // the catch turns that into a false result.
                Job job = this.Context.Job.Where(s => s.IsDeleted == false).FirstOrDefault(m => m.Id == id);
                job.IsDeleted = true;
                // The row stays in the table, so it still counts toward the Order maximum that Add
                // uses.
                this.Context.Job.Update(job);
                isDeleted = this.Context.SaveChanges() > 0;
            }
            catch { }
            return isDeleted;
        }
        public bool RecoverJob(int id)
        {
            bool isRecovered = false;
            try
            {
                // IsDeleted is not checked, so a soft-deleted job also gets IsExpired cleared. It
                // stays hidden from the lists because IsDeleted remains true.
                Job job = this.Context.Job.Where(s => s.Id == id).FirstOrDefault();
                if (job != null)
                {
                    job.IsExpired = false;
                    this.Context.Job.Update(job);
                    isRecovered = this.Context.SaveChanges() > 0;
                }
            }
            catch { }
            return isRecovered;
        }
        public bool UpdateJobOrderBySort(string sortType)
        {
            bool isUpdated = false;
            int order = 0;
            List<Job> jobs = new List<Job>();
            try
            {
                // A null or unknown sortType falls to the default branch, which gives the same
                // newest-first order as ByPostingDate(Descending). Every branch includes expired
                // jobs, so they are renumbered along with active ones.
                switch (sortType)
                {
                    case "ByTitle":
                        jobs = this.Context.Job.Where(x => x.IsDeleted == false).OrderBy(d => d.Title).ToList();
                        break;
                    case "ByLocation":
                        jobs = this.Context.Job.Where(x => x.IsDeleted == false).OrderBy(d => d.Location).ToList();
                        break;
                    case "ByDepartment":
                        jobs = this.Context.Job.Where(x => x.IsDeleted == false).OrderBy(d => d.Department).ToList();
                        break;
                    case "ByCorporateLevel":
                        jobs = this.Context.Job.Where(x => x.IsDeleted == false).OrderBy(d => d.Corporatelevel).ToList();
                        break;
                    case "ByPostingDate(Ascending)":
                        jobs = this.Context.Job.Where(x => x.IsDeleted == false).OrderBy(d => d.PostingDate).ToList();
                        break;
                    case "ByPostingDate(Descending)":
                        jobs = this.Context.Job.Where(x => x.IsDeleted == false).OrderByDescending(d => d.PostingDate).ToList();
                        break;
                    default:
                        jobs = this.Context.Job.Where(x => x.IsDeleted == false).OrderByDescending(d => d.PostingDate).ToList();
                        break;
                }
                if (jobs != null && jobs.Any())
                {
                    // Positions are rewritten as 0, 1, 2 and so on, in query order; for titles C,
                    // A and B under ByTitle, A gets 0, B gets 1 and C gets 2. Rows with equal keys
                    // keep the relative order the database returned.
                    foreach(Job job in jobs)
                    {
                        job.Order = order++;
                    }
                }
                this.Context.Job.UpdateRange(jobs);
                // When there are no non-deleted jobs, nothing is written and false is returned.
                isUpdated = this.Context.SaveChanges() > 0;

            }
            catch
            { }
            return isUpdated;
        }
    }
}
