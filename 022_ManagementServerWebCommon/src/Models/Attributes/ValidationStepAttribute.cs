/*
 * Attribute that carries one integer step number, which is fixed when the attribute is built.
 */
using System;

namespace ManagementServer.Web.Common.Models.Attributes
{
    public class ValidationStepAttribute : Attribute
    {
        public ValidationStepAttribute(int step)
        {
            Step = step;
        }

        public int Step { get; private set; }
    }
}
