/*
 * Holds a storage server's API URL and key, plus select lists for groups and primary storage
 * paths. A nested FluentValidation validator requires both connection fields.
 */
namespace ManagementServer.Web.Models.StorageServers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Web.Mvc;
    using Attributes;
    using FluentValidation;

    public class BaseStorageServerViewModel : BaseViewModel
    {
        /// <summary>
        /// Both lists start as empty select lists, so a view can enumerate them before any items
        /// are loaded instead of finding null.
        /// </summary>
        public BaseStorageServerViewModel()
        {
            Groups = new SelectList(new object[] { });
            PrimaryStoragePaths = new SelectList(new object[] { });
        }

        [Display(Name = "API URL", Description = "The backup storage server web application URL (ex. http://www.mydomain.com/BackupServer).")]
        [ValidationStep(1)]
        [UIHint("Url")]
        public Uri Url { get; set; }

        [Display(Name = "API Key", Description = "The backup storage server web application API key. This is in the `value` attribute of the `add` element with the `ApiKey` key in the file `WebRoot\\Web\\appSettings.config` relative to the backup storage server's installation directory.")]
        [ValidationStep(1)]
        [UIHint("Password")]
        public string ApiKey { get; set; }

        public IEnumerable<SelectListItem> Groups { get; set; }

        public IEnumerable<SelectListItem> PrimaryStoragePaths { get; set; }

        /// <summary>
        /// The validator is generic over T so that derived view models can inherit these two rules
        /// and add their own. NotEmpty rejects a null Url, and a null, empty or whitespace-only
        /// ApiKey.
        /// </summary>
        public class BaseStorageServerViewModelValidator<T> : AbstractValidator<T> where T : BaseStorageServerViewModel
        {
            public BaseStorageServerViewModelValidator()
            {
                RuleFor(x => x.Url).NotEmpty();
                RuleFor(x => x.ApiKey).NotEmpty();
            }
        }
    }
}
