/*
 * Serves the alert pages: Index and History render plain views, while Triggers loads the lookup
 * lists a notification trigger form needs and passes them in one view model.
 */
namespace ManagementServer.Web.Controllers
{
    using System.Data.Entity;
    using System.Linq;
    using AutoMapper;
    using AutoMapper.QueryableExtensions;
    using Database.Model;
    using ManagementServer.Web.Common.Models;
    using Microsoft.AspNetCore.Mvc;
    using ManagementServer.Web.Filters;
    using ManagementServer.Web.Security;

    /// <summary>
    /// Both attributes apply to every action in the class, and the redirecting one requires the
    /// view-alerts permission.
    /// </summary>
    [PerSessionAuthorize]
    [AuthorizeRedirect(Roles = ManagementServer.Common.PermissionConstants.ViewAlerts)]
    public class NotificationsController : Controller
    {
        private readonly ManagementServerDatabase context;
        private readonly IMapper mapper;

        public NotificationsController(ManagementServerDatabase context, IMapper mapper)
        {
            this.context = context;
            this.mapper = mapper;
        }

        public ActionResult Index()
        {
            return this.View();
        }

        public ActionResult Triggers()
        {
            // Each lookup table is ordered by its key and mapped with ProjectTo, so only the
            // mapped columns are selected; ToArray runs every query before the view renders.
            var model = new NotificationTriggersViewModel
            {
                JobStatuses = this.context.Set<job_status>().OrderBy(x => x.Status).ProjectTo<ManagementServer.Web.Common.Models.Jobs.JobStatus>(this.mapper.ConfigurationProvider).ToArray(),
                NotificationIntervalTypes = this.context.Set<notification_interval_types>().OrderBy(x => x.NotificationIntervalTypeId).ProjectTo<NotificationIntervalType>(this.mapper.ConfigurationProvider).ToArray(),
                DaysOfTheMonth = this.context.Set<days_of_the_month>().OrderBy(x => x.Day).ProjectTo<DayOfTheMonth>(this.mapper.ConfigurationProvider).ToArray(),
                DaysOfTheWeek = this.context.Set<days_of_the_week>().OrderBy(x => x.DayOfTheWeekId).ProjectTo<DayOfTheWeek>(this.mapper.ConfigurationProvider).ToArray()
            };

            return this.View(model);
        }

        public ActionResult History()
        {
            return this.View();
        }
    }
}
