/*
 * Gives every ResourceWrapper instance the same static ApplicationStrings object, which is created
 * once when the class is first used.
 */
using ManagementServer.Client.Common.Assets.Resources;

namespace ManagementServer
{
    public sealed class ResourceWrapper
    {
        private static ApplicationStrings applicationStrings = new ApplicationStrings();

        public ApplicationStrings ApplicationStrings
        {
            get { return applicationStrings; }
        }
    }
}
