using System;
using System.ServiceModel.Configuration;

namespace ManagementServer.Web.ExceptionHandling
{
    /// <summary>
    /// Class JSON error WEBX HTTP behavior element. This is required so that behavior can be added to the service configuration to intercept errors are return
    /// them in a JSON format. In total, to enable this extension, the {@code <extensions>} section with the {@code <behaviorExtensions>} and set the
    /// {@code <errorHandler>} element behavior within the behaviors service type configuration.
    /// </summary>
    public class JsonErrorWebHttpBehaviorElement : BehaviorExtensionElement
    {
        /// <summary>
        /// Gets the type of behavior.
        /// </summary>
        /// <value>The type of the behavior.</value>
        public override Type BehaviorType
        {
            // The configuration system reads this type to check that the behavior matches the
            // extension it is registered under.
            get
            {
                return typeof(JsonErrorWebHttpBehavior);
            }
        }

        /// <summary>
        /// Creates a behavior extension based on the current configuration settings.
        /// </summary>
        /// <returns>Object</returns>
        protected override object CreateBehavior()
        {
            return new JsonErrorWebHttpBehavior();
        }
    }
}
