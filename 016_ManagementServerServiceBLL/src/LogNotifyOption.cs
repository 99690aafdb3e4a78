/*
 * When a log notification is sent, ranging from message errors or warnings up to always.
 */
namespace ManagementServer.Service.BLL
{
    public enum LogNotifyOption : byte
    {
        NotifyIfMessageErrorsorWarnings = 0,
        NotifyIfErrorsOrWarnings,
        NotifyIfErrors,
        NotifyAlways
    }
}
