namespace LogTransforms
{
    /// <summary>
    /// Log entry kind for warnings; every field comes from LogXmlBase.
    /// </summary>
    public class LogWarning : LogXmlBase
    {
    }
}
