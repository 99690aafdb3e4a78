namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// Names of the editor templates that [UIHint] attributes pick.
    /// </summary>
    public static class UIHints
    {
        public const string YesNo = nameof(YesNo);
    }
}
