namespace LogTransforms
{
    /// <summary>
    /// Log entry kind for info messages; every field comes from LogXmlBase.
    /// </summary>
    public class LogInfo : LogXmlBase
    {
    }
}
