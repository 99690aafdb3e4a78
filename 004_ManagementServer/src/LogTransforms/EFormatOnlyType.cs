namespace LogTransforms
{
    /// <summary>
    /// Report formats XslTransformer.FormatAndDump writes; Html is the summary with its events.
    /// </summary>
    public enum EFormatOnlyType
    {
        Html,
        DetailedHtml,
        Text,
        EmailBody
    }
}
