using ClientCMS.Business.Backend.Jobs;
using ClientCMS.Business.Backend.Languages;
using ClientCMS.Business.Backend.Pages;
using ClientCMS.Business.Backend.Sections;
using ClientCMS.Business.Backend.SectionTypes;
using ClientCMS.Business.Corporate.Account;
using ClientCMS.Business.Corporate.Home;
using ClientCMS.Data;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;

// Opens (or makes) the SQLite database named on the command line, adds a language, a home page
// with a section and a published job through the back office, then reads them as the public site.
var file = args.Length > 0 ? args[0] : "clientcms.db";
var options = new DbContextOptionsBuilder<EFGCMSContext>().UseSqlite("Data Source=" + file).Options;
using var context = new EFGCMSContext(options);
context.Database.EnsureCreated();

// Each run adds a language of its own, since a language has one home page.
var code = "en" + (context.Languages.Count() + 1);
var language = new Language { Name = "English", Code = code, PublishedAt = DateTime.Now };
new LanguagesControllerBusiness(context).Add(language);
var type = new SctionTypeControllerBusiness(context).Add(new SectionTypeViewModel { Name = "Text", UUID = Guid.NewGuid(), Published = true });
var page = new PagesControllerBusiness(context).Add(new PageViewModel { Title = "Welcome home", Content = "<p>Hello</p>", LanguageId = language.Id, IsHome = true, Published = true });
new SectionControllerBusiness(context).Add(new SectionViewModel { PageId = page.Id, SectionTypeId = type.Id, Title = "Intro", Content = "<p>Intro</p>", Published = true });
new JobsMnagerControllerBusiness(context).Add(new JobViewModel { Title = "Editor (" + code + ")", Department = "Content", Location = "Cairo", IsPublished = true });

using var reader = new EFGCMSContext(options);
var home = new HomeControllerBusiness(reader).Index(code);
Console.WriteLine($"Home page: {home.Title} ({home.Url}), sections: {string.Join(", ", home.Sections.Select(s => s.Title))}");
var jobs = new AccountControllerBusiness(reader).SearchJobs("Content", 1, 100);
Console.WriteLine($"Jobs in Content: {jobs.TotalItemsCount}, the latest: {jobs.Jobs.Last().Title}");
