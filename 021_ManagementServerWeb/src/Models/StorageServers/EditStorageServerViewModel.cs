/*
 * Edit form for a storage server: the create form's fields plus the id of the server being edited.
 */
using FluentValidation;
using FluentValidation.Results;
using FluentValidation.Validators;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace ManagementServer.Web.Models.StorageServers
{
    public class EditStorageServerViewModel : CreateStorageServerViewModel
    {
        public long StorageServerId { get; set; }
    }
}
