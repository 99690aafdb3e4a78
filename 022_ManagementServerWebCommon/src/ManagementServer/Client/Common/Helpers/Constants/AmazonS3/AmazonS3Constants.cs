namespace ManagementServer.Client.Common.Helpers.Constants.AmazonS3
{
    /// <summary>
    /// Length limits of the names an Amazon S3 compatible device or account is built from; the same
    /// limits 016's device and user name/backup directory validators state.
    /// </summary>
    public static class AmazonS3Constants
    {
        public static class Hostname
        {
            public const int DomainLengthMin = 0;
            public const int DomainLengthMax = 16;
            public const int MachineNameLengthMin = 0;
            public const int MachineNameLengthMax = 16;
        }

        public static class User
        {
            public const int NameMin = 1;
            public const int NameMax = 40;

            public static class Directory
            {
                public const int NameMin = 1;
                public const int NameMax = 99;
            }
        }
    }
}
