namespace LogTransforms
{
    /// <summary>
    /// Kind of a job log entry; the numbers are part of the service contracts that carry it.
    /// </summary>
    public enum JobLogType
    {
        Error = 0,
        Warning = 1,
        Message = 2,
        File = 3,
        Exception = 4
    }
}
