/*
 * Holds one policy row and keeps its navigation links consistent in memory from both ends. Scalar
 * columns are plain auto-properties. The single-reference properties (policy_device,
 * policy_schedule, policy_settings, custom_selection) store the new value in their field first,
 * then call a matching Fixup method that detaches the old partner and points the new one back
 * here. The three collections attach a CollectionChanged handler that sets or clears each item's
 * policy as items are added or removed. Validate is marked for Enterprise Library self-validation
 * and appends errors for a missing or overlong name or description to the caller's results.
 */
namespace ManagementServer.DataEntities
{
    
    /// <summary>
    /// HasSelfValidation makes the Enterprise Library validator look for methods marked
    /// SelfValidation on this class, which here means Validate.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    [Microsoft.Practices.EnterpriseLibrary.Validation.Validators.HasSelfValidationAttribute()]
    public class policy
    {
        #region Primitive Properties
    
        /// <summary>
        /// Dependents copy this value only when they are linked through their own policy property.
        /// Because it is a plain auto-property, changing it later does not reach entities that are
        /// already linked.
        /// </summary>
        public virtual long PolicyId
        {
            get;
            set;
        }
    
        public virtual string PolicyName
        {
            get;
            set;
        }
    
        public virtual string Description
        {
            get;
            set;
        }
    
        public virtual System.DateTime CreationDate
        {
            get;
            set;
        }
    
        public virtual System.DateTime LastModified
        {
            get;
            set;
        }
    
        public virtual string OwnerName
        {
            get;
            set;
        }
    
        public virtual int PolicySelectionType
        {
            get;
            set;
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Created on first read, so callers never get null. The new FixupCollection is subscribed
        /// to Fixupagent_policies so that adds and removes update each item's policy.
        /// </summary>
        public virtual System.Collections.Generic.ICollection<agent_policies> agent_policies
        {
            get
            {
                if (_agent_policies == null)
                {
                    var newCollection = new FixupCollection<agent_policies>();
                    newCollection.CollectionChanged += Fixupagent_policies;
                    _agent_policies = newCollection;
                }
                return _agent_policies;
            }
            // Moves the fixup handler from the old collection to the new one. A value that is not
            // a FixupCollection, such as a plain List, gets no handler, so later changes to it do
            // not set item.policy. Items already inside the assigned collection are not touched
            // here. Assigning null makes the next read create a fresh empty collection.
            set
            {
                if (!ReferenceEquals(_agent_policies, value))
                {
                    var previousValue = _agent_policies as FixupCollection<agent_policies>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupagent_policies;
                    }
                    _agent_policies = value;
                    var newValue = value as FixupCollection<agent_policies>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupagent_policies;
                    }
                }
            }
        }
        private System.Collections.Generic.ICollection<agent_policies> _agent_policies;
    
