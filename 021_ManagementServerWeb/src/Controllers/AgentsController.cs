/*
 * Serves the web pages for a single agent and for the network and cloud ("xsp") devices attached
 * to it. Reads load agents and devices straight from the database context and check access through
 * userService before anything is shown or changed. Device add, update, delete, in-use checks and
 * connection tests go to a management service through a proxy that is created for each operation
 * and disposed right after it. After a write, the cached device set is invalidated, and the
 * outcome reaches the next page as a TempData flag. Exceptions from these calls become ModelState
 * errors, and the form is shown again.
 */
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models.Agents;
using ManagementServer.Web.Filters;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Services.BLL.Exceptions;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.Common.Models.Agents.Devices.Cloud;
using ManagementServer.Web.Common.Models.Agents.Devices.Network;
using ManagementServer.Web.Models.Agents;
using ManagementServer.Web.Models.Agents.Devices.Network;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.ExceptionHandling;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using ManagementServer.Web.Extensions;
using ManagementServer.EFProviders.Security;
using ManagementServer.Common;
using Microsoft.AspNetCore.Http.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Entity;
using System.Linq;
using System.ServiceModel;
using System.Web;
using Action = System.Action;

namespace ManagementServer.Web.Controllers
{
  /// <summary>
  /// The class-level attributes apply to every action, and most actions add their own
  /// AuthorizeRedirect role on top, such as EditAgents for anything that changes data.
  /// </summary>
  [PerSessionAuthorize]
  [AuthorizeRedirect(Roles = "ViewAgentsAndGroups")]
  public class AgentsController : BaseController
  {
    private readonly UserRepository userRepository;
    private readonly IMapper mapper;
    /// <summary>
    /// Used for the reads only: agent and device rows are queried and included here, while device
    /// writes go through the management service proxies.
    /// </summary>
    private readonly ManagementServerDatabase db;
    private readonly IUserProvider userProvider;
    private readonly AgentService agentService;
    private readonly UserService userService;
    /// <summary>
    /// Each use creates a fresh ManagementServiceClientProxy inside a using block, so no proxy is
    /// held between requests or shared between actions.
    /// </summary>
    private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;
    private readonly IStorageServerRepository storageServerRepository;
    private readonly CloudStorageAccountRepository cloudStorageAccountRepository;
    private readonly ICloudStorageAccountService cloudStorageAccountService;
    private readonly UserManager<ApplicationUser> userManager;
    /// <summary>
    /// Turns any exception caught by a POST action into ModelState errors, which lets the action
    /// fall through and show the form again with the message.
    /// </summary>
    private readonly ExceptionToModelErrorHandler exceptionToModelErrorHandler;

    /// <summary>
    /// Stores the injected services without checking them; the controller does no other setup.
    /// </summary>
    public AgentsController(UserRepository userRepository, IMapper mapper, ManagementServerDatabase db, IUserProvider userProvider, AgentService agentService, UserService userService, ManagementServiceClientProxyFactory managementServiceClientProxyFactory, IStorageServerRepository storageServerRepository, CloudStorageAccountRepository cloudStorageAccountRepository, ICloudStorageAccountService cloudStorageAccountService, UserManager<ApplicationUser> userManager, ExceptionToModelErrorHandler exceptionToModelErrorHandler)
    {
      this.userRepository = userRepository;
      this.mapper = mapper;
      this.db = db;
      this.userProvider = userProvider;
      this.agentService = agentService;
      this.userService = userService;
      this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
      this.storageServerRepository = storageServerRepository;
      this.cloudStorageAccountRepository = cloudStorageAccountRepository;
      this.cloudStorageAccountService = cloudStorageAccountService;
      this.userManager = userManager;
      this.exceptionToModelErrorHandler = exceptionToModelErrorHandler;
    }

    // GET: Agents/Details/5
    [AuthorizeRedirect(Roles = "ViewAgentsAndGroups")]
    public ActionResult Details(long? id)
    {
      // The id is nullable so a request with no id gets a 400 here instead of reaching the
      // database query.
      if (id == null)
      {
        return BadRequest();
      }

      // The group and xsp devices are loaded eagerly so the AgentViewModel mapping can read them;
      // SingleOrDefault gives null when no agent has this id.
      agent agent = db.agents.Include(x => x.group).Include(x => x.agent_xsp_devices).SingleOrDefault(x => x.AgentId == id);

      if (agent == null)
      {
        return NotFound();
      }

      // Read-only pages check access by the agent's group, while the create and edit actions
      // further down check IsAgentAccessible on the agent itself.
      if (!userService.IsGroupAccessible(agent.GroupId))
      {
        return Unauthorized();
      }

      UpdateNavigationBreadCrumb(agent);
      AgentViewModel viewModel = mapper.Map<agent, AgentViewModel>(agent);

      // The view only learns whether any storage server record exists; a null result sets
      // StorageServerExists to false.
      storage_server storageServer = storageServerRepository.GetStorageServer();
      viewModel.StorageServerExists = storageServer != null;

      // The create and delete device actions set these TempData flags before redirecting here.
      // Because of the else-if, a deleted flag hides a created flag when both are present.
      if (TempData != null)
      {
        if (TempData.ContainsKey("NotifyDeviceDeletedSuccessfully") && TempData["NotifyDeviceDeletedSuccessfully"] != null)
        {
          viewModel.NotifyDeviceDeletedSuccessfully = true;
        }
        else if (TempData.ContainsKey("NotifyDeviceCreatedSuccessfully") && TempData["NotifyDeviceCreatedSuccessfully"] != null)
        {
          viewModel.NotifyDeviceCreatedSuccessfully = true;
        }
      }

      // The same notices can also arrive as query-string flags. Each true flag also sets
      // viewModel.NewUrl to the current URL with that flag removed, so these calls run after the
      // TempData checks.
      PerformActionWhenQueryStringBoolValueIsTrue("NotifyDeviceCreatedSuccessfully", viewModel, () => viewModel.NotifyDeviceCreatedSuccessfully = true);
      PerformActionWhenQueryStringBoolValueIsTrue("NotifyDeviceDeletedSuccessfully", viewModel, () => viewModel.NotifyDeviceDeletedSuccessfully = true);

      return View(viewModel);
    }

