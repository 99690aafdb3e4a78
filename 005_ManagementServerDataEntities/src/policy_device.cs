/*
 * Holds the device details of one policy and keeps its one-to-one link with policy in step from
 * this side. PolicyId is the key shared with the owning policy: linking copies the policy's id in,
 * and writing a different id detaches the linked policy.
 */
namespace ManagementServer.DataEntities
{
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class policy_device
    {
        #region Primitive Properties
    
        /// <summary>
        /// Example: while linked to a policy with PolicyId 7, setting 9 first sets policy to null,
        /// whose fixup clears that policy's policy_device, and then stores 9. Setting 7 when it is
        /// already 7 changes nothing.
        /// </summary>
        public virtual long PolicyId
        {
            get
            {
                return _policyId;
            }
            set
            {
                if (_policyId != value)
                {
                    if (policy != null && policy.PolicyId != value)
                    {
                        policy = null;
                    }
                    _policyId = value;
                }
            }
        }
        private long _policyId;
    
        public virtual string DevicePath
        {
            get;
            set;
        }
    
        public virtual string MediaName
        {
            get;
            set;
        }
    
        public virtual string SessionName
        {
            get;
            set;
        }

        #endregion
        #region Navigation Properties
    
        public virtual policy policy
        {
            get
            {
                return _policy;
            }
            set
            {
                if (!ReferenceEquals(_policy, value))
                {
                    var previousValue = _policy;
                    _policy = value;
                    Fixuppolicy(previousValue);
                }
            }
        }
        private policy _policy;

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Clears the old policy's back-reference only if it still points here. Then it points the
        /// new policy at this device and copies its id. That copy goes through the PolicyId setter,
        /// which keeps the link because the two values now match.
        /// </summary>
        private void Fixuppolicy(policy previousValue)
        {
            if (previousValue != null && ReferenceEquals(previousValue.policy_device, this))
            {
                previousValue.policy_device = null;
            }
    
            if (this.policy != null)
            {
                this.policy.policy_device = this;
                if (PolicyId != this.policy.PolicyId)
                {
                    PolicyId = this.policy.PolicyId;
                }
            }
        }

        #endregion
    }
}
