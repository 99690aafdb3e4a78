/*
 * Carries the web hook receiver switch, its secret key and a web hook URL for the settings form.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace ManagementServer.Web.Models.Settings
{
    public class WebHookSettingsViewModel : SettingsViewModel
    {
        [Display(Name = "Enable Web Hook Receiver")]
        public bool EnableWebHookReceiver { get; set; }

        /// <summary>
        /// The key must be 32 to 256 characters long. The pattern bars whitespace, commas and
        /// equals signs at both ends and commas or equals signs anywhere in it, but inner spaces
        /// are allowed: "abc def…" passes while " abc…" fails. The pattern's dot does not match a
        /// newline, so a multi-line key fails.
        /// </summary>
        [Display(Name = "Web Hook Receiver Secret Key")]
        [Required]
        [StringLength(256, MinimumLength = 32)]
        [RegularExpression(@"^[^\s,=]((?![,=]).)*[^\s,=]$", ErrorMessage = "The Web Hook Receiver Secret Key must not contain commas, equals signs, and leading or trailing spaces.")]
        [AllowHtml]
        public string WebHookReceiverSecretKey { get; set; }

        [Display(Name = "Web Hook URL")]
        public string WebHookUrl { get; set; }
    }
}
