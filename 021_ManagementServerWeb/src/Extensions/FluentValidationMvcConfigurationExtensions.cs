/*
 * Registers FluentValidation validators found in the assembly of a marker type into dependency
 * injection.
 */
using FluentValidation;
using static FluentValidation.AssemblyScanner;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace ManagementServer.Web.Extensions
{
    public static class FluentValidationMvcConfigurationExtensions
    {
        /// <summary>
        /// Each scan result pairs a validator interface with its implementing type. Each pair is
        /// added as a transient service unless the filter returns false. A null filter registers
        /// all of them, and calling this twice adds duplicate registrations.
        /// </summary>
        public static void FindValidatorsInAssemblyContaining<T>(this IServiceCollection services, Func<AssemblyScanResult, bool> filter = null)
        {
            AssemblyScanner.FindValidatorsInAssemblyContaining<T>()
                .ForEach(pair =>
                {
                    if ((filter != null) && !filter(pair))
                    {
                        return;
                    }
                    services.Add(ServiceDescriptor.Transient(pair.InterfaceType, pair.ValidatorType));
                });
        }
    }
}
