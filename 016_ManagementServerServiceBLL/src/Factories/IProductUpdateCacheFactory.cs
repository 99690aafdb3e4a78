/*
 * Hides how a ProductUpdateCache gets built; callers only call Create.
 */
using ManagementServer.Service.BLL.Models;

namespace ManagementServer.Service.BLL.Factories
{
    public interface IProductUpdateCacheFactory
    {
        ProductUpdateCache Create();
    }
}
