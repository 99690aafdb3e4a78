/*
 * Log file formats: plain text, summary or details.
 */
namespace ManagementServer.Common
{
    public enum LogFileType
    {
        PlainText,
        Summary,
        Details
    }
}
