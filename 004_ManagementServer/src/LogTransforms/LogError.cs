/*
 * Log entry kind for errors; every field comes from LogXmlBase.
 */
namespace LogTransforms
{
    public class LogError : LogXmlBase
    {
    }
}
