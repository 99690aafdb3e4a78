/*
 * Edit form model for an agent that adds nothing, so it inherits every field and validation rule
 * of AgentViewModel.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel.DataAnnotations;
using FluentValidation;
using ManagementServer.Common;
using BllModels = ManagementServer.Service.BLL.Models;

namespace ManagementServer.Web.Models.Agents
{
    public class EditAgentViewModel : AgentViewModel
    {
        #region Properties
        #endregion Properties
    }
}
