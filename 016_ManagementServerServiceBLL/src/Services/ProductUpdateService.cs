/*
 * Asks an application update server for the newest update of the running product and returns it as
 * a cache object stamped with the check time. The server client is created once per instance. The
 * product description sent with each request is built lazily from the executing assembly's file
 * version info on the first call and reused afterwards.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using AutoMapper;
using ManagementServer.Service.BLL.Factories;
using ManagementServer.Service.BLL.Models;
using ApplicationUpdateServerClient = ManagementServer.ApplicationUpdateServerClient;

namespace ManagementServer.Service.BLL.Services
{
    public class ProductUpdateService
    {
        private readonly ApplicationUpdateServerClient.Client                      client;
        private readonly Lazy<ApplicationUpdateServerClient.Product>               product;
        private readonly IProductUpdateCacheFactory productUpdateCacheFactory;
        private readonly IMapper                                                            mapper;

        public ProductUpdateService(IProductUpdateCacheFactory productUpdateCacheFactory, IMapper mapper, Uri applicationUpdateServerUrl, bool ignoreSslCertificateErrors)
        {
            client = new ApplicationUpdateServerClient.Client(applicationUpdateServerUrl, ignoreSslCertificateErrors);
            // Lazy defers reading the version info to the first GetLatestProductUpdate; a
            // FileVersion that Version cannot parse makes that call throw.
            product = new Lazy<ApplicationUpdateServerClient.Product>(() =>
            {
                FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                return new ApplicationUpdateServerClient.Product
                {
                    CompanyName = fileVersionInfo.CompanyName,
                    Name = fileVersionInfo.ProductName,
                    Version = new Version(fileVersionInfo.FileVersion)
                };
            });
            this.productUpdateCacheFactory = productUpdateCacheFactory;
            this.mapper = mapper;
        }

        public ProductUpdateCache GetLatestProductUpdate(string[] releaseChannels)
        {
            // Each call starts from a new cache object. Update fields are mapped onto it only when
            // the server returns an update, but LastCheckedForUpdate is set either way, so a null
            // result still records when the check happened.
            var productUpdateCache = productUpdateCacheFactory.Create();
            var productUpdate = client.GetLatestProductUpdate(releaseChannels, product.Value);
            if (productUpdate != null)
                mapper.Map(productUpdate, productUpdateCache);
            productUpdateCache.LastCheckedForUpdate = DateTime.UtcNow;
            return productUpdateCache;
        }
    }
}
