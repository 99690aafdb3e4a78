/*
 * Describes one node of an agent-and-group tree that a hierarchical view can bind to. A node is
 * either an agent or a group and exposes display text, status image paths, view and edit
 * permissions and its own child nodes.
 */
using ManagementServer.ManagementService;
using ManagementServer.ViewModel.AgentsAndGroups;
using Telerik.Windows.Data;

namespace ManagementServer.ViewModel.AgentsAndGroups
{
    public interface IAgentGroupViewModel
    {
        bool CanView { get; }
        bool CanEdit { get; }
        bool IsExpanded { get; set; }
        string Name { get; }
        string HierarchySpaceName { get; set; }
        string Description { get; }
        long Id { get; }
        long GroupId { get; set; }
        string LastNote { get; }
        string BackupClientXspAccount { get; }
        bool Connected { get; }
        System.DateTime? LastActivityDate { get; }
        System.DateTime? LastBackupDate { get; }
        string EnabledImageSource { get; }
        string ConnectedImageSource { get; }
        string TypeImageSource { get; }
        string LastBackupJobStatusImageSource { get; }
        /// <summary>
        /// Child nodes use this same interface, so groups and agents can nest to any depth.
        /// </summary>
        RadObservableCollection<IAgentGroupViewModel> Children { get; set; }
        string ViewEditButtonContent { get; set; }
        string ViewEditButtonAutomationId { get; }

        /// <summary>
        /// Agent-specific members; IsAgent tells whether this node wraps an agent.
        /// </summary>
        bool IsAgent { get; }
        IAgentModel Agent { get; }
        AgentViewModel AgentViewModel { get; }

        /// <summary>
        /// Group-specific members; IsGroup tells whether this node wraps a group.
        /// </summary>
        bool IsGroup { get; }
        Group1 Group { get; }
        GroupViewModel GroupViewModel { get; }
    }
}
