/*
 * Supplies the current UTC time behind an interface, so the clock can be substituted.
 */
using System;

namespace ManagementServer.Service.BLL
{
    public interface IDateTimeProvider
    {
        DateTime UtcNow { get; }
    }
}
