/*
 * Serves the storage server page and the storage server groups that the current user may see. The
 * landing page reports whether a storage server record exists and, if so, the host of its URL.
 * Both exports fetch the user's groups and strip paging so the grid's filters and sorts apply to
 * the whole list. They fall back to ordering by name when no sort is given. Each group view or
 * edit first loads the single storage server, answers 404 if there is none, then asks the user
 * service whether the group is accessible on that server. Only after that check is the group
 * loaded or updated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoMapper;
using CsvHelper;
using iText.Kernel.Colors;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Borders;
using iText.Layout.Element;
using Kendo.Mvc.Extensions;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Models.StorageServer;
using ManagementServer.Web.ExceptionHandling;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNetCore.Mvc;

namespace ManagementServer.Web.Controllers
{
    public class StorageServerController : BaseController
    {
        private readonly IMapper mapper;
        private readonly IUserProvider userProvider;
        private readonly UserService userService;
        private readonly IStorageServerRepository storageServerRepository;
        private readonly StorageServerGroupRepository storageServerGroupRepository;
        private readonly ExceptionToModelErrorHandler exceptionToModelErrorHandler;

        public StorageServerController(
            IMapper mapper,
            IUserProvider userProvider,
            UserService userService,
            IStorageServerRepository storageServerRepository,
            StorageServerGroupRepository storageServerGroupRepository,
            ExceptionToModelErrorHandler exceptionToModelErrorHandler)
        {
            this.mapper = mapper;
            this.userProvider = userProvider;
            this.userService = userService;
            this.storageServerRepository = storageServerRepository;
            this.storageServerGroupRepository = storageServerGroupRepository;
            this.exceptionToModelErrorHandler = exceptionToModelErrorHandler;
        }

        [AuthorizeRedirect(Roles = "ViewStorageServerGroups")]
        public ActionResult Index()
        {
            // The repository is asked for one storage server with no key; a null result leaves the
            // view model at its defaults, so the view sees StorageServerExists false.
            storage_server storageServer = storageServerRepository.GetStorageServer();

            StorageServerViewModel viewModel = new StorageServerViewModel();
            if (storageServer != null)
            {
                viewModel.StorageServerId = storageServer.StorageServerId;
                viewModel.StorageServerExists = true;

                // The Uri constructor throws when Url is not an absolute URI, so a stored value
                // without a scheme makes this page fail rather than show an empty host.
                var uri = new Uri(storageServer.Url);
                viewModel.StorageServerHost = uri.Host;
            }

            return View(viewModel);
        }

        [AuthorizeRedirect(Roles = "ViewStorageServerGroups")]
        public FileResult ExportToCsv([Kendo.Mvc.UI.DataSourceRequest] Kendo.Mvc.UI.DataSourceRequest request)
        {
            var identityName = userProvider.GetName();

            // Zeroing page and page size makes ToDataSourceResult skip paging, so the file holds
            // every row that passes the grid's filters, not just the page on screen.
            request.Page = 0;
            request.PageSize = 0;

            // ToList brings the groups into memory before Kendo applies the request's filters and
            // sorts; Data is untyped, hence the cast back to the group sequence.
            var items = (this.storageServerGroupRepository.GetGroups(identityName).ToList().ToDataSourceResult(request).Data) as IEnumerable<StorageServerGroup>;

            // With no sort from the grid, rows come out alphabetically by Name instead of in
            // repository order.
            if (!request.Sorts.Any())
            {
                items = items.OrderBy(x => x.Name);
            }

            using (var memoryStream = new MemoryStream())
            {
                // Disposing the writer at the end of this block pushes its buffered text into
                // memoryStream, which is why the bytes are read only after it.
                using (var streamWriter = new StreamWriter(memoryStream))
                {
                    items.SaveAsCsv(streamWriter);
                }
                memoryStream.Flush();

                return File(memoryStream.ToArray(), "text/csv", "StorageServerGroups.csv");
            }
        }

        [AuthorizeRedirect(Roles = "ViewStorageServerGroups")]
        public FileResult ExportToPdf([Kendo.Mvc.UI.DataSourceRequest] Kendo.Mvc.UI.DataSourceRequest request)
        {
            var identityName = userProvider.GetName();

            request.Page = 0;
            request.PageSize = 0;

            var items = (this.storageServerGroupRepository.GetGroups(identityName).ToList().ToDataSourceResult(request).Data) as IEnumerable<StorageServerGroup>;


            if (!request.Sorts.Any())
            {
                items = items.OrderBy(x => x.Name);
            }

            using (var memoryStream = new MemoryStream())
            {
                // Closing the PdfDocument finishes the file in memoryStream; ToArray still works
                // on a MemoryStream after it is closed.
                using (var pdf = new PdfDocument(new PdfWriter(memoryStream)))
                {
                    // Rotating A4 gives a landscape page, leaving more width for one column per
                    // property.
                    pdf.SetDefaultPageSize(PageSize.A4.Rotate());

                    // Each entry pairs a property (Key, read through GetValue) with its column
                    // data (Value); sorting by Index gives headers and row values one shared
                    // column order.
                    var properties = CsvExtensionMethods.GetColumns<StorageServerGroup>()
                        .OrderBy(x => x.Value.Index).ToList();

                    // The table has one column per property, so each group's cells fill exactly
                    // one row before the next row starts.
                    var table = new iText.Layout.Element.Table(properties.Count);
                    foreach (var header in properties)
                    {
                        table.AddHeaderCell(new Cell()
                            .Add(new Paragraph(header.Value.Name.WithSpaces())
                                .SetFontSize(14)
                                .SetBold())
                            .SetBackgroundColor(ColorConstants.LIGHT_GRAY));
                    }

                    // Builds a colour in the same colour space as LIGHT_GRAY with every component
                    // at 0.9, used to shade alternate rows.
                    var rgbColor = new float[3] { 0.9f, 0.9f, 0.9f };
                    var darkerLightGrayColor = Color.MakeColor(ColorConstants.LIGHT_GRAY.GetColorSpace(), rgbColor);

                    // Counting from 1 leaves the first data row plain and shades rows 2, 4, 6 and
                    // so on.
                    var rowIndex = 1;
                    foreach (var group in items)
                    {
                        // A null property value stays null through the conditional call and is
                        // replaced by an empty string below, so the cell is still added and the
                        // columns stay aligned.
                        var values = properties.Select(x => x.Key.GetValue(group)?.ToString()).ToArray();
                        for (var rowParamIndex = 0; rowParamIndex < values.Length; rowParamIndex++)
                        {
                            var cell = new Cell();
                            cell.Add(new Paragraph(values[rowParamIndex] ?? string.Empty));

                            if (rowIndex % 2 == 0)
                            {
                                cell.SetBackgroundColor(darkerLightGrayColor);
                            }

                            table.AddCell(cell);
                        }

                        rowIndex++;
                    }

                    // The same 1.2-point border is set on the table and on its header.
                    var border = new SolidBorder(1.2f);
                    table.SetBorder(border);
                    table.GetHeader().SetBorder(border);

                    // Disposing the Document lays the table out into the PDF before the outer
                    // block finishes the file.
                    using (var document = new Document(pdf))
                    {
                        document.Add(table);
                    }
                }

                memoryStream.Flush();

                return File(memoryStream.ToArray(), "application/pdf", "StorageServerGroups.pdf");
            }
        }

        [AuthorizeRedirect(Roles = "ViewStorageServerGroups")]
        public ActionResult GroupDetails(long id)
        {
            storage_server storageServer = storageServerRepository.GetStorageServer();

            if (storageServer == null)
            {
                return NotFound();
            }

            // The access check runs before the group is loaded, so an id the user may not reach
            // gives 401 even when no such group exists.
            if (!userService.IsStorageServerGroupAccessible(storageServer.StorageServerId, id))
            {
                return Unauthorized();
            }

            StorageServerGroup group = storageServerGroupRepository.GetGroup(id);

            if (group == null)
            {
                return NotFound();
            }

            // Uses the group for the navigation breadcrumb before the view is built.
            UpdateNavigationBreadCrumb(group);

            ViewStorageServerGroupViewModel viewModel = mapper.Map<StorageServerGroup, ViewStorageServerGroupViewModel>(group);

            return View(viewModel);
        }

        [AuthorizeRedirect(Roles = "EditStorageServerGroups")]
        public ActionResult EditGroup(long id)
        {
            storage_server storageServer = storageServerRepository.GetStorageServer();

            if (storageServer == null)
            {
                return NotFound();
            }

            // Same order as GroupDetails: 404 with no server, 401 when inaccessible, 404 when the
            // group is missing.
            if (!userService.IsStorageServerGroupAccessible(storageServer.StorageServerId, id))
            {
                return Unauthorized();
            }

            StorageServerGroup group = storageServerGroupRepository.GetGroup(id);

            if (group == null)
            {
                return NotFound();
            }

            UpdateNavigationBreadCrumb(group);

            EditStorageServerGroupViewModel viewModel = mapper.Map<StorageServerGroup, EditStorageServerGroupViewModel>(group);

            return View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditStorageServerGroups")]
        [ValidateAntiForgeryToken]
        public ActionResult EditGroup(long id, EditStorageServerGroupViewModel viewModel)
        {
            storage_server storageServer = storageServerRepository.GetStorageServer();

            if (storageServer == null)
            {
                return NotFound();
            }

            // Access is checked again on post, because the posted id is not bound to the one the
            // edit form was opened with.
            if (!userService.IsStorageServerGroupAccessible(storageServer.StorageServerId, id))
            {
                return Unauthorized();
            }

            if (!ModelState.IsValid)
            {
                // Invalid input redisplays the form with its errors and touches nothing.
                return View(viewModel);
            }

            try
            {
                // The group is rebuilt from the view model and handed to UpdateGroup with the
                // route id, so which group changes is set by id, not by the posted data.
                StorageServerGroup group = mapper.Map<EditStorageServerGroupViewModel, StorageServerGroup>(viewModel);

                storageServerGroupRepository.UpdateGroup(id, group);

                return RedirectToActionWithQueryString("Index");
            }
            catch (Exception e)
            {
                // A failed map or update becomes a model-state error, and control falls through to
                // show the same form again.
                exceptionToModelErrorHandler.Handle(e, ModelState);
            }

            return View(viewModel);
        }
    }
}
