/*
 * Declares the _Imports type, whose only member, Execute, does nothing.
 */
namespace ManagementServer.Web.Razor;

public class _Imports
{
    protected void Execute() { }
}
