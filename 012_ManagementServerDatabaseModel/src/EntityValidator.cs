/*
 * Validates a batch of objects with Enterprise Library validators created for each object's
 * runtime type. It reports every failure together in one WCF fault instead of stopping at the
 * first invalid entity.
 */
using System.Linq;
using System.Collections.Generic;
using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;

namespace ManagementServer.Database.Model
{
    public class EntityValidator
    {
        /// <summary>
        /// Validates the specified entities.
        /// </summary>
        /// <param name="entities">The entities.</param>
        public void Validate(IEnumerable<object> entities)
        {
            // Validators come from the runtime type, so rules on the concrete class apply, such as
            // group's self-validation. Only the result sets that are not valid are kept.
            var results = entities.Select(entity => new
            {
                entity,
                type = entity.GetType()
            }).Select(f => new
            {
                f,
                validator = ValidationFactory.CreateValidator(f.type)
            }).Select(f => new
            {
                f,
                results = f.validator.Validate(f.f.entity)
            })
            .Where(f => !f.results.IsValid).Select(f => f.results).ToArray();

            // An empty input, or entities that are all valid, leave this array empty, and the
            // method returns without throwing.
            if (results.Length > 0)
            {
                var wcfResult = new ValidationFault();
                foreach (var r in results)
                {
                    foreach (var item in r)
                    {
                        var detail = new ValidationDetail(item.Message, item.Key, item.Tag);
                        wcfResult.Details.Add(detail);
                    }
                }

                if (!wcfResult.IsValid)
                {
                    throw new FaultException<ValidationFault>(wcfResult);
                }
            }
        }
    }
}
