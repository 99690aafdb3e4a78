/*
 * Holds one selection row of a policy, with its own PolicySelectionId, a type string and a path
 * string. Unlike the one-to-one entities, its policy link is many-to-one. Fixup therefore moves
 * the row between policies' policy_selections collections and copies the owner's PolicyId into it.
 */
namespace ManagementServer.DataEntities
{
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class policy_selections
    {
        #region Primitive Properties
    
        public virtual long PolicySelectionId
        {
            get;
            set;
        }
    
        /// <summary>
        /// A differing id detaches the current policy. That removes this row from the policy's
        /// policy_selections collection.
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
    
        public virtual string SelectionType
        {
            get;
            set;
        }
    
        public virtual string Path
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
        /// The field has already changed when the row is removed from the old collection. The
        /// collection's handler therefore sees this item's policy as different and does not null
        /// it. The Contains check on the new collection prevents adding the row twice.
        /// </summary>
        private void Fixuppolicy(policy previousValue)
        {
            if (previousValue != null && previousValue.policy_selections.Contains(this))
            {
                previousValue.policy_selections.Remove(this);
            }
    
            if (this.policy != null)
            {
                if (!this.policy.policy_selections.Contains(this))
                {
                    this.policy.policy_selections.Add(this);
                }
                if (PolicyId != this.policy.PolicyId)
                {
                    PolicyId = this.policy.PolicyId;
                }
            }
        }

        #endregion
    }
}
