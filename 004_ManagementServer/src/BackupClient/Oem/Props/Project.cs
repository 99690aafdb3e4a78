/*
 * Describes the MSBuild property sheet for XmlSerializer. Public fields map to elements or
 * attributes, arrays marked XmlElement become repeated sibling elements, and fields left null are
 * left out of the written XML. OEM_ and toolkit settings go in ProjectPropertyGroup, include and
 * library paths in ProjectItemDefinitionGroup, and user macros in the ItemGroup list.
 */
using System.Xml.Serialization;

namespace BackupClient.Oem.Props
{
    // The MSBuild property sheet (OEM.props) that OemFactory writes for the native projects.
    [XmlRoot("Project", Namespace = "http://schemas.microsoft.com/developer/msbuild/2003")]
    public class Project
    {
        [XmlAttribute] public string ToolsVersion;
        [XmlAttribute] public string TreatAsLocalProperty;
        /// <summary>
        /// Each entry is written as its own ImportGroup element with no wrapper; only its Label
        /// attribute is modelled.
        /// </summary>
        [XmlElement("ImportGroup")] public ProjectImportGroup[] ImportGroup;
        [XmlElement("PropertyGroup")] public ProjectPropertyGroup[] PropertyGroup;
        [XmlElement("ItemDefinitionGroup")] public ProjectItemDefinitionGroup[] ItemDefinitionGroup;
        /// <summary>
        /// XmlArray puts every macro under one ItemGroup element as a BuildMacro child, unlike the
        /// flat repeated groups above.
        /// </summary>
        [XmlArray("ItemGroup"), XmlArrayItem("BuildMacro")] public ProjectItemGroupBuildMacro[] ItemGroup;
    }

    public class ProjectImportGroup
    {
        [XmlAttribute] public string Label;
    }

    public class ProjectPropertyGroup
    {
        [XmlAttribute] public string Label;
        /// <summary>
        /// Fields without attributes become child elements named after the field and are written in
        /// declaration order; a null field produces no element.
        /// </summary>
        public string RunCodeAnalysis;
        public string OEM_AlsaNixDir;
        public string OEM_MfgLong;
        public string OEM_MfgShort;
        public string OEM_MfgShort_NS;
        public string OEM_ProductName;
        public string OEM_ProductName_NS;
        public string OEM_ProductDir;
        public string OEM_VersionMajor;
        public string OEM_VersionMinor;
        public string OEM_BuildNumber;
        public string OEM_RevisionNumber;
        public string OEM_Prefix;
        public string OEM_GUIName;
        public string OEM_TrayName;
        public string OEM_EngineName;
        public string OEM_OutputDir;
        public string OEM_IntDir;
        public string OEM_LibDir;
        public string OEM_ResourceDir;
        public string OEM_GuidDir;
        public string OEM_ConfigDir;
        public string OEM_CertFile;
        public string OEM_CertPassword;
        public string OEM_CertDescription;
        public string OEM_CertUrl;
        public string OEM_Id;
        public string OEM_Copyright;
        public string OEM_VirtualDiskMountServiceName;
        public string MfcFlatVersionNumber;
        public string XtremeToolkitProVersionNumber;
        public string XtremeToolkitProDir;
        public string XtremeToolkitProIncludeDir;
        public string XtremeToolkitProLibDir;
        public string XtremeToolkitProMfcFlatVersionNumber;
        public string XtremeToolkitProLibWin32Dir;
        public string XtremeToolkitProLibX64Dir;
        public string OutDir;
        public string IntDir;
    }

    public class ProjectItemDefinitionGroup
    {
        /// <summary>
        /// Written as the Condition attribute, so MSBuild applies this group only where the
        /// condition holds.
        /// </summary>
        [XmlAttribute] public string Condition;
        /// <summary>
        /// Compiler, resource-compiler and linker settings each become repeated child elements
        /// carrying a single path or definition string.
        /// </summary>
        [XmlElement("ClCompile")] public ProjectItemDefinitionGroupClCompile[] ClCompile;
        [XmlElement("ResourceCompile")] public ProjectItemDefinitionGroupResourceCompile[] ResourceCompile;
        [XmlElement("Link")] public ProjectItemDefinitionGroupLink[] Link;
    }

    public class ProjectItemDefinitionGroupClCompile
    {
        public string AdditionalIncludeDirectories;
        public string PreprocessorDefinitions;
    }

    public class ProjectItemDefinitionGroupResourceCompile
    {
        public string AdditionalIncludeDirectories;
    }

    public class ProjectItemDefinitionGroupLink
    {
        public string AdditionalLibraryDirectories;
    }

    /// <summary>A user macro the project settings can use: &lt;BuildMacro Include="name"&gt;&lt;Value&gt;value&lt;/Value&gt;.</summary>
    public class ProjectItemGroupBuildMacro
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create macros while
        /// reading.
        /// </summary>
        public ProjectItemGroupBuildMacro()
        {
        }

        public ProjectItemGroupBuildMacro(string include, string value)
        {
            Include = include;
            Value = value;
        }

        [XmlAttribute] public string Include;
        public string Value;
    }
}
