/*
 * Backs the add-device form: Type picks the device kind and defaults to the Network constant, and
 * CloudDeviceType picks how a cloud device is sourced. Both option lists are rebuilt on every read
 * and sorted by display text, and the cloud list grows only when the internal flags allow it. The
 * nested FluentValidation validator requires a type and, when the type is "Cloud", a cloud device
 * type.
 */
using System.Collections.Generic;
using FluentValidation;
using System.Linq;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.Agents
{
    public class CreateDeviceViewModel : BaseViewModel
    {
        public CreateDeviceViewModel()
        {
            Type = Devices.DeviceType.Network;
        }

        public string Type { get; set; }

        [Display(Name = "Cloud Device Type")]
        public string CloudDeviceType { get; set; }


        /// <summary>
        /// Only one option is built here, so "Cloud" cannot be picked from this list.
        /// </summary>
        public IEnumerable<SelectListItem> Types
        {
            get
            {
                var typelist = new List<SelectListItem>
                {
                    new SelectListItem { Text = "Network", Value = "Network" },
                };

                return new SelectList(
                    typelist.OrderBy(x => x.Text).ToArray(),
                    "Value", "Text");
            }
        }

        public IEnumerable<SelectListItem> CloudDeviceTypes
        {
            get
            {
                var typelist = new List<SelectListItem>
                {
                    new SelectListItem { Text = "New Cloud Device", Value = "NewCloudDevice" }
                };

                // The existing-account option needs both flags to be true; sorting then puts
                // "Existing Cloud Storage Account" ahead of "New Cloud Device", since 'E' comes
                // before 'N'.
                if (StorageServerExists && CanViewCloudStorageAccounts)
                {
                    typelist.Add(
                        new SelectListItem { Text = "Existing Cloud Storage Account", Value = "ExistingCloudStorageAccount" }
                        );
                }

                return new SelectList(
                    typelist.OrderBy(x => x.Text).ToArray(),
                    "Value", "Text");
            }
        }

        /// <summary>
        /// Being internal, these flags can only be set by code in the same assembly.
        /// </summary>
        internal bool CanAddCloudDevice { get; set; }
        internal bool CanViewCloudStorageAccounts { get; set; }
        internal bool StorageServerExists { get; set; }


        public class CreateDeviceViewModelValidator : AbstractValidator<CreateDeviceViewModel>
        {
            public CreateDeviceViewModelValidator()
            {
                RuleFor(x => x.Type).NotEmpty();

                // Compares against the literal "Cloud", the same value as DeviceType.Cloud; for
                // any other type an empty CloudDeviceType passes.
                RuleFor(x => x.CloudDeviceType).NotEmpty().When(x => x.Type == "Cloud");
            }
        }
    }
}
