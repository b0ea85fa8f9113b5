/*
 * A stored job posting with the same fields as JobViewModel, exposed by the context as the Job
 * set; IsDeleted, IsExpired and IsPublished are separate flags rather than one status.
 */
using System;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// A job posting; Order is its place in the listings.
    /// </summary>
    public class Job
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Department { get; set; }
        public string DepartmentCap { get; set; }
        public string Location { get; set; }
        public string Corporatelevel { get; set; }
        public string CorporatelevelCap { get; set; }
        public string Experience { get; set; }
        public string ExperienceCap { get; set; }
        public string JobDesc { get; set; }
        public string ShorDesc { get; set; }
        public int? CreatorId { get; set; }
        /// <summary>
        /// Not nullable, so a posting saved without a date gets DateTime.MinValue.
        /// </summary>
        public DateTime PostingDate { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsExpired { get; set; }
        public bool IsPublished { get; set; }
        /// <summary>
        /// Nothing in this type keeps Order unique among postings.
        /// </summary>
        public int Order { get; set; }
    }
}
