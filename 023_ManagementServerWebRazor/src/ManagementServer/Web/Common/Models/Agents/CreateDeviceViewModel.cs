using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace ManagementServer.Web.Common.Models.Agents
{
    /// <summary>
    /// The create-device page's first step: the device type, and for cloud and S3-compatible devices whether to
    /// create a new account or use an existing cloud storage account (the Blazor form of 021's MVC
    /// CreateDeviceViewModel, with the S3-compatible device type).
    /// </summary>
    public class CreateDeviceViewModel
    {
        public CreateDeviceViewModel()
        {
            Type = "AmazonS3CompatibleDevice";
        }

        public string Type { get; set; }

        public string CloudDeviceType { get; set; }

        public string AmazonS3CompatibleDeviceType { get; set; }

        public bool CanAddCloudDevice { get; set; }

        public IEnumerable<SelectListItem> Types
        {
            get
            {
                var typelist = new List<SelectListItem>
                {
                    new SelectListItem { Text = "Amazon S3 Compatible Device", Value = "AmazonS3CompatibleDevice" },
                    new SelectListItem { Text = "Network Device", Value = "NetworkDevice" },
                };

                if (CanAddCloudDevice)
                {
                    typelist.Add(new SelectListItem { Text = "Cloud Device", Value = "CloudDevice" });
                }

                return new SelectList(typelist.OrderBy(x => x.Text).ToArray(), "Value", "Text");
            }
        }

        public IEnumerable<SelectListItem> CloudDeviceTypes { get; set; }

        public IEnumerable<SelectListItem> AmazonS3CompatibleDeviceTypes { get; set; }

        public class CreateDeviceViewModelValidator : AbstractValidator<CreateDeviceViewModel>
        {
            public CreateDeviceViewModelValidator()
            {
                RuleFor(x => x.Type).NotEmpty();
                RuleFor(x => x.CloudDeviceType).NotEmpty().When(x => x.Type == "CloudDevice");
                RuleFor(x => x.AmazonS3CompatibleDeviceType).NotEmpty().When(x => x.Type == "AmazonS3CompatibleDevice");
            }
        }
    }
}