    [HttpGet]
    [AuthorizeRedirect(Roles = "EditAgents")]
    public ActionResult EditNotes(long id)
    {
      // Find looks up by primary key and can return an entity the context already tracks without
      // querying, so the group is not loaded here; only GroupId is read.
      agent agent = db.agents.Find(id);

      if (agent == null)
      {
        return NotFound();
      }

      if (!userService.IsGroupAccessible(agent.GroupId))
      {
        return Unauthorized();
      }

      // Maps only to the edit model for the notes form; nothing is saved by this GET.
      var viewModel = mapper.Map<agent, EditAgentViewModel>(agent);
      return View(viewModel);
    }

    // GET: Agents/Delete/5
    [AuthorizeRedirect(Roles = "EditAgents")]
    public ActionResult Delete(long? id)
    {
      if (id == null)
      {
        return BadRequest();
      }

      // The devices are included so the confirmation page can list what the agent still holds
      // before it is deleted.
      agent agent = db.agents.Include(x => x.agent_xsp_devices).SingleOrDefault(x => x.AgentId == id);

      if (agent == null)
      {
        return NotFound();
      }

      if (!userService.IsGroupAccessible(agent.GroupId))
      {
        return Unauthorized();
      }

      AgentViewModel viewModel = mapper.Map<agent, AgentViewModel>(agent);
      return View(viewModel);
    }

    // POST: Agents/Delete/5
    [HttpPost, ActionName("Delete"), ValidateAntiForgeryToken]
    [AuthorizeRedirect(Roles = "EditAgents")]
    public ActionResult DeleteConfirmed(long id)
    {
      // Declared outside the try block so the fall-through path after a caught exception can still
      // map whatever agent was loaded for the redisplayed Delete view.
      agent agent = null;

      try
      {
        // The existence check comes first so a missing agent gives 404 without calling the
        // service.
        agent = db.agents.Include(x => x.agent_xsp_devices).SingleOrDefault(x => x.AgentId == id);
        if (agent == null)
        {
          return NotFound();
        }

        // agentService.Delete can throw the two typed exceptions caught below, which map to 404
        // and 401. On success the redirect keeps the current query string through the base helper.
        agentService.Delete(id);
        return RedirectWithQueryString("~/AgentsAndGroups");
      }
      catch (AgentIdNotFoundException)
      {
        return NotFound();
      }
      catch (UnauthorizedGroupAccessException)
      {
        return Unauthorized();
      }
      catch (Exception e)
      {
        // Any other failure is recorded in ModelState, and the Delete view is shown again with the
        // error instead of redirecting.
        exceptionToModelErrorHandler.Handle(e, ModelState);
      }

      AgentViewModel viewModel = mapper.Map<agent, AgentViewModel>(agent);
      return View(viewModel);
    }

