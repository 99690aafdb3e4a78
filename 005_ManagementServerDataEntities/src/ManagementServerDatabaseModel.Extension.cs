using System.CodeDom.Compiler;
using System.Data.Objects;
using System.Linq;

namespace ManagementServer.DataEntities
{
	/// <summary>
	/// This class provides the extension that is requried to add to IQueryable<T> interface 
	/// to enable support for include path in linq queries for unit testing of GenericRepository
	/// </summary>
	[GeneratedCode("ADO.NET Entity Data Model Generator", "0.5")]
	public static class IQueryableExtension
	{
		public static IQueryable<T> Include<T>(this IQueryable<T> source, string path)
            where T : class
		{
			var objectQuery = source as ObjectQuery<T>;
			return objectQuery != null ? objectQuery.Include(path) : source;
		}
	}
}