        /// <summary>
        /// Same lazy creation and handler swap as agent_policies, wired to Fixupgroup_policies.
        /// </summary>
        public virtual System.Collections.Generic.ICollection<group_policies> group_policies
        {
            get
            {
                if (_group_policies == null)
                {
                    var newCollection = new FixupCollection<group_policies>();
                    newCollection.CollectionChanged += Fixupgroup_policies;
                    _group_policies = newCollection;
                }
                return _group_policies;
            }
            set
            {
                if (!ReferenceEquals(_group_policies, value))
                {
                    var previousValue = _group_policies as FixupCollection<group_policies>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupgroup_policies;
                    }
                    _group_policies = value;
                    var newValue = value as FixupCollection<group_policies>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupgroup_policies;
                    }
                }
            }
        }
        private System.Collections.Generic.ICollection<group_policies> _group_policies;
    
        /// <summary>
        /// One-to-one link. The field is assigned before Fixuppolicy_device runs. When the fixup
        /// sets policy_device.policy = this and that setter calls back into this property, the
        /// ReferenceEquals check sees the same object and the recursion stops.
        /// </summary>
        public virtual policy_device policy_device
        {
            get
            {
                return _policy_device;
            }
            set
            {
                if (!ReferenceEquals(_policy_device, value))
                {
                    var previousValue = _policy_device;
                    _policy_device = value;
                    Fixuppolicy_device(previousValue);
                }
            }
        }
        private policy_device _policy_device;
    
        /// <summary>
        /// Same one-to-one pattern as policy_device, using Fixuppolicy_schedule.
        /// </summary>
        public virtual policy_schedule policy_schedule
        {
            get
            {
                return _policy_schedule;
            }
            set
            {
                if (!ReferenceEquals(_policy_schedule, value))
                {
                    var previousValue = _policy_schedule;
                    _policy_schedule = value;
                    Fixuppolicy_schedule(previousValue);
                }
            }
        }
        private policy_schedule _policy_schedule;
    
        /// <summary>
        /// Same lazy creation and handler swap as agent_policies, wired to Fixuppolicy_selections.
        /// </summary>
        public virtual System.Collections.Generic.ICollection<policy_selections> policy_selections
        {
            get
            {
                if (_policy_selections == null)
                {
                    var newCollection = new FixupCollection<policy_selections>();
                    newCollection.CollectionChanged += Fixuppolicy_selections;
                    _policy_selections = newCollection;
                }
                return _policy_selections;
            }
            set
            {
                if (!ReferenceEquals(_policy_selections, value))
                {
                    var previousValue = _policy_selections as FixupCollection<policy_selections>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixuppolicy_selections;
                    }
                    _policy_selections = value;
                    var newValue = value as FixupCollection<policy_selections>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixuppolicy_selections;
                    }
                }
            }
        }
        private System.Collections.Generic.ICollection<policy_selections> _policy_selections;
    
        /// <summary>
        /// Same one-to-one pattern as policy_device, using Fixuppolicy_settings.
        /// </summary>
        public virtual policy_settings policy_settings
        {
            get
            {
                return _policy_settings;
            }
            set
            {
                if (!ReferenceEquals(_policy_settings, value))
                {
                    var previousValue = _policy_settings;
                    _policy_settings = value;
                    Fixuppolicy_settings(previousValue);
                }
            }
        }
        private policy_settings _policy_settings;
    
        /// <summary>
        /// Unlike the other single references, the far end here is a collection
        /// (custom_selection.policy). Fixupcustom_selection therefore adds this policy to that
        /// collection or removes it, instead of assigning a reference.
        /// </summary>
        public virtual custom_selection custom_selection
        {
            get
            {
                return _custom_selection;
            }
            set
            {
                if (!ReferenceEquals(_custom_selection, value))
                {
                    var previousValue = _custom_selection;
                    _custom_selection = value;
                    Fixupcustom_selection(previousValue);
                }
            }
        }
        private custom_selection _custom_selection;

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Example: device D belongs to policy A, and B.policy_device = D runs. B stores D, then
        /// sets D.policy = B. D's fixup sees previous A with A.policy_device == D and clears it. It
        /// then sets B.policy_device = D, which is a no-op by reference, and copies B.PolicyId into
        /// D.PolicyId.
        /// </summary>
        private void Fixuppolicy_device(policy_device previousValue)
        {
            // The ReferenceEquals guard leaves the old device alone if it has already been linked
            // to a different policy.
            if (previousValue != null && ReferenceEquals(previousValue.policy, this))
            {
                previousValue.policy = null;
            }
    
            if (this.policy_device != null)
            {
                this.policy_device.policy = this;
            }
        }
    
        /// <summary>
        /// Same unlink-then-link steps as Fixuppolicy_device, applied to the schedule.
        /// </summary>
        private void Fixuppolicy_schedule(policy_schedule previousValue)
        {
            if (previousValue != null && ReferenceEquals(previousValue.policy, this))
            {
                previousValue.policy = null;
            }
    
            if (this.policy_schedule != null)
            {
                this.policy_schedule.policy = this;
            }
        }
    
        /// <summary>
        /// Same unlink-then-link steps as Fixuppolicy_device, applied to the settings.
        /// </summary>
        private void Fixuppolicy_settings(policy_settings previousValue)
        {
            if (previousValue != null && ReferenceEquals(previousValue.policy, this))
            {
                previousValue.policy = null;
            }
    
            if (this.policy_settings != null)
            {
                this.policy_settings.policy = this;
            }
        }
    
        /// <summary>
        /// The Contains checks stop this policy from being listed twice in custom_selection.policy,
        /// and skip Remove when it is already gone.
        /// </summary>
        private void Fixupcustom_selection(custom_selection previousValue)
        {
            if (previousValue != null && previousValue.policy.Contains(this))
            {
                previousValue.policy.Remove(this);
            }
    
            if (this.custom_selection != null)
            {
                if (!this.custom_selection.policy.Contains(this))
                {
                    this.custom_selection.policy.Add(this);
                }
            }
        }
    
        /// <summary>
        /// Runs on every change to agent_policies. Added items are pointed at this policy
        /// unconditionally. Removed items are cleared only if they still point here, so an item
        /// already moved to another policy keeps its new link.
        /// </summary>
        private void Fixupagent_policies(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (agent_policies item in e.NewItems)
                {
                    item.policy = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (agent_policies item in e.OldItems)
                {
                    if (ReferenceEquals(item.policy, this))
                    {
                        item.policy = null;
                    }
                }
            }
        }
    
        /// <summary>
        /// Same add and remove handling as Fixupagent_policies, for group_policies items.
        /// </summary>
        private void Fixupgroup_policies(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (group_policies item in e.NewItems)
                {
                    item.policy = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (group_policies item in e.OldItems)
                {
                    if (ReferenceEquals(item.policy, this))
                    {
                        item.policy = null;
                    }
                }
            }
        }
    
        /// <summary>
        /// Setting item.policy = this runs the item's own fixup, which removes it from any previous
        /// policy's policy_selections and copies this policy's PolicyId into it.
        /// </summary>
        private void Fixuppolicy_selections(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (policy_selections item in e.NewItems)
                {
                    item.policy = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (policy_selections item in e.OldItems)
                {
                    if (ReferenceEquals(item.policy, this))
                    {
                        item.policy = null;
                    }
                }
            }
        }
    
        #endregion
        #region Data Validation
    
        /// <summary>
        /// Validates that a policy has the minimum number of properties set
        /// </summary>
        [Microsoft.Practices.EnterpriseLibrary.Validation.Validators.SelfValidationAttribute()]
        public void Validate(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults results)
        {
            // validate name
            if (string.IsNullOrWhiteSpace(PolicyName))
            {
                // Null, empty and whitespace-only names all add PolicyNameRequired and skip the
                // length check.
                results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult(ManagementServer.DataEntities.Localization.LocalizedText.PolicyNameRequired, typeof(policy), "PolicyName", "PolicyNameRequired", null));
            }
            else
            {
                // Length counts UTF-16 characters, including leading and trailing spaces. A
                // 50-character name passes; a 51-character name adds PolicyNameLength.
                bool invalidName = (PolicyName.Length <= 0 || PolicyName.Length > 50);
                if (invalidName)
                {
                    results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult(ManagementServer.DataEntities.Localization.LocalizedText.PolicyNameLength, typeof(policy), "PolicyName", "PolicyNameLength", null));
                }
            }
            
            // validate description
            if (string.IsNullOrWhiteSpace(Description))
            {
                // Description checks run whatever the name result was, so one call can add up to
                // two results.
                results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult(ManagementServer.DataEntities.Localization.LocalizedText.PolicyDescriptionRequired, typeof(policy), "Description", "PolicyDescriptionRequired", null));
            }
            else
            {
                // The upper bound is 200 characters. For example, a 201-character description adds
                // PolicyDescriptionLength.
                bool invalidDescription = (Description.Length <= 0 || Description.Length > 200);
                if (invalidDescription)
                {
                    results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult(ManagementServer.DataEntities.Localization.LocalizedText.PolicyDescriptionLength, typeof(policy), "Description", "PolicyDescriptionLength", null));
                }
            }
        }

        #endregion
    }
}