    [AuthorizeRedirect(Roles = "EditAgents")]
    public ActionResult CreateNetworkDevice(long? id)
    {
      if (id == null)
      {
        return BadRequest();
      }

      agent agent = db.agents.Find(id);
      if (agent == null)
      {
        return NotFound();
      }

      // Creating a device needs IsAgentAccessible on the agent itself, a different check from the
      // group check used when viewing.
      if (!userService.IsAgentAccessible(agent.AgentId))
      {
        return Unauthorized();
      }

      UpdateNavigationBreadCrumb(agent);
      // The form starts empty; the agent is only used for the breadcrumb and for the checks above.
      return View(new CreateNetworkDeviceViewModel());
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    [AuthorizeRedirect(Roles = "EditAgents")]
    public ActionResult CreateNetworkDevice(long? id, CreateNetworkDeviceViewModel viewModel)
    {
      // The whole action sits in the try block so a proxy or mapping failure ends as a model error
      // on the redisplayed form rather than as an error page.
      try
      {
        if (id == null)
        {
          return BadRequest();
        }

        agent agent = db.agents.Find(id);

        if (agent == null)
        {
          return NotFound();
        }

        if (!userService.IsAgentAccessible(agent.AgentId))
        {
          return Unauthorized();
        }

        // Validation runs after the access checks, so a user without access gets 401 whatever the
        // form contains.
        if (!ModelState.IsValid)
        {
          return View(viewModel);
        }

        // The management service identifies the agent by its AgentGuid, not by the database
        // AgentId taken from the route.
        var agentGuid = agent.AgentGuid;

        using (ManagementServiceClientProxy managementClient = managementServiceClientProxyFactory.Create())
        {
          var agentNetworkDevice = mapper.Map<CreateNetworkDeviceViewModel, ManagementServer.Service.BLL.AgentNetworkDevice>(viewModel);
          ManagementServer.Service.BLL.AgentDevice agentDeviceAdded = managementClient.AddAgentDevice(agentGuid, agentNetworkDevice);

          // Only AddDeviceFailed counts as failure, and its DeviceStatus text becomes a form-level
          // error. Any other status, a pending one included, counts as success and redirects.
          if (agentDeviceAdded.DeviceStatusType == DeviceStatusType.AddDeviceFailed)
          {
            ModelState.AddModelError(string.Empty, agentDeviceAdded.DeviceStatus);
          }
          else
          {
            // Details reads this flag once after the redirect and shows the "device created"
            // notice; the route id is the agent id.
            TempData["NotifyDeviceCreatedSuccessfully"] = true;
            return RedirectToActionWithQueryString("Details", ControllerExtensions.ShortControllerName<AgentsController>(), new { id }, "DevicesTab");
          }
        }
      }
      catch (Exception exception)
      {
        exceptionToModelErrorHandler.Handle(exception, ModelState);
      }

      return View(viewModel);
    }

    [ModelStateToTempData]
    [AuthorizeRedirect(Roles = "ViewAgentsAndGroups")]
    public ActionResult NetworkDeviceDetails(long? id)
    {
      if (id == null)
      {
        return BadRequest();
      }

      // The parent agent is included because the group check, the breadcrumb and the in-use query
      // all read it.
      agent_network_devices agentNetworkDevice = db.agent_network_devices.Include(x => x.Agent).SingleOrDefault(x => x.AgentNetworkDeviceId == id);

      if (agentNetworkDevice == null)
      {
        return NotFound();
      }

      if (!userService.IsGroupAccessible(agentNetworkDevice.Agent.GroupId))
      {
        return Unauthorized();
      }

      // The agent crumb is added before the device crumb so the trail runs from the agent down to
      // the device.
      UpdateNavigationBreadCrumb(agentNetworkDevice.Agent);
      UpdateNavigationBreadCrumb(agentNetworkDevice);

      // The model is built with User already set and then filled from the device, so the view can
      // check roles while the mapper supplies the device fields.
      NetworkDeviceDetailsViewModel viewModel = mapper.Map(agentNetworkDevice, new NetworkDeviceDetailsViewModel { User = User });

      if (TempData != null)
      {
        // EditNetworkDevice sets the updated flag, and DeleteNetworkDevice sets the
        // pending-deletion flag when the service did not remove the device at once; only one
        // notice is shown.
        if (TempData.ContainsKey("NotifyDeviceUpdatedSuccessfully") && TempData["NotifyDeviceUpdatedSuccessfully"] != null)
        {
          viewModel.NotifyDeviceUpdatedSuccessfully = true;
        }
        else if (TempData.ContainsKey("NotifyDeviceIsPendingDeletion") && TempData["NotifyDeviceIsPendingDeletion"] != null)
        {
          viewModel.NotifyDeviceIsPendingDeletion = true;
        }
      }

      // Every load of this page makes a management service call, and the result lets the view
      // reflect whether a job currently targets this network device.
      viewModel.IsDeviceInUse = IsDeviceInUse(agentNetworkDevice.Agent.AgentGuid, agentNetworkDevice.Name, DeviceTypes.Network);
      return View(viewModel);
    }

    [AuthorizeRedirect(Roles = "EditAgents")]
    public ActionResult EditNetworkDevice(long? id)
    {
      if (id == null)
      {
        return BadRequest();
      }

      agent_network_devices agentNetworkDevice = db.agent_network_devices.Include(x => x.Agent).SingleOrDefault(x => x.AgentNetworkDeviceId == id);

      if (agentNetworkDevice == null)
      {
        return NotFound();
      }

      if (!userService.IsAgentAccessible(agentNetworkDevice.AgentId))
      {
        return Unauthorized();
      }

      UpdateNavigationBreadCrumb(agentNetworkDevice.Agent);
      UpdateNavigationBreadCrumb(agentNetworkDevice);

      EditNetworkDeviceViewModel viewModel = mapper.Map<agent_network_devices, EditNetworkDeviceViewModel>(agentNetworkDevice);
      return View(viewModel);
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    [AuthorizeRedirect(Roles = "EditAgents")]
    public ActionResult EditNetworkDevice(long? id, EditNetworkDeviceViewModel viewModel)
    {
      try
      {
        // A null id matches no row, since the key column is never null, so the NotFound branch
        // covers it too and id.Value further down is reached only with a value.
        agent_network_devices agentNetworkDevice = db.agent_network_devices.Include(x => x.Agent).SingleOrDefault(x => x.AgentNetworkDeviceId == id);

        if (agentNetworkDevice == null)
        {
          return NotFound();
        }

        // The breadcrumbs are set before validation so the form shown again on an invalid post
        // still has its navigation.
        UpdateNavigationBreadCrumb(agentNetworkDevice.Agent);
        UpdateNavigationBreadCrumb(agentNetworkDevice);

        if (!ModelState.IsValid)
        {
          return View(viewModel);
        }

        if (!userService.IsAgentAccessible(agentNetworkDevice.AgentId))
        {
          return Unauthorized();
        }

        var agentGuid = agentNetworkDevice.Agent.AgentGuid;

        using (ManagementServiceClientProxy managementClient = managementServiceClientProxyFactory.Create())
        {
          // AgentId and AgentDeviceId come from the stored device and the route, never from the
          // posted form, so the form cannot move the update to another device or agent.
          var agentNetworkDeviceToUpdate = mapper.Map<EditNetworkDeviceViewModel, ManagementServer.Service.BLL.AgentNetworkDevice>(viewModel);
          agentNetworkDeviceToUpdate.AgentId = agentNetworkDevice.AgentId;
          agentNetworkDeviceToUpdate.AgentDeviceId = id.Value;

          // The name can only change while the device is still AddDevicePending. For example, with
          // a stored name "A", a posted name "B" and any other status, "A" is sent to the service.
          if (agentNetworkDevice.DeviceStatusType != DeviceStatusType.AddDevicePending)
          {
            agentNetworkDeviceToUpdate.Name = agentNetworkDevice.Name;
          }

          // A blank password field means "keep the current one", so the stored password is sent
          // and the form never needs to echo it back.
          if (string.IsNullOrEmpty(viewModel.Password))
          {
            agentNetworkDeviceToUpdate.Password = agentNetworkDevice.Password;
          }

          ManagementServer.Service.BLL.AgentDevice agentDeviceUpdated = managementClient.UpdateAgentDevice(agentGuid, agentNetworkDeviceToUpdate);

          // The "agent_network_devices" cache set is invalidated right after the service call and
          // before the status is checked, so it happens on success and on failure alike.
          DatabaseConfiguration.Cache.InvalidateSets(new List<string> { "agent_network_devices" });

          // The update path treats only DeviceStatusType.Failure as an error, unlike the add path,
          // which tests AddDeviceFailed.
          if (agentDeviceUpdated.DeviceStatusType == DeviceStatusType.Failure)
          {
            ModelState.AddModelError(string.Empty, agentDeviceUpdated.DeviceStatus);
          }
          else
          {
            TempData["NotifyDeviceUpdatedSuccessfully"] = true;
            return RedirectToActionWithQueryString("NetworkDeviceDetails", ControllerExtensions.ShortControllerName<AgentsController>(), new { id });
          }
        }
      }
      catch (Exception exception)
      {
        exceptionToModelErrorHandler.Handle(exception, ModelState);
      }

      return View(viewModel);
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    [ModelStateToTempData]
    [AuthorizeRedirect(Roles = "EditAgents")]
    public ActionResult DeleteNetworkDevice(long? id, NetworkDeviceDetailsViewModel viewModel)
    {
      try
      {
        if (id == null)
        {
          return BadRequest();
        }

        agent_network_devices agentNetworkDevice = db.agent_network_devices.Include(x => x.Agent).SingleOrDefault(x => x.AgentNetworkDeviceId == id);

        if (agentNetworkDevice == null)
        {
          return NotFound();
        }

        ModelState.Clear();

        mapper.Map(agentNetworkDevice, viewModel);

        if (!userService.IsAgentAccessible(agentNetworkDevice.AgentId))
        {
          return Unauthorized();
        }

        var agentGuid = agentNetworkDevice.Agent.AgentGuid;

        // A device used as a job target is refused with a 400 carrying the resource message,
        // before any delete request is sent.
        if (IsDeviceInUse(agentGuid, agentNetworkDevice.Name, DeviceTypes.Network))
        {
          return BadRequest(Resources.Resources.TheDeviceCannotBeDeletedBecauseItsCurrentlyBeingUsedAsATargetDestinationForAJob);
        }

        using (ManagementServiceClientProxy managementClient = managementServiceClientProxyFactory.Create())
        {
          // The delete payload is mapped from the stored row, not from the posted form.
          var agentNetworkDeviceToDelete = mapper.Map<agent_network_devices, ManagementServer.Service.BLL.AgentNetworkDevice>(agentNetworkDevice); ;
          ManagementServer.Service.BLL.AgentDevice agentDeviceDeleted = managementClient.DeleteAgentDevice(agentGuid, agentNetworkDeviceToDelete);

          DatabaseConfiguration.Cache.InvalidateSets(new List<string> { "agent_network_devices" });

          // A null return means the device is gone, so the user goes back to the agent's Details.
          // A returned device means the deletion is still pending, and the device's details page
          // shows that notice.
          if (agentDeviceDeleted == null)
          {
            TempData["NotifyDeviceDeletedSuccessfully"] = true;
            return RedirectToActionWithQueryString("Details", ControllerExtensions.ShortControllerName<AgentsController>(), new { id = agentNetworkDevice.Agent.AgentId }, "DevicesTab");
          }
          else
          {
            TempData["NotifyDeviceIsPendingDeletion"] = true;
          }
        }
      }
      catch (Exception exception)
      {
        exceptionToModelErrorHandler.Handle(exception, ModelState);
      }

      // Reached after a pending deletion or a caught exception; the device details page is shown
      // again, and its TempData checks pick up the pending flag.
      return RedirectToActionWithQueryString("NetworkDeviceDetails", new { id });
    }

    [AuthorizeRedirect(Roles = "EditAgents")]
    public ActionResult CreateCloudDevice(long? id)
    {
      if (id == null)
      {
        return BadRequest();
      }

      agent agent = db.agents.Find(id);
      if (agent == null)
      {
        return NotFound();
      }

      if (!userService.IsAgentAccessible(agent.AgentId))
      {
        return Unauthorized();
      }

      UpdateNavigationBreadCrumb(agent);
      // IsAgentConnected comes from the stored agent so the view can reflect the agent's
      // connection state; the POST sets it again from the database and ignores any posted value.
      var viewModel = new CreateCloudDeviceViewModel { IsAgentConnected = agent.IsConnected };
      return View(viewModel);
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    [AuthorizeRedirect(Roles = "EditAgents")]
    public ActionResult CreateCloudDevice(long? id, CreateCloudDeviceViewModel viewModel, string testConnectionButton, string addDeviceButton)
    {
      try
      {
        if (id == null)
        {
          return BadRequest();
        }

        agent agent = db.agents.Find(id);

        if (agent == null)
        {
          return NotFound();
        }

        if (!userService.IsAgentAccessible(agent.AgentId))
        {
          return Unauthorized();
        }

        UpdateNavigationBreadCrumb(agent);
        viewModel.IsAgentConnected = agent.IsConnected;

        if (!ModelState.IsValid)
        {
          return View(viewModel);
        }

        var agentGuid = agent.AgentGuid;

        using (ManagementServiceClientProxy managementClient = managementServiceClientProxyFactory.Create())
        {
          // The AgentId is taken from the stored agent after mapping, so the posted form never
          // picks the agent.
          var agentCloudDevice = mapper.Map<CreateCloudDeviceViewModel, AgentXspDevice>(viewModel);
          agentCloudDevice.AgentId = agent.AgentId;

          // A test sends the unsaved device settings to the agent, writes nothing and shows the
          // same form with a success or failure notice.
          if (!string.IsNullOrEmpty(testConnectionButton))
          {
            var isDeviceConnectionEstablished = TestCloudDeviceConnection(agentGuid, agentCloudDevice);

            if (isDeviceConnectionEstablished)
            {
              viewModel.NotifyConnectionEstablishedSuccessfully = true;
            }
            else
            {
              viewModel.NotifyConnectionNotEstablished = true;
            }

            return View(viewModel);
          }

          ManagementServer.Service.BLL.AgentDevice agentDeviceAdded = managementClient.AddAgentDevice(agentGuid, agentCloudDevice);

          // Clears the cached "agent_xsp_devices" set whatever the add returned, before the status
          // is checked.
          DatabaseConfiguration.Cache.InvalidateSets(new List<string> { "agent_xsp_devices" });

          if (agentDeviceAdded.DeviceStatusType == DeviceStatusType.AddDeviceFailed)
          {
            ModelState.AddModelError(string.Empty, agentDeviceAdded.DeviceStatus);
          }
          else
          {
            TempData["NotifyDeviceCreatedSuccessfully"] = true;
            return RedirectToActionWithQueryString("Details", ControllerExtensions.ShortControllerName<AgentsController>(), new { id }, "DevicesTab");
          }
        }
      }
      catch (Exception exception)
      {
        exceptionToModelErrorHandler.Handle(exception, ModelState);
      }

      return View(viewModel);
    }

    /// <summary>
    /// The GET carries both role attributes, and so does the POST below.
    /// </summary>
    [AuthorizeRedirect(Roles = "EditAgents")]
    [AuthorizeRedirect(Roles = "ViewCloudStorageAccounts")]
    public ActionResult CreateCloudDeviceFromExistingCloudStorageAccount(long? id)
    {
      if (id == null)
      {
        return BadRequest();
      }

      agent agent = db.agents.Find(id);
      if (agent == null)
      {
        return NotFound();
      }

      if (!userService.IsAgentAccessible(agent.AgentId))
      {
        return Unauthorized();
      }

      UpdateNavigationBreadCrumb(agent);
      var viewModel = new CreateCloudDeviceFromExistingCloudStorageAccountViewModel { IsAgentConnected = agent.IsConnected };
      return View(viewModel);
    }

    [HttpPost]
    [AuthorizeRedirect(Roles = "EditAgents")]
    [AuthorizeRedirect(Roles = "ViewCloudStorageAccounts")]
    [ValidateAntiForgeryToken]
    public ActionResult CreateCloudDeviceFromExistingCloudStorageAccount(long? id, CreateCloudDeviceFromExistingCloudStorageAccountViewModel viewModel, string backButton, string nextButton, string testConnectionButton, string saveButton)
    {
      try
      {
        if (id == null)
        {
          return BadRequest();
        }

        agent agent = db.agents.Find(id);

        if (agent == null)
        {
          return NotFound();
        }

        if (!userService.IsAgentAccessible(agent.AgentId))
        {
          return Unauthorized();
        }

        // HTML helpers prefer a ModelState value to the model's own value, so the posted step
        // index is removed. Otherwise, after "next" moves the step from 1 to 2, the page would
        // still render step 1.
        ModelState.Remove("CurrentStepIndex");
        UpdateNavigationBreadCrumb(agent);

        string userName = userProvider.GetName();

        // Once an account is chosen, a user without the EditStorageServers role may only use an
        // account whose owner name matches their own, ignoring case; "Admin" and "admin" match.
        if (viewModel.CloudStorageAccountId != null)
        {
          string cloudStorageAccountUserName = cloudStorageAccountService.GetUserNameForCloudStorageAccount(viewModel.CloudStorageAccountId.Value);

          if (!User.IsInRole("EditStorageServers") && !string.Equals(cloudStorageAccountUserName, userName, StringComparison.OrdinalIgnoreCase))
          {
            return Unauthorized();
          }
          
          // The server address, port and user name are overwritten from the stored account, so the
          // posted values for these fields never reach the device.
          cloud_storage_account cloudStorageAccount = cloudStorageAccountRepository.GetCloudStorageAccount(viewModel.CloudStorageAccountId.Value);

          viewModel.ServerAddress = cloudStorageAccount.StorageServer.ServerAddress;
          viewModel.ServerPort = cloudStorageAccount.StorageServer.ServerPort;
          viewModel.UserName = cloudStorageAccount.Username;
        }

        viewModel.IsAgentConnected = agent.IsConnected;

        // The device is mapped on every post, even for back or next, because the test and save
        // branches below both need it.
        var agentCloudDevice = mapper.Map<CreateCloudDeviceFromExistingCloudStorageAccountViewModel, AgentXspDevice>(viewModel);
        agentCloudDevice.AgentId = agent.AgentId;
        var agentGuid = agent.AgentGuid;

        if (!string.IsNullOrEmpty(backButton))
        {
          // Clearing ModelState drops errors from the current step so they don't appear on the
          // step being returned to.
          ModelState.Clear();
          viewModel.CurrentStepIndex--;
        }
        else if (!string.IsNullOrEmpty(nextButton))
        {
          // The step advances only when IsValidateStep accepts the next index. Otherwise control
          // falls through to the final return, which shows the current step with its errors.
          bool valid = this.IsValidateStep(viewModel, viewModel.CurrentStepIndex + 1);

          if (valid)
          {
            viewModel.CurrentStepIndex++;
            return View(viewModel);
          }
        }
        else if (!string.IsNullOrEmpty(testConnectionButton))
        {
          // Tests the connection with the account details merged above, without saving anything.
          var isDeviceConnectionEstablished = TestCloudDeviceConnection(agentGuid, agentCloudDevice);

          if (isDeviceConnectionEstablished)
          {
            viewModel.NotifyConnectionEstablishedSuccessfully = true;
          }
          else
          {
            viewModel.NotifyConnectionNotEstablished = true;
          }

          return View(viewModel);
        }
        else if (!string.IsNullOrEmpty(saveButton))
        {
          // ModelState is cleared and the whole model validated again, so the save is judged on
          // every field and not on what the earlier steps left in ModelState.
          ModelState.Clear();
          TryValidateModel(viewModel);

          if (!ModelState.IsValid)
          {
            return View(viewModel);
          }
          
          using (ManagementServiceClientProxy managementClient = managementServiceClientProxyFactory.Create())
          {
            ManagementServer.Service.BLL.AgentDevice agentDeviceAdded = managementClient.AddAgentDevice(agentGuid, agentCloudDevice);

            DatabaseConfiguration.Cache.InvalidateSets(new List<string> { "agent_xsp_devices" });

            // As in the other add paths, only AddDeviceFailed blocks the redirect to the agent's
            // devices.
            if (agentDeviceAdded.DeviceStatusType == DeviceStatusType.AddDeviceFailed)
            {
              ModelState.AddModelError(string.Empty, agentDeviceAdded.DeviceStatus);
            }
            else
            {
              TempData["NotifyDeviceCreatedSuccessfully"] = true;
              return RedirectToActionWithQueryString("Details", ControllerExtensions.ShortControllerName<AgentsController>(), new { id }, "DevicesTab");
            }
          }
        }
      }
      catch (Exception exception)
      {
        exceptionToModelErrorHandler.Handle(exception, ModelState);
      }

      return View(viewModel);
    }

    [ModelStateToTempData]
    [AuthorizeRedirect(Roles = "ViewAgentsAndGroups")]
    public ActionResult CloudDeviceDetails(long? id)
    {
      if (id == null)
      {
        return BadRequest();
      }

      // The parent agent is included for the group check, the breadcrumbs and the in-use query.
      agent_xsp_devices agentCloudDevice = db.agent_xsp_devices.Include(x => x.Agent).SingleOrDefault(x => x.AgentXspDeviceId == id);

      if (agentCloudDevice == null)
      {
        return NotFound();
      }

      if (!userService.IsGroupAccessible(agentCloudDevice.Agent.GroupId))
      {
        return Unauthorized();
      }

      UpdateNavigationBreadCrumb(agentCloudDevice.Agent);
      UpdateNavigationBreadCrumb(agentCloudDevice);

      CloudDeviceDetailsViewModel viewModel = mapper.Map(agentCloudDevice, new CloudDeviceDetailsViewModel { User = User });

      if (TempData != null)
      {
        // The else-if chain shows at most one notice, in this order: updated, pending deletion,
        // connection established, connection not established. The last two come from the
        // TestCloudDeviceConnection action.
        if (TempData.ContainsKey("NotifyDeviceUpdatedSuccessfully") && TempData["NotifyDeviceUpdatedSuccessfully"] != null)
        {
          viewModel.NotifyDeviceUpdatedSuccessfully = true;
        }
        else if (TempData.ContainsKey("NotifyDeviceIsPendingDeletion") && TempData["NotifyDeviceIsPendingDeletion"] != null)
        {
          viewModel.NotifyDeviceIsPendingDeletion = true;
        }
        else if (TempData.ContainsKey("NotifyConnectionEstablishedSuccessfully") && TempData["NotifyConnectionEstablishedSuccessfully"] != null)
        {
          viewModel.NotifyConnectionEstablishedSuccessfully = true;
        }
        else if (TempData.ContainsKey("NotifyConnectionNotEstablished") && TempData["NotifyConnectionNotEstablished"] != null)
        {
          viewModel.NotifyConnectionNotEstablished = true;
        }
      }

      // DeviceTypes.XSP selects cloud devices in the in-use query, mirroring DeviceTypes.Network
      // on the network details page.
      viewModel.IsDeviceInUse = IsDeviceInUse(agentCloudDevice.Agent.AgentGuid, agentCloudDevice.Name, DeviceTypes.XSP);
      return View(viewModel);
    }

    [AuthorizeRedirect(Roles = "ViewAgentsAndGroups")]
    public ActionResult TestCloudDeviceConnection(long? id)
    {
      if (id == null)
      {
        return BadRequest();
      }

      agent_xsp_devices agentCloudDevice = db.agent_xsp_devices.Include(x => x.Agent).SingleOrDefault(x => x.AgentXspDeviceId == id);

      if (agentCloudDevice == null)
      {
        return NotFound();
      }

      if (!userService.IsGroupAccessible(agentCloudDevice.Agent.GroupId))
      {
        return Unauthorized();
      }

      var agentGuid = agentCloudDevice.Agent.AgentGuid;
      // The payload comes from the stored row, so the test uses the saved settings, including the
      // stored password.
      var agentCloudDeviceToTestConnection = mapper.Map<agent_xsp_devices, AgentXspDevice>(agentCloudDevice);

      var isDeviceConnectionEstablished = TestCloudDeviceConnection(agentGuid, agentCloudDeviceToTestConnection);

      if (isDeviceConnectionEstablished)
      {
        TempData["NotifyConnectionEstablishedSuccessfully"] = true;
      }
      else
      {
        TempData["NotifyConnectionNotEstablished"] = true;
      }

      return RedirectToActionWithQueryString("CloudDeviceDetails", ControllerExtensions.ShortControllerName<AgentsController>(), new { id });
    }

    [AuthorizeRedirect(Roles = "EditAgents")]
    public ActionResult EditCloudDevice(long? id)
    {
      if (id == null)
      {
        return BadRequest();
      }

      agent_xsp_devices agentCloudDevice = db.agent_xsp_devices.Include(x => x.Agent).SingleOrDefault(x => x.AgentXspDeviceId == id);

      if (agentCloudDevice == null)
      {
        return NotFound();
      }

      if (!userService.IsAgentAccessible(agentCloudDevice.AgentId))
      {
        return Unauthorized();
      }

      UpdateNavigationBreadCrumb(agentCloudDevice.Agent);
      UpdateNavigationBreadCrumb(agentCloudDevice);

      EditCloudDeviceViewModel viewModel = mapper.Map<agent_xsp_devices, EditCloudDeviceViewModel>(agentCloudDevice);
      return View(viewModel);
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    [AuthorizeRedirect(Roles = "EditAgents")]
    public ActionResult EditCloudDevice(long? id, EditCloudDeviceViewModel viewModel, string testConnectionButton, string saveButton, string emptyTemporaryFilesFolderButton)
    {
      try
      {
        // A null id finds no device, so the NotFound branch covers it and id.Value further down
        // always has a value.
        agent_xsp_devices agentCloudDevice = db.agent_xsp_devices.Include(x => x.Agent).SingleOrDefault(x => x.AgentXspDeviceId == id);

        if (agentCloudDevice == null)
        {
          return NotFound();
        }

        UpdateNavigationBreadCrumb(agentCloudDevice.Agent);
        UpdateNavigationBreadCrumb(agentCloudDevice);

        // With bandwidth limiting off, the posted maximum is replaced by the stored
        // BandwidthValue, so turning the limit off does not lose the value that was set before.
        if (!viewModel.LimitNetworkBandwidth)
        {
          viewModel.MaximumNetworkBandwidthInKilobytesPerSecond = agentCloudDevice.BandwidthValue;
        }

        // A blank password is allowed only when Windows credentials are not used; the blank is
        // then replaced with the stored password before the update.
        if (!viewModel.UseWindowsCredentials && string.IsNullOrEmpty(viewModel.Password))
        {
          ModelState.Remove("Password");
        }

        // A missing encryption key is accepted only when the logon password is not used as the
        // key.
        if (!viewModel.UseLogonPasswordAsEncryptionKey && viewModel.EncryptionKey == null)
        {
          ModelState.Remove("EncryptionKey");
        }

        // The connection flag and AgentId come from the database before the validity check, so the
        // form shown again after errors has them.
        viewModel.IsAgentConnected = agentCloudDevice.Agent.IsConnected;
        viewModel.AgentId = agentCloudDevice.AgentId;

        if (!ModelState.IsValid)
        {
          return View(viewModel);
        }

        if (!userService.IsAgentAccessible(agentCloudDevice.AgentId))
        {
          return Unauthorized();
        }

        var agentGuid = agentCloudDevice.Agent.AgentGuid;

        using (ManagementServiceClientProxy managementClient = managementServiceClientProxyFactory.Create())
        {
          var agentCloudDeviceToUpdate = mapper.Map<EditCloudDeviceViewModel, AgentXspDevice>(viewModel);
          agentCloudDeviceToUpdate.AgentId = agentCloudDevice.AgentId;
          agentCloudDeviceToUpdate.AgentDeviceId = id.Value;

          // As for network devices, a posted name is applied only while the device is still
          // AddDevicePending.
          if (agentCloudDevice.DeviceStatusType != DeviceStatusType.AddDevicePending)
          {
            agentCloudDeviceToUpdate.Name = agentCloudDevice.Name;
          }

          if (string.IsNullOrEmpty(viewModel.Password))
          {
            agentCloudDeviceToUpdate.Password = agentCloudDevice.Password;
          }

          // The test uses the merged update payload, with the stored password filled in, and saves
          // nothing.
          if (!string.IsNullOrEmpty(testConnectionButton))
          {
            var isDeviceConnectionEstablished = TestCloudDeviceConnection(agentGuid, agentCloudDeviceToUpdate);

            if (isDeviceConnectionEstablished)
            {
              viewModel.NotifyConnectionEstablishedSuccessfully = true;
            }
            else
            {
              viewModel.NotifyConnectionNotEstablished = true;
            }

            return View(viewModel);
          }

          // Every path except the test saves first, so the empty-folder button also applies the
          // posted settings, and a Failure status skips the emptying.
          ManagementServer.Service.BLL.AgentDevice agentDeviceUpdated = managementClient.UpdateAgentDevice(agentGuid, agentCloudDeviceToUpdate);

          DatabaseConfiguration.Cache.InvalidateSets(new List<string> { "agent_xsp_devices" });

          if (agentDeviceUpdated.DeviceStatusType == DeviceStatusType.Failure)
          {
            ModelState.AddModelError(string.Empty, agentDeviceUpdated.DeviceStatus);
          }
          else if (!string.IsNullOrEmpty(emptyTemporaryFilesFolderButton))
          {
            // The emptying result is shown on the same edit page rather than through a redirect,
            // with the service message used when it fails.
            var result = managementClient.EmptyTemporaryFilesFolder(agentGuid, agentCloudDeviceToUpdate);
            if (result.Success)
            {
              viewModel.EmptyTemporaryFilesFolderResult = "The temporary folder was emptied successfully.";
            }
            else
            {
              viewModel.EmptyTemporaryFilesFolderResult = result.Message;
            }
          }
          else
          {
            // Only a plain save reaches this redirect to the details page with the updated notice.
            TempData["NotifyDeviceUpdatedSuccessfully"] = true;
            return RedirectToActionWithQueryString("CloudDeviceDetails", ControllerExtensions.ShortControllerName<AgentsController>(), new { id });
          }
        }
      }
      catch (Exception exception)
      {
        exceptionToModelErrorHandler.Handle(exception, ModelState);
      }

      return View(viewModel);
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    [ModelStateToTempData]
    [AuthorizeRedirect(Roles = "EditAgents")]
    public ActionResult DeleteCloudDevice(long? id, CloudDeviceDetailsViewModel viewModel)
    {
      try
      {
        if (id == null)
        {
          return BadRequest();
        }

        agent_xsp_devices agentCloudDevice = db.agent_xsp_devices.Include(x => x.Agent).SingleOrDefault(x => x.AgentXspDeviceId == id);

        if (agentCloudDevice == null)
        {
          return NotFound();
        }

        // As with network devices, only the route id matters: ModelState is cleared and the posted
        // model is overwritten from the stored row.
        ModelState.Clear();

        mapper.Map(agentCloudDevice, viewModel);

        if (!userService.IsAgentAccessible(agentCloudDevice.AgentId))
        {
          return Unauthorized();
        }

        var agentGuid = agentCloudDevice.Agent.AgentGuid;

        if (IsDeviceInUse(agentGuid, agentCloudDevice.Name, DeviceTypes.XSP))
        {
          return BadRequest(Resources.Resources.TheDeviceCannotBeDeletedBecauseItsCurrentlyBeingUsedAsATargetDestinationForAJob);
        }

        using (ManagementServiceClientProxy managementClient = managementServiceClientProxyFactory.Create())
        {
          var agentCloudDeviceToDelete = mapper.Map<agent_xsp_devices, AgentXspDevice>(agentCloudDevice); ;
          ManagementServer.Service.BLL.AgentDevice agentDeviceDeleted = managementClient.DeleteAgentDevice(agentGuid, agentCloudDeviceToDelete);

          DatabaseConfiguration.Cache.InvalidateSets(new List<string> { "agent_xsp_devices" });

          // A null return means the device was removed, so the user goes to the agent's devices;
          // otherwise the details page shows the pending-deletion notice.
          if (agentDeviceDeleted == null)
          {
            TempData["NotifyDeviceDeletedSuccessfully"] = true;
            return RedirectToActionWithQueryString("Details", ControllerExtensions.ShortControllerName<AgentsController>(), new { id = agentCloudDevice.Agent.AgentId }, "DevicesTab");
          }
          else
          {
            TempData["NotifyDeviceIsPendingDeletion"] = true;
          }
        }
      }
      catch (Exception exception)
      {
        exceptionToModelErrorHandler.Handle(exception, ModelState);
      }

      // Reached after a pending deletion or a caught exception, and returns to the cloud device
      // details.
      return RedirectToActionWithQueryString("CloudDeviceDetails", new { id });
    }

    /// <summary>
    /// Opens its own proxy for the single query. deviceType takes a DeviceTypes value, and the
    /// fixed true argument is passed as it stands.
    /// </summary>
    private bool IsDeviceInUse(Guid agentGuid, string deviceName, int deviceType)
    {
      using (ManagementServiceClientProxy managementClientProxy = managementServiceClientProxyFactory.Create())
      {
        return managementClientProxy.IsDeviceInUse(agentGuid, true, deviceName, deviceType);
      }
    }

    /// <summary>
    /// Returns only the IsValid part of the test result. Proxy exceptions are not caught here:
    /// inside a caller's try block they become model errors, and from the GET
    /// TestCloudDeviceConnection action they propagate.
    /// </summary>
    private bool TestCloudDeviceConnection(Guid agentGuid, AgentXspDevice device)
    {
      using (ManagementServiceClientProxy managementClient = managementServiceClientProxyFactory.Create())
      {
        return managementClient.TestDeviceConnection(agentGuid, device).IsValid;
      }
    }

    /// <summary>
    /// Runs the action when the query parameter reads as true, then sets viewModel.NewUrl to the
    /// full display URL with that one parameter removed. For example, the query
    /// "?NotifyDeviceCreatedSuccessfully=true&amp;tab=2" becomes "?tab=2".
    /// </summary>
    private void PerformActionWhenQueryStringBoolValueIsTrue(string queryParameterName, AgentViewModel viewModel, Action action)
    {
      bool queryParamaterValue = Request.Query.GetQueryParameterValue<bool>(queryParameterName);

      if (queryParamaterValue)
      {
        action();

        UriBuilder url = new UriBuilder(this.HttpContext.Request.GetDisplayUrl());
        NameValueCollection query = HttpUtility.ParseQueryString(url.Query);
        query.Remove(queryParameterName);
        url.Query = query.ToString();
        viewModel.NewUrl = url.ToString();
      }
    }
  }
}
