// ReSharper disable once CheckNamespace

namespace ManagementServer.Service.BLL {
    /// <summary>
    /// Pairs a path with a selection type string; values are not checked here.
    /// </summary>
    public class BasePolicySelection {
        public string SelectionType { get; set; }
        public string Path { get; set; }
    }
}
