using System.Xml.Serialization;

namespace BackupClient.Oem.target
{
    /// <summary>The MSBuild file (OEM.properties, OEM.target) of property groups that OemFactory writes for the managed projects.</summary>
    [XmlRoot("Project", Namespace = "http://schemas.microsoft.com/developer/msbuild/2003")]
    public class Project
    {
        [XmlElement("PropertyGroup")] public ProjectPropertyGroup[] Items;
    }
}
