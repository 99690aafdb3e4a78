using System.Data.EntityClient;
using System.Linq.Expressions;
using System.Data.Common;
using System.Data.Objects;

		
namespace ManagementServer.DataEntities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
	public class ManagementServerDatabaseModelEntitiesRepository
	{
		public IManagementServerDatabaseModelEntities Context { get; set; }
	}
}
