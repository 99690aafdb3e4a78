/*
 * Web hook settings form: an enable switch, a required secret key of 32 to 256 characters with no
 * commas or equals signs and no whitespace at either end, and a URL with no validation.
 */
using System.ComponentModel.DataAnnotations;
using ManagementServer.Web.Common.Resources;

namespace ManagementServer.Web.Common.Models.Settings
{
    public class WebHookSettingsViewModel : SettingsViewModel
    {
        [Display(Name = "Enable Web Hook Receiver")]
        public bool EnableWebHookReceiver { get; set; }

		/// <summary>
		/// Minimum is 32 characters, when a user generates a random key.
		/// </summary>
		[Display(Name = "Web Hook Receiver Secret Key")]
        [Required]
		[StringLength(256, MinimumLength = 32)]
		[RegularExpression(@"^[^\s,=]((?![,=]).)*[^\s,=]$", ErrorMessage = "The Web Hook Receiver Secret Key must not contain commas, equals signs, and leading or trailing spaces.")]
        public string WebHookReceiverSecretKey { get; set; }

        [Display(Name = "Web Hook URL")]
        public string WebHookUrl { get; set; }
    }
}
