/*
 * Compares two device objects property by property with CompareNetObjects, ignoring members named
 * Created and LastModified, so differing timestamps alone don't make devices unequal.
 */
using System.Collections.Generic;
using CompareObjects = KellermanSoftware.CompareNetObjects;

namespace ManagementServer.Service.BLL.EqualityComparers
{
    public class DeviceComparer : CompareObjects.CompareLogic
    {
        public DeviceComparer() : base(
            new CompareObjects.ComparisonConfig()
            {
                CompareProperties = true,
                MembersToIgnore = new List<string> { "Created", "LastModified" }
            })
        {

        }

        /// <summary>
        /// Runs the configured comparison and keeps only its yes-or-no result, dropping the list of
        /// differences.
        /// </summary>
        public bool AreEqual(object device1, object device2)
        {
            return Compare(device1, device2).AreEqual;
        }
    }
}
