/*
 * Represents one node in a lazily loaded file-system tree with tri-state check boxes. Path uses
 * backslash separators, and ParentPath, DisplayCheckBox and Icon are all derived from Path and
 * Type. Only a node without children stores a Checked value; a node with children reads and sets
 * its state through them, recursively.
 */
using ManagementServer.Web.Common.Models.Jobs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ManagementServer.Web.Razor.Models
{
    public class TreeViewObjectViewModel
    {
        private bool? @checked = false;

        public bool LoadedChildren { get; set; }

        public ObservableCollection<TreeViewObjectViewModel> Children { get; set; }

        public IEnumerable<TreeViewObjectViewModel> ChildFolders => Children?.Where(x => x.IsFolder);

        public string Name { get; set; }

        public string Path { get; set; }

        public string ParentPath
        {
            get
            {
                // Drops the last segment. For example, C:\Data\a.txt gives C:\Data, while C:\Data
                // gives C:, which becomes C:\ so that a drive root keeps its trailing backslash.
                var segments = Path.Split("\\", StringSplitOptions.RemoveEmptyEntries);
                var parent = string.Join('\\', segments.Take(segments.Length - 1));

                if (parent.EndsWith(":"))
                    parent += @"\";

                return parent;
            }
        }

        public BackupSourceType Type { get; set; }

        public string Icon
        {
            get
            {
                if (!IsFolder)
                    return "file";

                return "folder";
            }
        }

        public bool DisplayCheckBox
        {
            get
            {
                var segments = Path.Split('\\', StringSplitOptions.RemoveEmptyEntries);

                // A path not under Network always gets a box. Under Network a path needs at least
                // three segments, so Network\server\share gets one and Network\server does not.
                if (segments.First() != "Network")
                    return true;

                if (segments.First() == "Network" && segments.Length >= 3)
                    return true;

                return false;
            }
        }

        public bool? Checked
        {
            get
            {
                // A node without children returns its own value. A parent returns false or true
                // only when every child agrees, and null for a mix.
                if (Children == null || !Children.Any())
                    return @checked;

                if (Children.All(x => x.Checked == false))
                    return false;

                if (Children.All(x => x.Checked == true))
                    return true;

                return null;
            }
            set
            {
                if (Children == null || !Children.Any())
                {
                    @checked = value;
                    return;
                }

                // Setting a parent pushes the value to every child and stores nothing on the
                // parent, so its state is afterwards read back from the children.
                foreach (var child in Children)
                {
                    child.Checked = value;
                }

            }
        }

        public bool HasChildren { get; set; }

        public bool IsFolder => Type == BackupSourceType.Folder || Type == BackupSourceType.PhysicalDrive;

        public long? SizeInBytes { get; set; }

        public DateTime? Modified { get; set; }
        public bool IsPlaceholder { get; internal set; }
    }
}
