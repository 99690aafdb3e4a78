/*
 * Declares asynchronous error processing for an exception, with or without a title.
 */
using System;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Abstractions
{
    public interface IErrorHandler
    {
        Task ProcessErrorAsync(string title, Exception ex);

        Task ProcessErrorAsync(Exception ex);
    }
}
