/*
 * Email server option with no settings; its OdataType matches the discriminator EmailServer
 * registers for it.
 */
using FluentValidation;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class ObnoLorEmailServer : EmailServer
    {
        public const string OdataType = "#EmailServer.ObnoLorEmailServer";
    }
}
