using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Database.Model.Attributes
{
    /// <summary>
    /// The default <see cref="RangeAttribute"/> implementation has a concurrency bug that will cause errors that this alternative resolves.  
    /// 
    /// manifested to the user in error messages:
    /// "Cannot parse '12' because the format is not recognized."
    /// "Input string was not in a correct format." 
    /// https://docs.microsoft.com/en-us/dotnet/api/system.componentmodel.dataannotations.rangeattribute?view=net-6.0#:~:text=Remarks,not%20thread%20safe.
    /// </summary>
    public class ThreadSafeRangeAttribute : RangeAttribute
    {
        private readonly object lockObject = new object();

        public ThreadSafeRangeAttribute(System.Type type, string minimum, string maximum) : base(type, minimum, maximum) { }

        /// <summary>
        /// Validation calls on one attribute instance are serialised through this per-instance
        /// lock, so its range checks never run concurrently.
        /// </summary>
        public override bool IsValid(object value)
        {
            lock (lockObject)
            {
                return base.IsValid(value);
            }
        }
    }
}
