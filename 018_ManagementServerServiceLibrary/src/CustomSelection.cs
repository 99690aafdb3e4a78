namespace ManagementServer.Service.BLL
{
    using System.Collections.Generic;
    using System.Linq;
    using Database.Model;

    /// <summary>
    /// The folders and files a custom selection includes or excludes.
    /// </summary>
    public static class CustomSelection
    {
        public static List<custom_selection_paths> GetCustomSelectionPaths(ManagementServerDatabase context, long customSelectionId)
        {
            return context.custom_selection_paths.Where(p => p.CustomSelectionId == customSelectionId).OrderBy(p => p.CustomSelectionPathId).ToList();
        }
    }
}
