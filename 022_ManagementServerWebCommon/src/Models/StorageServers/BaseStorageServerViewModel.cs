/*
 * View model for a storage server form. It carries the API URL and key, select lists for groups
 * and primary storage paths, and two flags for success notices after create or delete. A nested
 * generic validator requires Url and ApiKey for this model or any model derived from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using FluentValidation;
using ManagementServer.Web.Common.Models.Attributes;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace ManagementServer.Web.Common.Models.StorageServers
{
    public class BaseStorageServerViewModel
    {
        /// <summary>
        /// Both lists start as empty SelectLists, so a view that reads them gets no items rather
        /// than a null.
        /// </summary>
        public BaseStorageServerViewModel()
        {
            Groups = new SelectList(Array.Empty<object>());
            PrimaryStoragePaths = new SelectList(Array.Empty<object>());
        }

        public IEnumerable<SelectListItem> Groups { get; set; }

        public IEnumerable<SelectListItem> PrimaryStoragePaths { get; set; }

        [Display(Name = "API URL", Description = @"The backup storage server web application URL (ex. http://www.mydomain.com/BackupServer).")]
        [ValidationStep(1)]
        [UIHint("Url")]
        public Uri Url { get; set; }

        [Display(Name = "API Key", Description = @"The backup storage server web application API key. This is in the `value` attribute of the `add` element with the `ApiKey` key in the file `WebRoot\Web\appSettings.config` relative to the backup storage server's installation directory.")]
        [ValidationStep(1)]
        [UIHint("Password")]
        public string ApiKey { get; set; }

        public bool NotifyStorageServerCreatedSuccessfully { get; set; }

        public bool NotifyStorageServerDeletedSuccessfully { get; set; }

        /// <summary>
        /// Generic over T so that derived view models can inherit these two rules and add their
        /// own.
        /// </summary>
        public class BaseStorageServerViewModelValidator<T> : FluentValidation.AbstractValidator<T>
            where T : BaseStorageServerViewModel
        {
            public BaseStorageServerViewModelValidator()
            {
                RuleFor(x => x.Url).NotEmpty();
                RuleFor(x => x.ApiKey).NotEmpty();
            }
        }
    }
}
