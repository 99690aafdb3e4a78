/*
 * Turns an OEM description in XML into the branding files that a build and its installer read.
 * CreateFromFile and Create deserialize the XML into the OEM object graph and run ExpandMacros
 * over it. Configure calls CreateFromFile with the project directory, then writes an MSBuild
 * property sheet, two serialized target.Project files, a version resource, a C data file, a GUID
 * header, a macro include, setup.inf and setup.config, and it updates INI profiles. Nearly every
 * value is read from the first element of an XML array, so those arrays need at least one element.
 * The platform and language maps are computed once and shared by several outputs. The steps run in
 * a fixed order: Profiles is emptied, per-machine INI files are copied in, and only then is
 * config.ini read and reg.ini written.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BackupClient.Oem.Xml;
using System.Xml.Serialization;
using BackupClient.Oem.Props;
using FileSystemHelper;

namespace BackupClient.Oem
{
    public partial class OemFactory
    {
        /// <summary>
        /// Toolkit version. It is written into OEM.props as a property and into setup.config as
        /// xtreme_toolkit_version, and with its dots removed it forms xtreme_toolkit_flat_version.
        /// The toolkit directory in OEM.props spells this version literally, so that path does not
        /// follow this constant.
        /// </summary>
        private const string XtremeToolkitProVersionNumber = "18.6.0";
        /// <summary>
        /// Written into OEM.props as MfcFlatVersionNumber. setup.config writes mfc_version from its
        /// own literal, not from this constant.
        /// </summary>
        private const string MfcFlatVersionNumber = "140";
        /// <summary>
        /// Supplies the number in the vc&lt;number&gt; library folders of OEM.props, which gives
        /// vc150 for Win32 and vc150x64 for x64. The vc150 suffix in setup.config is a separate
        /// literal.
        /// </summary>
        private const string XtremeToolkitProMfcFlatVersionNumber = "150";

        /// <summary>
        /// Reads the XML file with XmlSerializer into an OEM graph. ExpandMacros runs only when
        /// projectDirectory is given; with the default null, the object comes back exactly as
        /// deserialized. A missing file or XML that does not match the OEM type raises from
        /// StreamReader or Deserialize, and the using block closes the reader in either case.
        /// </summary>
        public static Oem.Xml.OEM CreateFromFile(string oemXmlFilePath,
                                                 string projectDirectory = null)
        {
            using (StreamReader file = new StreamReader(oemXmlFilePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(OEM));
                OEM oem = (OEM)serializer.Deserialize(file);
                if (projectDirectory != null)
                {
                    ExpandMacros(oem, projectDirectory, null);
                }

                return oem;
            }
        }

        /// <summary>
        /// Parses XML held in a string. The text is encoded as UTF-8 into a MemoryStream, so the
        /// same XmlSerializer path as CreateFromFile applies. Unlike CreateFromFile, ExpandMacros
        /// always runs here, with both of its other arguments null.
        /// </summary>
        public static Oem.Xml.OEM Create(string oemXml)
        {
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(oemXml)))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(OEM));
                OEM oem = (OEM)serializer.Deserialize(stream);
                ExpandMacros(oem, null, null);

                return oem;
            }
        }

        /// <summary>
        /// Generates every OEM build and setup file for one project from the XML at oemXmlFile.
        /// projectDirectory must be non-null and must have a parent, because it roots every output
        /// path and its parent becomes OEM_AlsaNixDir. Generated text files are replaced, not
        /// merged; the INI files are written key by key through IniReader. An unknown platform or
        /// language id, a missing first array element, or an unparseable value where Parse is used
        /// stops the method partway, and the files written before that point stay in place.
        /// </summary>
        public static void Configure(string oemXmlFile,
                                     string projectDirectory)
        {
            // The project directory is passed on so that ExpandMacros runs over the data before
            // any value below is read.
            OEM oem = CreateFromFile(oemXmlFile, projectDirectory);

            // Generated files go to projectDirectory\Config and its Res and Profiles folders. The
            // GUID header goes under the source tree built just below.
            string oemDir = Path.Combine(projectDirectory, "Config");
            string propFilename = Path.Combine(oemDir, "OEM.props");
            string resDir = Path.Combine(oemDir, "Res");
            string targetFilename = Path.Combine(oemDir, "OEM.target");
            string propertiesFilename = Path.Combine(oemDir, "OEM.properties");
            string verFilename = Path.Combine(resDir, "OEMVer.rc");
            string dataFilename = Path.Combine(oemDir, "OEMData.c");
            string oemIncFilename = Path.Combine(oemDir, "sbxxcor.inc");
            string setupFilename = Path.Combine(oemDir, "setup.inf");
            string setupConfigFilename = Path.Combine(oemDir, "setup.config");
            string profilesDir = Path.Combine(oemDir, "Profiles");

            // Source\OEM\<MfgShortName>\<ProductDir> under the project, the same folders that
            // OEM_ResourceDir and OEM_GuidDir in OEM.props point at. The names are used as given,
            // spaces included, so they must be valid path segments.
            string projectSourceDir = Path.Combine(projectDirectory, "Source", "OEM", oem.Configuration[0].MfgShortName[0].name, oem.Configuration[0].ProductDir[0].name);
            string guidDir = Path.Combine(projectSourceDir, "Guid");
            string profileDir = Path.Combine(projectSourceDir, "Profiles");
            string resDir2 = Path.Combine(projectSourceDir, "Res");
            string setupDir = Path.Combine(projectSourceDir, "Setup");

            string oemGuidFilename = Path.Combine(guidDir, "Guid.h");
            // Per-product registration INI. For example, prefix "ab" gives Profiles\abreg.ini. The
            // license key is written into it as the last INI change.
            string profileFilename = Path.Combine(profilesDir, oem.Configuration[0].ProductPrefix[0].value + "reg.ini");

            // Clean up
            Directory.CreateDirectory(profilesDir);
            // Only files directly inside Profiles are deleted; subfolders such as the per-machine
            // folder read further down are kept. The CreateDirectory call before the loop lets the
            // loop run on a first run, when the folder does not exist yet.
            foreach (var file in Directory.GetFiles(profilesDir))
            {
                // File.Delete fails on read-only files, so the attribute is cleared first.
                FileSystemHelper.FileSystemHelper.RemoveReadOnlyAttribute(file);
                File.Delete(file);
            }

            // All output folders are created up front. CreateDirectory does nothing for folders
            // that already exist.
            Directory.CreateDirectory(resDir);
            Directory.CreateDirectory(guidDir);
            Directory.CreateDirectory(profileDir);
            Directory.CreateDirectory(resDir2);
            Directory.CreateDirectory(setupDir);

            // The parent of the project directory is passed to the build as OEM_AlsaNixDir. The
            // include paths below reach CommonLibs and Common through it.
            string wwwDir = Directory.GetParent(projectDirectory).FullName;
            // The _NS variants remove plain spaces, so "Acme Backup" becomes "AcmeBackup". They
            // feed the OEM_*_NS macros and preprocessor definitions in OEM.props and the _ns
            // defines in setup.config.
            string mfgShortNs = RemoveSpaces(oem.Configuration[0].MfgShortName[0].name);
            string productNameNs = RemoveSpaces(oem.Configuration[0].ProductName[0].name);

            // Object graph of the property sheet: an import group, four property groups, compile
            // and link item definitions, and one BuildMacro item per OEM_ value. Strings such as
            // $(OEM_MfgShort) are written as literal text and resolved by MSBuild when a project
            // imports the sheet. Only the UserMacros group carries values taken from the XML.
            Project projFile = new Project
            {
                ToolsVersion = "4.0",
                TreatAsLocalProperty = "RunCodeAnalysis",
                ImportGroup = new[] {
                    new ProjectImportGroup
                    {
                        // Emitted as a labelled import group with no imports.
                        Label = "PropertySheets"
                    }
                },
                PropertyGroup = new[]
                {
                    new ProjectPropertyGroup
                    {
                        // RunCodeAnalysis is forced off here. TreatAsLocalProperty on the root
                        // lets this sheet set it even when it arrives as a global property.
                        Label = "Globals",
                        RunCodeAnalysis = "False"
                    },
                    new ProjectPropertyGroup
                    {
                        Label = "UserMacros",
                        OEM_AlsaNixDir = wwwDir,
                        OEM_MfgLong = oem.Configuration[0].MfgLongName[0].name,
                        OEM_MfgShort = oem.Configuration[0].MfgShortName[0].name,
                        OEM_MfgShort_NS = mfgShortNs,
                        OEM_ProductName = oem.Configuration[0].ProductName[0].name,
                        OEM_ProductName_NS = productNameNs,
                        OEM_ProductDir = oem.Configuration[0].ProductDir[0].name,
                        OEM_VersionMajor = oem.Configuration[0].VersionMajor[0].value,
                        OEM_VersionMinor = oem.Configuration[0].VersionMinor[0].value,
                        OEM_BuildNumber = oem.Configuration[0].BuildId[0].value,
                        OEM_RevisionNumber = oem.Configuration[0].VersionRevision[0].value,
                        OEM_Prefix = oem.Configuration[0].ProductPrefix[0].value,
                        OEM_GUIName = oem.Executables[0].Gui[0].name,
                        OEM_TrayName = oem.Executables[0].Tray[0].name,
                        OEM_EngineName = oem.Executables[0].Service[0].name,
                        OEM_OutputDir = @"$(SolutionDir)Output\$(Configuration)\$(OEM_MfgShort)\$(OEM_ProductName)\Bin\$(PlatformName)",
                        OEM_IntDir = @"$(SolutionDir)Output\$(Configuration)\$(OEM_MfgShort)\$(OEM_ProductName)\Obj\$(PlatformName)",
                        OEM_LibDir = @"$(SolutionDir)Output\$(Configuration)\$(OEM_MfgShort)\$(OEM_ProductName)\Bin\$(PlatformName)",
                        OEM_ResourceDir = @"$(SolutionDir)Source\OEM\$(OEM_MfgShort)\$(OEM_ProductDir)\Res",
                        OEM_GuidDir = @"$(SolutionDir)Source\OEM\$(OEM_MfgShort)\$(OEM_ProductDir)\Guid",
                        OEM_ConfigDir = @"$(SolutionDir)Config",
                        OEM_CertFile = oem.CodeSignatureCertificate[0].File[0].value,
                        OEM_CertPassword = oem.CodeSignatureCertificate[0].Password[0].value,
                        OEM_CertDescription = oem.CodeSignatureCertificate[0].Description[0].value,
                        OEM_CertUrl = oem.CodeSignatureCertificate[0].Url[0].value,
                        OEM_Id = oem.Configuration[0].OEMId[0].value,
                        OEM_Copyright = oem.Configuration[0].Copyright[0].info,
                        OEM_VirtualDiskMountServiceName = oem.Plugins[0].virtualDiskMountServiceName,
                        MfcFlatVersionNumber = MfcFlatVersionNumber,
                        XtremeToolkitProVersionNumber = XtremeToolkitProVersionNumber,
                        XtremeToolkitProDir = @"$(SolutionDir)..\Third Party\Xtreme ToolkitPro\18.6.0",
                        XtremeToolkitProIncludeDir = @"$(XtremeToolkitProDir)\Source",
                        XtremeToolkitProLibDir = @"$(XtremeToolkitProDir)\Lib",
                        XtremeToolkitProMfcFlatVersionNumber = XtremeToolkitProMfcFlatVersionNumber,
                        XtremeToolkitProLibWin32Dir = @"$(XtremeToolkitProLibDir)\vc$(XtremeToolkitProMfcFlatVersionNumber)",
                        XtremeToolkitProLibX64Dir = @"$(XtremeToolkitProLibDir)\vc$(XtremeToolkitProMfcFlatVersionNumber)x64"
                    },
                    new ProjectPropertyGroup
                    {
                        OutDir = "$(OEM_OutputDir)\\"
                    },
                    new ProjectPropertyGroup
                    {
                        IntDir = "$(OEM_IntDir)\\$(ProjectName)\\"
                    }
                },
                ItemDefinitionGroup = new[]
                {
                    new ProjectItemDefinitionGroup
                    {
                        // Compiler settings apply to every configuration and platform. Each list
                        // ends with its own %(...) metadata, so the importing project's entries
                        // are appended, not replaced.
                        ClCompile = new[]
                        {
                            new ProjectItemDefinitionGroupClCompile
                            {
                                // OEM_AlsaNixDir is the parent of the project, so
                                // CommonLibs\SOURCE and Common are siblings of the project
                                // directory. The preprocessor list hands names, prefix, engine
                                // name and major/minor version to C++ code as macros. Only the _NS
                                // forms are free of spaces.
                                AdditionalIncludeDirectories = @"$(SolutionDir)Source\Include;$(OEM_OutputDir);$(IntDir);$(OEM_ResourceDir);$(OEM_GuidDir);$(OEM_ConfigDir);$(OEM_AlsaNixDir)\CommonLibs\SOURCE;$(OEM_AlsaNixDir)\Common;$(XtremeToolkitProIncludeDir);%(AdditionalIncludeDirectories)",
                                PreprocessorDefinitions = "OEM_MFGSHORT_NS=$(OEM_MfgShort_NS);OEM_PRODUCTNAME_NS=$(OEM_ProductName_NS);OEM_PREFIX=$(OEM_Prefix);OEM_MFGSHORT=$(OEM_MfgShort);OEM_PRODUCTNAME=$(OEM_ProductName);OEM_ENGINENAME=$(OEM_EngineName);OEM_VERSIONMAJOR=$(OEM_VersionMajor);OEM_VERSIONMINOR=$(OEM_VersionMinor);OEM_VIRTUALDISKMONTSERVICENAME=$(OEM_VirtualDiskMountServiceName);%(PreprocessorDefinitions)"
                            }
                        },
                        ResourceCompile = new[]
                        {
                            new ProjectItemDefinitionGroupResourceCompile
                            {
                                // The resource compiler include list runs from the folder above
                                // the solution through the product folder, the manufacturer folder
                                // and Source\OEM to Config. A header in the product folder is
                                // therefore found before one of the same name higher up.
                                AdditionalIncludeDirectories = @"$(SolutionDir)..\;$(SolutionDir)Source\OEM\$(OEM_MfgShort)\$(OEM_ProductDir);$(SolutionDir)Source\OEM\$(OEM_MfgShort);$(SolutionDir)Source\OEM;$(SolutionDir)Config;%(AdditionalIncludeDirectories)"
                            }
                        }
                    },
                    new ProjectItemDefinitionGroup
                    {
                        Condition = "'$(Platform)'=='Win32'",
                        Link = new[]
                        {
                            new ProjectItemDefinitionGroupLink
                            {
                                // The Condition on Platform picks the library folder: Win32 links
                                // against vc150 and x64 against vc150x64 under the toolkit's Lib
                                // folder.
                                AdditionalLibraryDirectories = @"$(XtremeToolkitProLibWin32Dir);%(AdditionalLibraryDirectories)"
                            }
                        }
                    },
                    new ProjectItemDefinitionGroup
                    {
                        Condition = "'$(Platform)'=='x64'",
                        Link = new[]
                        {
                            new ProjectItemDefinitionGroupLink
                            {
                                AdditionalLibraryDirectories = @"$(XtremeToolkitProLibX64Dir);%(AdditionalLibraryDirectories)"
                            }
                        }
                    }
                },
                ItemGroup = new[]
                {
                    new ProjectItemGroupBuildMacro("OEM_AlsaNixDir", "$(OEM_AlsaNixDir)"),
                    new ProjectItemGroupBuildMacro("OEM_MfgLong", "$(OEM_MfgLong)"),
                    new ProjectItemGroupBuildMacro("OEM_MfgShort", "$(OEM_MfgShort)"),
                    new ProjectItemGroupBuildMacro("OEM_MfgShort_NS", "$(OEM_MfgShort_NS)"),
                    new ProjectItemGroupBuildMacro("OEM_ProductName", "$(OEM_ProductName)"),
                    new ProjectItemGroupBuildMacro("OEM_ProductName_NS", "$(OEM_ProductName_NS)"),
                    new ProjectItemGroupBuildMacro("OEM_ProductDir", "$(OEM_ProductDir)"),
                    new ProjectItemGroupBuildMacro("OEM_VersionMajor", "$(OEM_VersionMajor)"),
                    new ProjectItemGroupBuildMacro("OEM_VersionMinor", "$(OEM_VersionMinor)"),
                    new ProjectItemGroupBuildMacro("OEM_BuildNumber", "$(OEM_BuildNumber)"),
                    new ProjectItemGroupBuildMacro("OEM_RevisionNumber", "$(OEM_RevisionNumber)"),
                    new ProjectItemGroupBuildMacro("OEM_Prefix", "$(OEM_Prefix)"),
                    new ProjectItemGroupBuildMacro("OEM_GUIName", "$(OEM_GUIName)"),
                    new ProjectItemGroupBuildMacro("OEM_TrayName", "$(OEM_TrayName)"),
                    new ProjectItemGroupBuildMacro("OEM_EngineName", "$(OEM_EngineName)"),
                    new ProjectItemGroupBuildMacro("OEM_OutputDir", "$(OEM_OutputDir)"),
                    new ProjectItemGroupBuildMacro("OEM_IntDir", "$(OEM_IntDir)"),
                    new ProjectItemGroupBuildMacro("OEM_LibDir", "$(OEM_LibDir)"),
                    new ProjectItemGroupBuildMacro("OEM_ResourceDir", "$(OEM_ResourceDir)"),
                    new ProjectItemGroupBuildMacro("OEM_GuidDir", "$(OEM_GuidDir)"),
                    new ProjectItemGroupBuildMacro("OEM_ConfigDir", "$(OEM_ConfigDir)"),
                    new ProjectItemGroupBuildMacro("OEM_Msi", "$(OEM_Msi)"),
                    new ProjectItemGroupBuildMacro("OEM_CertFile", "$(OEM_CertFile)"),
                    new ProjectItemGroupBuildMacro("OEM_CertPassword", "$(OEM_CertPassword)"),
                    new ProjectItemGroupBuildMacro("OEM_CertDescription", "$(OEM_CertDescription)"),
                    new ProjectItemGroupBuildMacro("OEM_CertUrl", "$(OEM_CertUrl)"),
                    new ProjectItemGroupBuildMacro("OEM_Id", "$(OEM_Id)")
                }
            };

            // The empty prefix makes the MSBuild 2003 namespace the default xmlns on the root,
            // which MSBuild expects for a ToolsVersion 4.0 file. Passing this set also keeps
            // XmlSerializer from adding its xsi and xsd declarations.
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "http://schemas.microsoft.com/developer/msbuild/2003");
            XmlSerializer xs = new XmlSerializer(typeof(Project));
            // Opened with append false and Encoding.UTF8, so the file is replaced and starts with
            // a UTF-8 byte order mark.
            using (TextWriter writer = new StreamWriter(propFilename, false, Encoding.UTF8))
            {
                xs.Serialize(writer, projFile, ns);
                writer.Close();
            }

            // One target.Project object serves two files. OEM.properties is serialized while only
            // slot 0 is filled; then slots 1 to 3 are filled and the same object is written as
            // OEM.target. Moving the slot 1–3 assignments above the first Serialize would also put
            // the platform paths into OEM.properties.
            BackupClient.Oem.target.Project targetFile = new target.Project();
            // Four slots: identity values, the 32-bit paths, the x64 paths, and the
            // intermediate-path alias.
            target.ProjectPropertyGroup[] targetGroups = new target.ProjectPropertyGroup[4];
            targetFile.Items = targetGroups;
            // Slot 0 holds the identity values shared by both files: prefix, product and
            // manufacturer names, and the build and revision numbers.
            targetGroups[0] = new target.ProjectPropertyGroup
            {
                OEM_Prefix = oem.Configuration[0].ProductPrefix[0].value,
                OEM_ProductName = oem.Configuration[0].ProductName[0].name,
                OEM_MfgLong = oem.Configuration[0].MfgLongName[0].name,
                OEM_MfgShort = oem.Configuration[0].MfgShortName[0].name,
                OEM_BuildNumber = oem.Configuration[0].BuildId[0].value,
                OEM_RevisionNumber = oem.Configuration[0].VersionRevision[0].value
            };

            // xs now serializes target.Project and is reused for OEM.target below. No namespace
            // set is passed, so these files carry XmlSerializer's default namespace declarations.
            xs = new XmlSerializer(typeof(target.Project));
            // The default StreamWriter encoding is UTF-8 without a byte order mark, unlike
            // OEM.props.
            using (TextWriter writer = new StreamWriter(propertiesFilename))
            {
                xs.Serialize(writer, targetFile);
                writer.Close();
            }

            // x86 and x64 each get their own Obj and Bin folders under
            // Output\<Configuration>\<MfgShort>\<ProductName>. The 32-bit group matches Platform
            // 'x86' but uses Win32 folder names.
            targetGroups[1] = new target.ProjectPropertyGroup
            {
                Condition = @"'$(Platform)' == 'x86'",
                BaseIntermediateOutputPath = @"$(SolutionDir)Output\$(Configuration)\$(OEM_MfgShort)\$(OEM_ProductName)\Obj\Win32",
                OutputPath = @"$(SolutionDir)Output\$(Configuration)\$(OEM_MfgShort)\$(OEM_ProductName)\Bin\Win32"
            };
            targetGroups[2] = new target.ProjectPropertyGroup
            {
                Condition = @"'$(Platform)' == 'x64'",
                BaseIntermediateOutputPath = @"$(SolutionDir)Output\$(Configuration)\$(OEM_MfgShort)\$(OEM_ProductName)\Obj\x64",
                OutputPath = @"$(SolutionDir)Output\$(Configuration)\$(OEM_MfgShort)\$(OEM_ProductName)\Bin\x64"
            };
            // This group has no condition, so it is evaluated after whichever platform group
            // matched. It makes IntermediateOutputPath equal to that group's
            // BaseIntermediateOutputPath.
            targetGroups[3] = new target.ProjectPropertyGroup
            {
                IntermediateOutputPath = "$(BaseIntermediateOutputPath)"
            };

            // Same serializer and object as OEM.properties, now holding all four groups.
            using (TextWriter writer = new StreamWriter(targetFilename))
            {
                xs.Serialize(writer, targetFile);
                writer.Close();
            }

            // Version resource script Res\OEMVer.rc. FILEVERSION is major,minor,build and
            // PRODUCTVERSION has only major,minor. With major 3, minor 2 and build 100, the lines
            // read FILEVERSION 3,2,100 and PRODUCTVERSION 3,2, and the ProductVersion string
            // becomes "3.2.100". These fields must be numeric for the resource compiler.
            using (StreamWriter verFile = File.CreateText(verFilename))
            {
                verFile.WriteLine("VS_VERSION_INFO VERSIONINFO");
                verFile.WriteLine(" FILEVERSION    {0},{1},{2}",
                    oem.Configuration[0].VersionMajor[0].value,
                    oem.Configuration[0].VersionMinor[0].value,
                    oem.Configuration[0].BuildId[0].value);
                verFile.WriteLine(" PRODUCTVERSION {0},{1}",
                    oem.Configuration[0].VersionMajor[0].value,
                    oem.Configuration[0].VersionMinor[0].value);
                verFile.WriteLine(" FILEFLAGSMASK 0x3fL");
                // The #ifdef block is left for the resource compiler, so debug builds get
                // FILEFLAGS 0x1L and all others 0x0L.
                verFile.WriteLine("#ifdef _DEBUG");
                verFile.WriteLine(" FILEFLAGS 0x1L");
                verFile.WriteLine("#else");
                verFile.WriteLine(" FILEFLAGS 0x0L");
                verFile.WriteLine("#endif");
                verFile.WriteLine(" FILEOS 0x40004L");
                verFile.WriteLine(" FILETYPE 0x1L");
                verFile.WriteLine(" FILESUBTYPE 0x0L");
                verFile.WriteLine("BEGIN");
                verFile.WriteLine("    BLOCK \"StringFileInfo\"");
                verFile.WriteLine("    BEGIN");
                verFile.WriteLine("        BLOCK \"040904b0\"");
                verFile.WriteLine("        BEGIN");
                verFile.WriteLine("            VALUE \"CompanyName\",     \"{0}\"", oem.Configuration[0].MfgLongName[0].name);
                // VERINFO_DESC sits outside the quotes, so the resource compiler concatenates it
                // with the product name. It must therefore be defined wherever this script is
                // compiled.
                verFile.WriteLine("            VALUE \"FileDescription\", \"{0} \" VERINFO_DESC", oem.Configuration[0].ProductName[0].name);
                // The FileVersion string holds the build id alone, unlike the numeric FILEVERSION
                // above.
                verFile.WriteLine("            VALUE \"FileVersion\",     \"{0}\"", oem.Configuration[0].BuildId[0].value);
                verFile.WriteLine("            VALUE \"InternalName\",    \"{0}\"", oem.Configuration[0].ProductName[0].name);
                verFile.WriteLine("            VALUE \"LegalCopyright\",  \"{0}\"", oem.Configuration[0].Copyright[0].info);
                verFile.WriteLine("            VALUE \"ProductName\",     \"{0}\"", oem.Configuration[0].ProductName[0].name);
                verFile.WriteLine("            VALUE \"ProductVersion\",  \"{0}.{1}.{2}\"",
                    oem.Configuration[0].VersionMajor[0].value,
                    oem.Configuration[0].VersionMinor[0].value,
                    oem.Configuration[0].BuildId[0].value);
                verFile.WriteLine("        END");
                verFile.WriteLine("    END");
                verFile.WriteLine("    BLOCK \"VarFileInfo\"");
                verFile.WriteLine("    BEGIN");
                verFile.WriteLine("        VALUE \"Translation\", 0x409, 1200");
                verFile.WriteLine("    END");
                verFile.WriteLine("END");
                verFile.Flush();
                verFile.Close();
            }

            // Platform ids become bits: w32 adds nothing, w64 sets bit 0 and ppc sets bit 1. Ids
            // are matched exactly and case-sensitively. Any other id throws after the property
            // sheets and version resource are written but before OEMData.c and the later files.
            Int64 platMap = 0;
            foreach (var p in oem.Platforms)
            {
                switch (p.id)
                {
                    case "w32":
                        platMap |= (0 << 0);
                        break;
                    case "w64":
                        platMap |= (1 << 0);
                        break;
                    // ppc is accepted and recorded, but the mask that follows clears bit 1 again.
                    // For example, w32, w64 and ppc together give 0|1|2 = 3, and 3 & 0x01 = 1,
                    // printed as 0x00000001. w32 alone gives 0x00000000.
                    case "ppc":
                        platMap |= (1 << 1);
                        break;
                    default:
                        throw new Exception("Unrecognized platform: " + p.id);
                }
            }

            // Throw out PPC if it exists
            platMap &= 0x01;

            // Each flag stays "no" unless its id appears in Languages. The flags choose the
            // [languages] entries of setup.inf and the lng_ defines of setup.config.
            string lngENU = "no";
            string lngDEU = "no";
            string lngESN = "no";
            string lngFRA = "no";
            string lngITA = "no";
            string lngJPN = "no";
            string lngPOR = "no";
            string lngCHS = "no";
            string lngCHT = "no";
            string lngKOR = "no";
            string lngRUS = "no";
            string lngTUR = "no";
            // Each language ORs a fixed code into langMap: ENU 0, FRA 1, DEU 2, ITA 3, ESN 4, JPN
            // 5, KOR 6, CHS 7, CHT 8, RUS 9, POR 10, TUR 11. With one language the map is that
            // code, so JPN alone gives 0x00000005; with several languages their codes are ORed
            // together. Unknown ids throw.
            Int64 langMap = 0;
            foreach (var l in oem.Languages)
            {
                switch (l.id)
                {
                    case "DEU":
                        lngDEU = "yes";
                        langMap |= (1 << 1);
                        break;
                    case "ENU":
                        lngENU = "yes";
                        langMap |= (0 << 0);
                        break;
                    case "ESN":
                        lngESN = "yes";
                        langMap |= (1 << 2);
                        break;
                    case "FRA":
                        lngFRA = "yes";
                        langMap |= (1 << 0);
                        break;
                    case "ITA":
                        lngITA = "yes";
                        langMap |= (1 << 1) | (1 << 0);
                        break;
                    case "JPN":
                        lngJPN = "yes";
                        langMap |= (1 << 2) | (1 << 0);
                        break;
                    case "POR":
                        lngPOR = "yes";
                        langMap |= (1 << 3) | (1 << 1);
                        break;
                    case "CHS":
                        lngCHS = "yes";
                        langMap |= (1 << 2) | (1 << 1) | (1 << 0);
                        break;
                    case "CHT":
                        lngCHT = "yes";
                        langMap |= (1 << 3);
                        break;
                    case "KOR":
                        lngKOR = "yes";
                        langMap |= (1 << 2) | (1 << 1);
                        break;
                    case "RUS":
                        lngRUS = "yes";
                        langMap |= (1 << 3) | (1 << 0);
                        break;
                    case "TUR":
                        lngTUR = "yes";
                        langMap |= (1 << 3) | (1 << 1) | (1 << 0);
                        break;
                    default:
                        throw new Exception("Unrecognized language: " + l.id);
                }
            }

            // Keeps only the low four bits, the width of the codes above, so the printed map never
            // exceeds 0x0000000F.
            langMap &= 0x0f;

            // The license's default evaluation days. It is written as the evaluation-days field of
            // __SubLicData and as evaluationDays in setup.config.
            var tryCloudRecoveryOption = oem.License[0].DefaultEvalTime[0].days;

            // A missing or empty supportTab counts as "no". In OEMData.c only the exact text "yes"
            // gives 1, while setup.config receives the attribute text itself.
            var displaySupportTabAttribute = oem.Options[0].supportTab;
            if (string.IsNullOrEmpty(displaySupportTabAttribute))
            {
                displaySupportTabAttribute = "no";
            }

            // OEMData.c holds three C initializers, built in memory and written in one call.
            // Fields are positional, so adding, removing or reordering a line changes which
            // structure member each value fills. String values are pasted between quotes without
            // escaping, so they must not contain a double quote or a backslash that is not meant
            // as a C escape.
            using (StreamWriter outFile = File.CreateText(dataFilename))
            {
                var sb = new StringBuilder();
                sb.AppendLine("Public(SYSOEM)    __OEMData    =");
                sb.AppendLine("{");
                sb.AppendLine("    " + oem.Configuration[0].OEMId[0].value + ",    // oem id");
                sb.AppendLine("    " + oem.Configuration[0].BuildId[0].value + ",        // build id");
                sb.AppendLine("    " + oem.Configuration[0].VersionMajor[0].value + ",        // major version");
                sb.AppendLine("    " + oem.Configuration[0].VersionMinor[0].value + ",        // minor version");
                sb.AppendLine("    0,        // sp major version");
                sb.AppendLine("    0,        // sp minor version");
                sb.AppendLine("    \"" + oem.Configuration[0].ProductPrefix[0].value + "\",        // file prefix");
                sb.AppendLine("    \"" + oem.Configuration[0].MfgShortName[0].name + "\",        // mfg short name");
                sb.AppendLine("    \"" + oem.Configuration[0].MfgLongName[0].name + "\",        // mfg full name");
                sb.AppendLine("    \"" + oem.Configuration[0].MfgDir[0].name + "\",        // mfg dir name");
                sb.AppendLine("    \"" + oem.Configuration[0].ProductName[0].name + "\",        // product name");
                sb.AppendLine("    \"" + oem.Configuration[0].ProductDir[0].name + "\",        // product dir name");
                sb.AppendLine("    \"" + oem.Executables[0].Gui[0].name + "\",        // admin gui name");
                sb.AppendLine("    \"" + oem.Executables[0].Service[0].name + "\",        // service name");
                sb.AppendLine("    \"" + oem.Executables[0].Tray[0].name + "\",        // tray name");

                // Writes one line per script extension, so the number of lines follows the XML; an
                // empty list adds none.
                foreach (var ext in oem.Scripts)
                {
                    sb.AppendLine("    \"" + ext.name + "\",        // script extension");
                }

                // Data file extensions form a nested brace list, one quoted name per line, each
                // followed by a comma.
                sb.AppendLine("    {");

                foreach (var ext in oem.DiskData)
                {
                    sb.AppendLine("     \"" + ext.name + "\",");
                }

                sb.AppendLine("    },        // data file extensions");
                sb.AppendLine("    \"" + oem.Configuration[0].Support[0].info + "\",        // support info");
                sb.AppendLine("    \"" + oem.Configuration[0].Copyright[0].info + "\",        // copyright");
                sb.AppendLine("    \"" + oem.WebLinks[0].link_companyURL[0].addr + "\",        // company address");
                sb.AppendLine("    \"" + oem.WebLinks[0].link_webContactSupport[0].addr + "\",        // support page");
                sb.AppendLine("    \"" + oem.WebLinks[0].link_webCustomerCenter[0].addr + "\",        // customer landing");
                sb.AppendLine("    \"" + oem.WebLinks[0].link_webPurchase[0].addr + "\",        // purchase page");
                // bool.Parse accepts only true or false (case ignored) and throws on anything
                // else. This flag is written as a quoted "1" or "0", whereas the update flags
                // below are bare numbers.
                sb.AppendLine($"    \"{(bool.Parse(oem.WebLinks[0].link_webPurchase[0].displayLinkInHelpMenu) ? 1 : 0)}\",        // display Product Purchase in the Help > On The Web menu");
                sb.AppendLine("    \"" + oem.WebLinks[0].link_webProductInfo[0].addr + "\",        // product page");
                sb.AppendLine("    \"" + oem.WebLinks[0].link_webRegister[0].addr + "\",        // reg page");
                sb.AppendLine("    \"" + oem.WebLinks[0].link_webUpdates[0].addr + "\",        // update page");
                // Both UpgradeUrl flags also use bool.Parse, so an absent or non-boolean attribute
                // stops generation here. ConvertBooleanStringToInt, used for other flags, would
                // give 0 instead.
                sb.AppendLine($"    {(bool.Parse(oem.Configuration[0].UpgradeUrl[0].automaticallyCheckForUpdates) ? 1 : 0)},        // automatically check for updates");
                sb.AppendLine($"    {(bool.Parse(oem.Configuration[0].UpgradeUrl[0].displayCheckForUpdatesInHelpMenu) ? 1 : 0)},        // display check for updates in help menu");
                // X8 prints upper-case hex padded to eight digits, so 1 becomes 00000001. The same
                // two maps go into sbxxcor.inc, so the two files agree.
                sb.AppendLine("    0x" + platMap.ToString("X8") + ",    // platform map");
                sb.AppendLine("    0x" + langMap.ToString("X8") + ",    // language map");
                // OptionControl is read as a decimal 64-bit number and printed as hex: "255"
                // becomes 0x000000FF. Non-numeric text throws, and values above 0xFFFFFFFF print
                // more than eight digits.
                sb.AppendLine("    0x" + Int64.Parse(oem.OptionControl[0].value).ToString("X8") + ",    // runtime options");
                // An empty or missing includeUsageTracking means "no", and only the exact text
                // "yes" gives 1. setup.config applies the same default.
                var includeUsageTrackingAttribute = oem.Setup[0].includeUsageTracking;
                if (string.IsNullOrEmpty(includeUsageTrackingAttribute))
                {
                    includeUsageTrackingAttribute = "no";
                }
                sb.AppendLine($"    {(includeUsageTrackingAttribute == "yes" ? 1 : 0)},    // usage tracking");
                sb.AppendLine($"    {(displaySupportTabAttribute == "yes" ? 1 : 0)},    // support tab");
                // Taken from the UTC clock when Configure runs, so the same XML produces a
                // different file in a new year.
                sb.AppendLine($"    {DateTime.UtcNow.Year},    // build year");
                sb.AppendLine("};");
                sb.AppendLine(string.Empty);

                // License initializer. Type is written bare, so it must be text the C compiler
                // accepts in that position.
                sb.AppendLine("Public(SYSLIC_SUB) __SubLicData      =");
                sb.AppendLine("{");
                sb.AppendLine("    " + oem.License[0].Type[0].value + ",   // license type");
                sb.AppendLine("    \"" + oem.License[0].Name[0].value + "\",    // license name");
                sb.AppendLine("    \"" + oem.License[0].Key[0].value + "\",    // default keycode");
                sb.AppendLine("    \"" + oem.License[0].LicenseURL[0].value + "\",    // License URL. If exists, ignores default keycode and forces user to get new one.");
                sb.AppendLine("    " + tryCloudRecoveryOption + ",    // default evaluation days");
                // These four fields compare exactly with "yes"; "Yes", "true" or an empty value
                // all give 0.
                sb.AppendLine($"    {(oem.License[0].RegistrationInformationRequired[0].value == "yes" ? 1 : 0)},    // registration information required?");
                sb.AppendLine($"    {(oem.License[0].SilentActivationEnabled[0].value == "yes" ? 1 : 0)},    // silent registration\\activation enabled?");
                sb.AppendLine($"    {(oem.License[0].SuppressOnlineActivation[0].value == "yes" ? 1 : 0)},    // suppress online activation?");
                sb.AppendLine($"    {(oem.License[0].SuppressRegistrationDialog[0].value == "yes" ? 1 : 0)},    // suppress registration dialog?");
                // These three display flags use bool.Parse and throw on anything but true or
                // false.
                sb.AppendLine($"    {(bool.Parse(oem.License[0].displayRemainingEvaluationDaysNotification) ? 1 : 0)},    // display remaining evaluation days notification");
                sb.AppendLine($"    {(bool.Parse(oem.License[0].displayLicenseExpiration) ? 1 : 0)},    // display License or NovaCare Subscription expiration date in splash screen and Help > About dialog");
                sb.AppendLine($"    {(bool.Parse(oem.License[0].displayLicenseKey) ? 1 : 0)},    // display License Key in the Help > About dialog");
                sb.AppendLine("    \"" + oem.License[0].ActivationKey[0].value + "\",    // activation key");
                sb.AppendLine($"    {(oem.License[0].Copy[0].enabled == "yes" ? 1 : 0)},    // copy");
                sb.AppendLine($"    {(oem.License[0].Backup[0].enabled == "yes" ? 1 : 0)},    // backup");
                sb.AppendLine($"    {(oem.License[0].MagneticDisk[0].enabled == "yes" ? 1 : 0)},    // magnetic disk (a.k.a. hdd)");
                sb.AppendLine($"    {(oem.License[0].Optical[0].enabled == "yes" ? 1 : 0)},    // optical");
                sb.AppendLine($"    {(oem.License[0].Tape[0].enabled == "yes" ? 1 : 0)},    // tape");
                sb.AppendLine($"    {(oem.License[0].Internet[0].enabled == "yes" ? 1 : 0)},    // internet");
                sb.AppendLine($"    {(oem.License[0].NovaNetWEB[0].enabled == "yes" ? 1 : 0)},    // novanetweb");
                sb.AppendLine($"    {(oem.License[0].NetworkDevices[0].enabled == "yes" ? 1 : 0)},    // network devices");
                sb.AppendLine($"    {(oem.License[0].RemovableDevices[0].enabled == "yes" ? 1 : 0)},    // removable devices");
                sb.AppendLine($"    {(oem.License[0].DisasterRecovery[0].enabled == "yes" ? 1 : 0)},    // disaster recovery");
                sb.AppendLine($"    {(oem.License[0].VirtualMachines[0].enabled == "yes" ? 1 : 0)},    // virtual machines");
                sb.AppendLine($"    {(oem.License[0].LocalBackup[0].enabled == "yes" ? 1 : 0)},    // local backup (mostly for xSP)");
                sb.AppendLine($"    {(oem.License[0].Exchange[0].enabled == "yes" ? 1 : 0)},    // exchange");
                sb.AppendLine($"    {(oem.License[0].SQL[0].enabled == "yes" ? 1 : 0)},    // SQL");
                sb.AppendLine($"    {(oem.License[0].ServerOS[0].enabled == "yes" ? 1 : 0)},    // allowed on server os?");
                // The restore flags go through ConvertBooleanStringToInt, so missing or malformed
                // text gives 0 instead of an exception.
                sb.AppendLine($"    {ConvertBooleanStringToInt(oem.License[0].virtualMachineReplication)},    // virtual machine replication");
                sb.AppendLine($"    {ConvertBooleanStringToInt(oem.License[0].virtualMachineSingleFileRestore)},    // virtual machine single file restore");
                sb.AppendLine($"    {ConvertBooleanStringToInt(oem.License[0].exchangeSingleMailboxRestore)},    // exchange single mailbox restore");
                // The mailbox count is written bare. Empty or missing becomes 0; any other text is
                // copied unchecked.
                var numOfExchangeSingleMailboxRestoreMailboxes = oem.License[0].exchangeSingleMailboxRestoreNumberOfMailboxes;
                if (string.IsNullOrEmpty(numOfExchangeSingleMailboxRestoreMailboxes))
                {
                    numOfExchangeSingleMailboxRestoreMailboxes = "0";
                }
                sb.AppendLine($"    {numOfExchangeSingleMailboxRestoreMailboxes},    // exchange single mailbox restore number of mailboxes");
                sb.AppendLine("};");
                sb.AppendLine(string.Empty);

                // Email initializer. Quoted fields are strings. useAuthentication, retries,
                // timeoutInterval, smtpPort and useSsl are written bare, so each must be a literal
                // the C compiler accepts in its field.
                sb.AppendLine("Public(OEM_EMAIL_INFO) __OEMEmailInfo =");
                sb.AppendLine("{");
                sb.AppendLine("    \"" + oem.Email[0].smtpServer + "\",   // SMTP Server");
                sb.AppendLine("    \"" + oem.Email[0].senderName + "\",   // Sender's Name");
                sb.AppendLine("    \"" + oem.Email[0].senderAddress + "\",   // Sender's Address");
                sb.AppendLine("    " + oem.Email[0].useAuthentication + ",   // Authentication required");
                sb.AppendLine("    \"" + oem.Email[0].username + "\",   // Username");
                sb.AppendLine("    \"" + oem.Email[0].password + "\",   // Password");
                sb.AppendLine("    " + oem.Email[0].retries + ",   // Number of retries. 0-5");
                sb.AppendLine("    " + oem.Email[0].timeoutInterval + ",   // Timeout interval in seconds between retries");
                sb.AppendLine("    " + oem.Email[0].smtpPort + ",   // SMTP Port");
                sb.AppendLine("    " + oem.Email[0].useSsl + ",   // Use SSL");
                sb.AppendLine("    \"" + oem.Email[0].reportEmailFooterCompanyAddress + "\",   // Email footer company address");
                sb.AppendLine("    \"" + oem.Email[0].reportEmailFooterLogoUrl + "\",   // Email footer logo url");
                sb.AppendLine("    \"" + oem.Email[0].reportEmailHeaderLogoUrl + "\",   // Email header logo url");
                sb.AppendLine("};");

                // File.CreateText truncates any existing file and writes UTF-8, and the whole text
                // goes out in this one Write.
                outFile.Write(sb.ToString());
                outFile.Flush();
                outFile.Close();
            }

            // Guid.h under Source\OEM\<mfg>\<product>\Guid, the folder OEM_GuidDir points at. Each
            // value is pasted after its #define exactly as stored in the XML, so the XML must
            // already hold it in the form the C++ code expects.
            using (StreamWriter guidFile = File.CreateText(oemGuidFilename))
            {
                var sb = new StringBuilder("#pragma once");
                sb.AppendLine();

                sb.AppendLine("//----------------------------------------------------------------------------");
                sb.AppendLine("// Define the Guids for GUI/Engine");
                sb.AppendLine("//----------------------------------------------------------------------------");
                // Four groups follow (service, SQL, Exchange and system state), all read from the
                // first Guids element.
                sb.AppendLine("#define    GUID_SERVICE_CONTROL_INTERFACE        " + oem.Guids[0].Guid_SERVICE_CONTROL_INTERFACE[0].value);
                sb.AppendLine("#define    GUID_SERVICE_CONTROL_CLASS            " + oem.Guids[0].Guid_SERVICE_CONTROL_CLASS[0].value);
                sb.AppendLine("#define    GUID_SERVICE_SETTINGS_INTERFACE        " + oem.Guids[0].Guid_SERVICE_SETTINGS_INTERFACE[0].value);
                sb.AppendLine("#define    GUID_SERVICE_SETTINGS_CLASS            " + oem.Guids[0].Guid_SERVICE_SETTINGS_CLASS[0].value);
                sb.AppendLine("#define    GUID_SERVICE_APPID                    " + oem.Guids[0].Guid_SERVICE_APPID[0].value);
                sb.AppendLine("#define    GUID_SERVICE_EVENTS_INTERFACE        " + oem.Guids[0].Guid_SERVICE_EVENTS_INTERFACE[0].value);
                sb.AppendLine("#define    GUID_SERVICE_TYPE_LIBRARY            " + oem.Guids[0].Guid_SERVICE_TYPE_LIBRARY[0].value);
                sb.AppendLine("#define    INTERFACE_VERSIONMAJOR                " + oem.Guids[0].Interface_VERSIONMAJOR[0].value);
                sb.AppendLine("#define    INTERFACE_VERSIONMINOR                " + oem.Guids[0].Interface_VERSIONMINOR[0].value);

                sb.AppendLine("//----------------------------------------------------------------------------");
                sb.AppendLine("// Define the Guids for SQL COM driver");
                sb.AppendLine("//----------------------------------------------------------------------------");
                sb.AppendLine("#define    GUID_SQL_INTERFACE_V1                " + oem.Guids[0].Guid_SQL_INTERFACE_V1[0].value);
                sb.AppendLine("#define    GUID_SQL_INTERFACE_V2                " + oem.Guids[0].Guid_SQL_INTERFACE_V2[0].value);
                sb.AppendLine("#define    GUID_SQL_CLASS                        " + oem.Guids[0].Guid_SQL_CLASS[0].value);
                sb.AppendLine("#define    GUID_SQL_APPID                        " + oem.Guids[0].Guid_SQL_APPID[0].value);
                sb.AppendLine("#define    GUID_SQL_TYPE_LIBRARY                " + oem.Guids[0].Guid_SQL_TYPE_LIBRARY[0].value);

                sb.AppendLine("//----------------------------------------------------------------------------");
                sb.AppendLine("// Define the Guids for Exchange COM driver");
                sb.AppendLine("//----------------------------------------------------------------------------");
                sb.AppendLine("#define    GUID_EXC_INTERFACE_V1                " + oem.Guids[0].Guid_EXC_INTERFACE_V1[0].value);
                sb.AppendLine("#define    GUID_EXC_INTERFACE_V2                " + oem.Guids[0].Guid_EXC_INTERFACE_V2[0].value);
                sb.AppendLine("#define    GUID_EXC_CLASS                        " + oem.Guids[0].Guid_EXC_CLASS[0].value);
                sb.AppendLine("#define    GUID_EXC_APPID                        " + oem.Guids[0].Guid_EXC_APPID[0].value);
                sb.AppendLine("#define    GUID_EXC_TYPE_LIBRARY                " + oem.Guids[0].Guid_EXC_TYPE_LIBRARY[0].value);

                sb.AppendLine("//----------------------------------------------------------------------------");
                sb.AppendLine("// Define the System State COM driver");
                sb.AppendLine("//----------------------------------------------------------------------------");
                sb.AppendLine("#define    GUID_SYS_INTERFACE                    " + oem.Guids[0].Guid_SYS_INTERFACE[0].value);
                sb.AppendLine("#define    GUID_SYS_CLASS                        " + oem.Guids[0].Guid_SYS_CLASS[0].value);
                sb.AppendLine("#define    GUID_SYS_APPID                        " + oem.Guids[0].Guid_SYS_APPID[0].value);
                sb.AppendLine("#define    GUID_SYS_TYPE_LIBRARY                " + oem.Guids[0].Guid_SYS_TYPE_LIBRARY[0].value);

                guidFile.Write(sb.ToString());
                guidFile.Flush();
                guidFile.Close();
            }

            // Per-machine overrides: INI files carrying the product prefix in Profiles\<machine
            // name> are copied into Profiles, replacing files of the same name. This step must
            // follow the clean-up and come before config.ini is read and reg.ini is written, so
            // that those steps see the machine's copies.
            string machinePath = Path.Combine(profilesDir, Environment.MachineName);
            if (Directory.Exists(machinePath) == true)
            {
                // Only the top folder is searched. The pattern is the prefix followed by *.ini, so
                // prefix "ab" matches abconfig.ini and abreg.ini.
                foreach (string file in Directory.GetFiles(
                    machinePath,
                    oem.Configuration[0].ProductPrefix[0].value + "*.ini",
                    SearchOption.TopDirectoryOnly))
                {
                    // overwrite is true, so a rerun replaces what the previous run copied.
                    var trg = Path.Combine(profilesDir, Path.GetFileName(file));
                    File.Copy(file, trg, true);
                    // Make sure the file is writable
                    // Could be copied from a protected source location that is readonly
                    FileSystemHelper.FileSystemHelper.RemoveReadOnlyAttribute(trg);
                }
            }

            // Version the INI files specified in .xml
            foreach (OEMIniFilesAddKey i in oem.IniFiles)
            {
                // Each IniFiles entry writes one value into the file it names, in XML order. The
                // path is used exactly as the XML gives it, not joined to projectDirectory.
                IniReader ini = new IniReader(i.file);
                ini.Write(i.section, i.key, i.value);
            }

            // sbxxcor.inc repeats the names and prefix, plus the same platMap, langMap and options
            // hex as OEMData.c, each as a quoted macro line.
            using (StreamWriter sw = File.CreateText(oemIncFilename))
            {
                var sb = new StringBuilder();
                sb.AppendLine("macro    mfgShort=\"" + oem.Configuration[0].MfgShortName[0].name + "\"");
                sb.AppendLine("macro    mfgLong=\"" + oem.Configuration[0].MfgLongName[0].name + "\"");
                sb.AppendLine("macro    product=\"" + oem.Configuration[0].ProductName[0].name + "\"");
                sb.AppendLine("macro    prefix=\"" + oem.Configuration[0].ProductPrefix[0].value + "\"");
                sb.AppendLine("macro    platMap=\"0x" + platMap.ToString("X8") + "\"");
                sb.AppendLine("macro    langMap=\"0x" + langMap.ToString("X8") + "\"");
                // Parsed again from the same text, so it matches the runtime options in OEMData.c.
                sb.AppendLine("macro    options=\"0x" + Int64.Parse(oem.OptionControl[0].value).ToString("X8") + "\"");

                sw.Write(sb.ToString());
                sw.Flush();
                sw.Close();
            }

            // setup.inf. Its [languages] section lists one Windows language id per selected
            // language, in the fixed order below, not in XML order. File.CreateText writes UTF-8,
            // which keeps the native language names intact, as the header comment states.
            using (StreamWriter sw = File.CreateText(setupFilename))
            {
                var sb = new StringBuilder();
                sb.AppendLine(";-----------------------------------------------------------");
                sb.AppendLine("; This file is in UTF-8 format");
                sb.AppendLine(";-----------------------------------------------------------");
                sb.AppendLine(string.Empty);

                sb.AppendLine("[languages]");
                if (lngENU == "yes")
                {
                    sb.AppendLine("1033=English");
                }

                if (lngDEU == "yes")
                {
                    sb.AppendLine("1031=Deutsch");
                }

                if (lngESN == "yes")
                {
                    sb.AppendLine("1034=Español");
                }

                if (lngFRA == "yes")
                {
                    sb.AppendLine("1036=Français");
                }

                if (lngITA == "yes")
                {
                    sb.AppendLine("1040=Italiano");
                }

                if (lngPOR == "yes")
                {
                    sb.AppendLine("1046=Português brasileiro");
                }

                if (lngCHS == "yes")
                {
                    sb.AppendLine("2052=简体中文");
                }

                if (lngCHT == "yes")
                {
                    sb.AppendLine("1028=繁體中文");
                }

                if (lngJPN == "yes")
                {
                    sb.AppendLine("1041=日本語");
                }

                if (lngTUR == "yes")
                {
                    sb.AppendLine("1055=Tϋrkçe");
                }

                if (lngRUS == "yes")
                {
                    sb.AppendLine("1049=Pyccĸий");
                }

                if (lngKOR == "yes")
                {
                    sb.AppendLine("1042=한국어");
                }

                sb.AppendLine(string.Empty);

                // [download] is written only when the download address is non-empty. The attribute
                // must be present, because its Length is read directly.
                var site = oem.Setup[0].DownloadSite[0].addr;
                if (site.Length > 0)
                {
                    sb.AppendLine("[download]");
                    sb.AppendLine("source=\"" + site + "\"");
                    sb.AppendLine(string.Empty);
                }

                // [commandLineOptions] is written empty, preceded by a comment showing the
                // expected form.
                sb.AppendLine("; Each option must reside on its own line");
                sb.AppendLine("; For example, to default to German language");
                sb.AppendLine(";    option=/lang");
                sb.AppendLine(";    option=1031");
                sb.AppendLine("[commandLineOptions]");
                sb.AppendLine(string.Empty);
                sw.Write(sb.ToString());
                sw.Flush();
                sw.Close();
            }

            // setup.config is an <Include> of installer preprocessor defines, one <?define name =
            // "value" ?> per line. Values are pasted inside double quotes without escaping, so
            // they must not contain a double quote.
            using (StreamWriter sw = File.CreateText(setupConfigFilename))
            {
                var sb = new StringBuilder();
                sb.AppendLine("<Include>");
                // Identity defines. The ones ending in _ns use the space-free names computed near
                // the start of the method.
                sb.AppendLine("     <?define oem_id=\"" + oem.Configuration[0].OEMId[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_guiName=\"" + oem.Executables[0].Gui[0].name + "\" ?>");
                sb.AppendLine("     <?define oem_trayName=\"" + oem.Executables[0].Tray[0].name + "\" ?>");
                sb.AppendLine("     <?define oem_serviceName = \"" + oem.Executables[0].Service[0].name + "\" ?>");
                sb.AppendLine("     <?define oem_productName=\"" + oem.Configuration[0].ProductName[0].name + "\" ?>");
                sb.AppendLine("     <?define oem_productName_ns=\"" + productNameNs + "\" ?>");
                sb.AppendLine("     <?define oem_lic_productType=\"" + oem.License[0].Type[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_lic_productName=\"" + oem.License[0].Name[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_productDir=\"" + oem.Configuration[0].ProductDir[0].name + "\" ?>");
                sb.AppendLine("     <?define oem_mfgShort=\"" + oem.Configuration[0].MfgShortName[0].name + "\" ?>");
                sb.AppendLine("     <?define oem_mfgShort_ns=\"" + mfgShortNs + "\" ?>");
                sb.AppendLine("     <?define oem_mfgFull = \"" + oem.Configuration[0].MfgLongName[0].name + "\" ?>");
                sb.AppendLine("     <?define oem_mfgDir = \"" + oem.Configuration[0].MfgDir[0].name + "\" ?>");
                sb.AppendLine("     <?define oem_buildNumber = \"" + oem.Configuration[0].BuildId[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_revisionNumber = \"" + oem.Configuration[0].VersionRevision[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_prefix = \"" + oem.Configuration[0].ProductPrefix[0].value + "\" ?>");
                // Major, minor and build are kept as text for oem_version and are parsed as
                // integers further down.
                var oemVersionMajorAttribute = oem.Configuration[0].VersionMajor[0].value;
                var oemVersionMinorAttribute = oem.Configuration[0].VersionMinor[0].value;
                var oemBuildNumberAttribute = oem.Configuration[0].BuildId[0].value;
                sb.AppendLine($"     <?define oem_version = \"{oemVersionMajorAttribute}.{oemVersionMinorAttribute}.{oemBuildNumberAttribute}\" ?>");
                // The component GUID prefix and the upgrade code come from Setup and are copied
                // unchecked.
                sb.AppendLine("     <?define oem_guidPrefix = \"" + oem.Setup[0].GuidComponentPrefix[0].guid + "\" ?>");
                sb.AppendLine("     <?define oem_upgradeCode = \"" + oem.Setup[0].UpgradeCode[0].guid + "\" ?>");
                sb.AppendLine($"     <?define oem_version_major = \"{oemVersionMajorAttribute}\" ?>");
                sb.AppendLine($"     <?define oem_version_minor = \"{oemVersionMinorAttribute}\" ?>");
                // Packs major into bits 24 and up, minor into bits 16 to 23, and build into the
                // low 16 bits. For example, 3, 2 and 100 give 50331648 + 131072 + 100 = 50462820.
                // int.Parse throws on non-numeric text. A minor above 255 or a build above 65535
                // spills into the neighbouring field, and a major of 128 or more makes the value
                // negative.
                var oemVersion = (int.Parse(oemVersionMajorAttribute)) << 24 | (int.Parse(oemVersionMinorAttribute) << 16) | int.Parse(oemBuildNumberAttribute);
                sb.AppendLine("     <?define oem_version_int = \"" + oemVersion + "\" ?>");
                sb.AppendLine("     <?define upg_url = \"" + oem.Configuration[0].UpgradeUrl[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_cert_file = \"" + oem.CodeSignatureCertificate[0].File[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_cert_password = \"" + oem.CodeSignatureCertificate[0].Password[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_cert_description = \"" + oem.CodeSignatureCertificate[0].Description[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_cert_url = \"" + oem.CodeSignatureCertificate[0].Url[0].value + "\" ?>");

                sb.AppendLine("     <?define oem_purchase_url = \"" + oem.WebLinks[0].link_webPurchase[0].addr + "\" ?>");
                sb.AppendLine("     <?define oem_purchase_upgrade_url = \"" + oem.WebLinks[0].link_webPurchaseUpgrade[0].addr + "\" ?>");

                sb.AppendLine("     <?define oem_registration_information_required = \"" + oem.License[0].RegistrationInformationRequired[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_optin_email_marketing = \"" + oem.License[0].OptInEmailMarketing[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_license_key = \"" + oem.License[0].Key[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_activation_key = \"" + oem.License[0].ActivationKey[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_use_previous_license = \"" + oem.License[0].UsePreviousLicenseKey[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_use_previous_registration_optin =\"" + oem.License[0].UsePreviousRegistrationOptin[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_suppress_online_activation =\"" + oem.License[0].SuppressOnlineActivation[0].value + "\" ?>");
                sb.AppendLine("     <?define oem_suppress_registration_dialog =\"" + oem.License[0].SuppressRegistrationDialog[0].value + "\" ?>");

                sb.AppendLine("     <?define mfc_version = \"140\" ?>");
                sb.AppendLine("     <?define xtreme_toolkit_version = \"" + XtremeToolkitProVersionNumber + "\" ?>");

                // Drops the dots and appends a literal vc150, so 18.6.0 becomes 1860vc150.
                var xtremeToolKitProVersionNumber = XtremeToolkitProVersionNumber.Replace(".", string.Empty);
                sb.AppendLine("     <?define xtreme_toolkit_flat_version = \"" + xtremeToolKitProVersionNumber + "vc150\" ?>");

                // Web Storage 
                var stdWebStorageEnabled = "no";
                // Each storage driver element is optional. When it is absent, its include flag is
                // "no" and its name and provisioning are empty. When it is present, only the first
                // element is read and its enabled text is copied as is.
                if (oem.Drivers[0].StdWebStorage != null)
                {
                    stdWebStorageEnabled = oem.Drivers[0].StdWebStorage[0].enabled;
                }

                var oemWebStorageEnabled = "no";
                var oemWebStorageName = string.Empty;
                var oemWebStorageProvisioning = string.Empty;
                if (oem.Drivers[0].OEMWebStorage != null)
                {
                    oemWebStorageEnabled = oem.Drivers[0].OEMWebStorage[0].enabled;
                    oemWebStorageName = oem.Drivers[0].OEMWebStorage[0].name;
                    oemWebStorageProvisioning = oem.Drivers[0].OEMWebStorage[0].provisioning;
                }

                // FTP Storage 
                var stdFTPStorageEnabled = "no";
                if (oem.Drivers[0].StdFTPStorage != null)
                {
                    stdFTPStorageEnabled = oem.Drivers[0].StdFTPStorage[0].enabled;
                }

                var oemFTPStorageEnabled = "no";
                var oemFTPStorageName = string.Empty;
                var oemFTPStorageProvisioning = string.Empty;
                if (oem.Drivers[0].OEMFTPStorage != null)
                {
                    oemFTPStorageEnabled = oem.Drivers[0].OEMFTPStorage[0].enabled;
                    oemFTPStorageName = oem.Drivers[0].OEMFTPStorage[0].name;
                    oemFTPStorageProvisioning = oem.Drivers[0].OEMFTPStorage[0].provisioning;
                }

                // DigiData DD6300 driver
                var stdDigiDataStorageEnabled = "no";
                if (oem.Drivers[0].StdDigiDataStorage != null)
                {
                    stdDigiDataStorageEnabled = oem.Drivers[0].StdDigiDataStorage[0].enabled;
                }

                var oemDigiDataStorageEnabled = "no";
                var oemDigiDataStorageName = string.Empty;
                var oemDigiDataStorageProvisioning = string.Empty;
                if (oem.Drivers[0].OEMDigiDataStorage != null)
                {
                    oemDigiDataStorageEnabled = oem.Drivers[0].OEMDigiDataStorage[0].enabled;
                    oemDigiDataStorageName = oem.Drivers[0].OEMDigiDataStorage[0].name;
                    oemDigiDataStorageProvisioning = oem.Drivers[0].OEMDigiDataStorage[0].provisioning;
                }

                // NNW driver
                var nnwStorageEnabled = "no";
                var nnwStorageName = string.Empty;
                var nnwStorageProvisioning = string.Empty;
                var nnwStorageServer = string.Empty;
                // The NNW driver also carries a server value, which is written as
                // drv_NNWStorageServer.
                if (oem.Drivers[0].NNWStorage != null)
                {
                    nnwStorageEnabled = oem.Drivers[0].NNWStorage[0].enabled;
                    nnwStorageName = oem.Drivers[0].NNWStorage[0].name;
                    nnwStorageProvisioning = oem.Drivers[0].NNWStorage[0].provisioning;
                    nnwStorageServer = oem.Drivers[0].NNWStorage[0].server;
                }

                var localStorageEnabled = "no";
                if (oem.Drivers[0].LocalStorage != null)
                {
                    localStorageEnabled = oem.Drivers[0].LocalStorage[0].enabled;
                }

                // Driver, plugin and option flags are written as their XML text. Unlike the
                // optional drivers above, the Plugins and Options elements and their SQL,
                // Exchange, VMware, DisasterRecovery and AgentService children must be present.
                sb.AppendLine("     <?define drv_includeStdWebStorage = \"" + stdWebStorageEnabled + "\" ?>");
                sb.AppendLine("     <?define drv_includeOEMWebStorage = \"" + oemWebStorageEnabled + "\" ?>");
                sb.AppendLine("     <?define drv_oemWebStorageName = \"" + oemWebStorageName + "\" ?>");
                sb.AppendLine("     <?define drv_oemWebStorageConfig = \"" + oemWebStorageProvisioning + "\" ?>");

                sb.AppendLine("     <?define drv_includeStdFTPStorage = \"" + stdFTPStorageEnabled + "\" ?>");
                sb.AppendLine("     <?define drv_includeOEMFTPStorage = \"" + oemFTPStorageEnabled + "\" ?>");
                sb.AppendLine("     <?define drv_oemFTPStorageName = \"" + oemFTPStorageName + "\" ?>");
                sb.AppendLine("     <?define drv_oemFTPStorageConfig = \"" + oemFTPStorageProvisioning + "\" ?>");

                sb.AppendLine("     <?define drv_includeStdDigiDataStorage = \"" + stdDigiDataStorageEnabled + "\" ?>");
                sb.AppendLine("     <?define drv_includeOEMDigiDataStorage = \"" + oemDigiDataStorageEnabled + "\" ?>");
                sb.AppendLine("     <?define drv_oemDigiDataStorageName = \"" + oemDigiDataStorageName + "\" ?>");
                sb.AppendLine("     <?define drv_oemDigiDataStorageConfig = \"" + oemDigiDataStorageProvisioning + "\" ?>");

                sb.AppendLine("     <?define drv_includeNovaNetWeb = \"" + nnwStorageEnabled + "\" ?>");
                sb.AppendLine("     <?define drv_NNWStorageName = \"" + nnwStorageName + "\" ?>");
                sb.AppendLine("     <?define drv_NNWStorageConfig = \"" + nnwStorageProvisioning + "\" ?>");
                sb.AppendLine("     <?define drv_NNWStorageServer = \"" + nnwStorageServer + "\" ?>");

                sb.AppendLine("     <?define drv_includeLocal = \"" + localStorageEnabled + "\" ?>");
                sb.AppendLine("     <?define drv_includeSQL = \"" + oem.Plugins[0].SQL[0].enabled + "\" ?>");
                sb.AppendLine("     <?define drv_includeEXC = \"" + oem.Plugins[0].Exchange[0].enabled + "\" ?>");
                sb.AppendLine("     <?define drv_includeVMware = \"" + oem.Plugins[0].VMware[0].enabled + "\" ?>");
                sb.AppendLine("     <?define drv_includeAdvancedVirtualDashboard = \"" + oem.Plugins[0].advancedVirtualDashboard + "\" ?>");
                sb.AppendLine("     <?define drv_includeDR = \"" + oem.Options[0].DisasterRecovery[0].enabled + "\" ?>");
                sb.AppendLine("     <?define drv_includeAgentService = \"" + oem.Options[0].AgentService[0].enabled + "\" ?>");
                sb.AppendLine("     <?define drv_includeExtendedFileSystemDriver = \"" + oem.Plugins[0].extendedFileSystemDriver + "\" ?>");
                sb.AppendLine("     <?define drv_includeVMwareVirtualStorageDriver = \"" + oem.Plugins[0].vmwareVirtualStorageDriver + "\" ?>");
                sb.AppendLine("     <?define drv_includeVirtualDiskMountService = \"" + oem.Plugins[0].virtualDiskMountService + "\" ?>");

                // The lng_ defines carry the yes/no flags set in the language loop.
                sb.AppendLine("     <?define lng_DEU = \"" + lngDEU + "\" ?>");
                sb.AppendLine("     <?define lng_ENU = \"" + lngENU + "\" ?>");
                // The ESN flag is published under the name lng_SPA.
                sb.AppendLine("     <?define lng_SPA = \"" + lngESN + "\" ?>");
                sb.AppendLine("     <?define lng_FRA = \"" + lngFRA + "\" ?>");
                sb.AppendLine("     <?define lng_ITA = \"" + lngITA + "\" ?>");
                sb.AppendLine("     <?define lng_RUS = \"" + lngRUS + "\" ?>");
                sb.AppendLine("     <?define lng_CHS = \"" + lngCHS + "\" ?>");
                sb.AppendLine("     <?define lng_CHT = \"" + lngCHT + "\" ?>");
                sb.AppendLine("     <?define lng_JPN = \"" + lngJPN + "\" ?>");
                sb.AppendLine("     <?define lng_POR = \"" + lngPOR + "\" ?>");
                sb.AppendLine("     <?define lng_TUR = \"" + lngTUR + "\" ?>");
                sb.AppendLine("     <?define lng_KOR = \"" + lngKOR + "\" ?>");

                // bindir joins projectDirectory with
                // Output\$(var.config)\<MfgShort>\<ProductName>\Bin\. $(var.config) is left as
                // text for the installer preprocessor to fill.
                sb.AppendLine("     <?define bindir= \"" + projectDirectory + @"\Output\$(var.config)\" + oem.Configuration[0].MfgShortName[0].name + @"\" + oem.Configuration[0].ProductName[0].name + @"\Bin" + "\" ?>");

                // Opens <prefix>config.ini in Profiles. Profiles was emptied at the start, so
                // whatever this reads comes from files put there during this run, such as the
                // per-machine copy.
                IniReader ini = new IniReader(profilesDir + "\\" + oem.Configuration[0].ProductPrefix[0].value + "config.ini");
                // CMCDeviceControl from the configuration section becomes
                // cmcServerCanConfigureDevices; "0" is passed as the default.
                var allowCentralManagementControl = ini.ReadString("configuration", "CMCDeviceControl", "0");
                // The plugin's virtualDiskMountServicePort attribute is passed as the default for
                // the port read from config.ini.
                var virtualDiskMountServicePort = ini.ReadString("configuration", "VirtualDiskMountServicePort", oem.Plugins[0].virtualDiskMountServicePort);

                // Writes back into the same config.ini: 1 when
                // enableExchangeSingleMailboxRestoreDownloadLink parses as true, and 0 for false,
                // missing or malformed text.
                ini.Write("configuration", "EnableMailboxRestoreDownload", ConvertBooleanStringToInt(oem.Plugins[0].enableExchangeSingleMailboxRestoreDownloadLink));

                // Agent service settings are copied as text from the first AgentService element
                // under Options.
                sb.AppendLine("     <?define cmcServerAddress = \"" + oem.Options[0].AgentService[0].serverAddress + "\" ?>");
                sb.AppendLine("     <?define cmcServerPort = \"" + oem.Options[0].AgentService[0].serverPort + "\" ?>");
                sb.AppendLine("     <?define agentServiceStartMode = \"" + oem.Options[0].AgentService[0].startMode + "\" ?>");
                sb.AppendLine("     <?define startAgentService = \"" + oem.Options[0].AgentService[0].start + "\" ?>");
                sb.AppendLine("     <?define cmcDefaultSubscriptionGroup = \"" + oem.Options[0].AgentService[0].defaultSubscriptionGroup + "\" ?>");
                sb.AppendLine("     <?define cmcServerCanConfigureDevices = \"" + allowCentralManagementControl + "\" ?>");
                sb.AppendLine("     <?define uninstallUri = \"" + oem.WebLinks[0].uninstallUri + "\" ?>");
                sb.AppendLine("     <?define virtualDiskMountServiceName = \"" + oem.Plugins[0].virtualDiskMountServiceName + "\" ?>");
                sb.AppendLine("     <?define virtualDiskMountServicePort = \"" + virtualDiskMountServicePort + "\" ?>");
                sb.AppendLine("     <?define backupClientAgentServiceName = \"Backup Client Agent Service\" ?>");
                // Same empty-means-"no" default as in OEMData.c, but here the text itself is
                // written, so setup.config sees "yes" or "no" while OEMData.c gets 1 or 0.
                var includeUsageTrackingAttribute = oem.Setup[0].includeUsageTracking;
                if (string.IsNullOrEmpty(includeUsageTrackingAttribute))
                {
                    includeUsageTrackingAttribute = "no";
                }
                sb.AppendLine("     <?define includeUsageTracking = \"" + includeUsageTrackingAttribute + "\" ?>");
                // evaluationDays repeats the default evaluation days written into __SubLicData.
                sb.AppendLine(string.Format("     <?define evaluationDays = \"{0}\" ?>", tryCloudRecoveryOption));
                // string.Format renders AffirmationToBool's result as True or False. "yes" gives
                // True; any other text, "Yes" included, gives False. These features mirror the 1/0
                // fields of __SubLicData.
                sb.AppendLine(string.Format("     <?define copy = \"{0}\" ?>", AffirmationToBool(oem.License[0].Copy[0].enabled)));
                sb.AppendLine(string.Format("     <?define backup = \"{0}\" ?>", AffirmationToBool(oem.License[0].Backup[0].enabled)));
                sb.AppendLine(string.Format("     <?define magneticDisk = \"{0}\" ?>", AffirmationToBool(oem.License[0].MagneticDisk[0].enabled)));
                sb.AppendLine(string.Format("     <?define optical = \"{0}\" ?>", AffirmationToBool(oem.License[0].Optical[0].enabled)));
                sb.AppendLine(string.Format("     <?define tape = \"{0}\" ?>", AffirmationToBool(oem.License[0].Tape[0].enabled)));
                sb.AppendLine(string.Format("     <?define internet = \"{0}\" ?>", AffirmationToBool(oem.License[0].Internet[0].enabled)));
                sb.AppendLine(string.Format("     <?define novaNetWeb = \"{0}\" ?>", AffirmationToBool(oem.License[0].NovaNetWEB[0].enabled)));
                sb.AppendLine(string.Format("     <?define networkDevices = \"{0}\" ?>", AffirmationToBool(oem.License[0].NetworkDevices[0].enabled)));
                sb.AppendLine(string.Format("     <?define removableDevices = \"{0}\" ?>", AffirmationToBool(oem.License[0].RemovableDevices[0].enabled)));
                sb.AppendLine(string.Format("     <?define disasterRecovery = \"{0}\" ?>", AffirmationToBool(oem.License[0].DisasterRecovery[0].enabled)));
                sb.AppendLine(string.Format("     <?define vmwarePlugin = \"{0}\" ?>", AffirmationToBool(oem.License[0].VirtualMachines[0].enabled)));
                sb.AppendLine(string.Format("     <?define localBackup = \"{0}\" ?>", AffirmationToBool(oem.License[0].LocalBackup[0].enabled)));
                sb.AppendLine(string.Format("     <?define exchange = \"{0}\" ?>", AffirmationToBool(oem.License[0].Exchange[0].enabled)));
                sb.AppendLine(string.Format("     <?define sql = \"{0}\" ?>", AffirmationToBool(oem.License[0].SQL[0].enabled)));
                sb.AppendLine(string.Format("     <?define serverOsAllowed = \"{0}\" ?>", AffirmationToBool(oem.License[0].ServerOS[0].enabled)));
                // BooleanStringToBool gives False for missing or malformed text instead of
                // throwing. For the mailbox count line, a number such as "5" therefore renders as
                // False.
                sb.AppendLine(string.Format("     <?define virtualMachineReplication = \"{0}\" ?>", BooleanStringToBool(oem.License[0].virtualMachineReplication)));
                sb.AppendLine(string.Format("     <?define virtualMachineSingleFileRestore = \"{0}\" ?>", BooleanStringToBool(oem.License[0].virtualMachineSingleFileRestore)));
                sb.AppendLine(string.Format("     <?define exchangeSingleMailboxRestore = \"{0}\" ?>", BooleanStringToBool(oem.License[0].exchangeSingleMailboxRestore)));
                sb.AppendLine(string.Format("     <?define exchangeSingleMailboxRestoreNumberOfMailboxes = \"{0}\" ?>", BooleanStringToBool(oem.License[0].exchangeSingleMailboxRestoreNumberOfMailboxes)));
                // supportTab is the attribute text after the empty-means-"no" default applied
                // before OEMData.c was written.
                sb.AppendLine(string.Format("     <?define supportTab = \"{0}\" ?>", displaySupportTabAttribute));

                sb.AppendLine("</Include>");

                sw.Write(sb.ToString());
                sw.Flush();
                sw.Close();
            }

            // Writes the default license key into Profiles\<prefix>reg.ini as the last INI change,
            // after any reg.ini copied from the per-machine folder.
            IniReader oemIni = new IniReader(profileFilename);
            oemIni.Write("configuration", "Key", oem.License[0].Key[0].value);

            // Places a copy of the source XML at Config\OEM.xml, next to the files generated from
            // it.
            FileSystemHelper.FileSystemHelper.CopyAsWriteableFile(oemXmlFile, Path.Combine(oemDir, "OEM.xml"));
        }

        /// <summary>
        /// Exact, case-sensitive match: only "yes" is true; "Yes", "true" and null are false.
        /// </summary>
        private static bool AffirmationToBool(string affirmation)
        {
            return affirmation == "yes";
        }

        /// <summary>
        /// Uses bool.TryParse, which accepts "true" or "false" in any case, with surrounding spaces
        /// allowed. Null, empty or other text returns false instead of throwing.
        /// </summary>
        private static bool BooleanStringToBool(string booleanAsString)
        {
            if (bool.TryParse(booleanAsString, out bool value) == false)
            {
                return false;
            }

            return value;
        }

        /// <summary>
        /// Same parsing as BooleanStringToBool, but returns 1 or 0 for C and INI output: "True"
        /// gives 1, while "false", "yes", empty or null give 0.
        /// </summary>
        private static int ConvertBooleanStringToInt(string booleanAsString)
        {
            if (bool.TryParse(booleanAsString, out bool value) == false)
            {
                return 0;
            }

            if (value == false)
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Removes only the space character, not tabs or other whitespace, so "My  Product" becomes
        /// "MyProduct". A null input throws NullReferenceException.
        /// </summary>
        private static string RemoveSpaces(string input)
        {
            return input.Replace(" ", string.Empty);
        }
    }
}
