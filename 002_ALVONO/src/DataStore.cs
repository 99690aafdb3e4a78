namespace ALVONO
{
    /// <summary>
    /// Class to represent datastore details.
    /// </summary>
    public class DataStore
    {
        /// <summary>
        /// Name of the datastore.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Data-center name which datastore is associated.
        /// </summary>
        public string DataCenterName { get; set; }

        /// <summary>
        /// Availability of the datastore.
        /// </summary>
        public string IsAccessible { get; set; }
    }
}
