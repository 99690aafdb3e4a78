namespace ManagementServer.DataEntities {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using System.Data.EntityClient;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Metadata.Edm;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using ManagementServer.Helpers.EntityValidation.ExtendedClasses;
    using Microsoft.Practices.EnterpriseLibrary.Validation;
    using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
    using ManagementServer.DataEntities.Localization;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [HasSelfValidation()]
    [GeneratedCode("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class custom_selection
    {

        #region Entity Validation

        /// <summary>
        /// Performs general validation of the entity type.
        /// </summary>
        [SelfValidation()]
        public void Validate(ValidationResults results)
        {
            if (string.IsNullOrWhiteSpace(CustomSelectionName))
            {
                results.AddResult(new ValidationResult(LocalizedText.CustomSelectionNameRequired, typeof(custom_selection), "CustomSelectionName", "CustomSelectionNameRequired", null));
                return;
            }
            
            if ((CustomSelectionName.Length <= 0) || (CustomSelectionName.Length > 50))
            {
                results.AddResult(new ValidationResult(LocalizedText.CustomSelectionNameLength, typeof(custom_selection), "CustomSelectionName", "CustomSelectionNameLength", null));
            }
        }

        #endregion

        #region Primitive Properties
    
        public virtual long CustomSelectionId
        {
            get;
            set;
        }
    
        public virtual string CustomSelectionName
        {
            get;
            set;
        }
    
        public virtual string Description
        {
            get;
            set;
        }
    
        public virtual string IncludeMask
        {
            get;
            set;
        }
    
        public virtual string ExcludeMask
        {
            get;
            set;
        }
    
        public virtual int CustomSelectionType
        {
            get;
            set;
        }

        #endregion
        
        #region Navigation Properties
    
        private global::System.Collections.Generic.ICollection<custom_selection_paths> _custom_selection_paths;

        public virtual global::System.Collections.Generic.ICollection<custom_selection_paths> custom_selection_paths
        {
            get
            {
                if (_custom_selection_paths == null)
                {
                    var newCollection = new FixupCollection<custom_selection_paths>();
                    newCollection.CollectionChanged += Fixupcustom_selection_paths;
                    _custom_selection_paths = newCollection;
                }
                return _custom_selection_paths;
            }
            set
            {
                if (!ReferenceEquals(_custom_selection_paths, value))
                {
                    var previousValue = _custom_selection_paths as FixupCollection<custom_selection_paths>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupcustom_selection_paths;
                    }
                    _custom_selection_paths = value;
                    var newValue = value as FixupCollection<custom_selection_paths>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupcustom_selection_paths;
                    }
                }
            }
        }
        private global::System.Collections.Generic.ICollection<agent_policies> _agent_policies;
        
        public virtual global::System.Collections.Generic.ICollection<agent_policies> agent_policies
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
        private global::System.Collections.Generic.ICollection<group_policies> _group_policies;
        
        public virtual global::System.Collections.Generic.ICollection<group_policies> group_policies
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
        private global::System.Collections.Generic.ICollection<policy> _policy;
        
        public virtual global::System.Collections.Generic.ICollection<policy> policy
        {
            get
            {
                if (_policy == null)
                {
                    var newCollection = new FixupCollection<policy>();
                    newCollection.CollectionChanged += Fixuppolicy;
                    _policy = newCollection;
                }
                return _policy;
            }
            set
            {
                if (!ReferenceEquals(_policy, value))
                {
                    var previousValue = _policy as FixupCollection<policy>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixuppolicy;
                    }
                    _policy = value;
                    var newValue = value as FixupCollection<policy>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixuppolicy;
                    }
                }
            }
        }

        #endregion


        #region Association Fixup
    
        private void Fixupcustom_selection_paths(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (custom_selection_paths item in e.NewItems)
                {
                    item.custom_selection = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (custom_selection_paths item in e.OldItems)
                {
                    if (ReferenceEquals(item.custom_selection, this))
                    {
                        item.custom_selection = null;
                    }
                }
            }
        }
    
        private void Fixupagent_policies(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (agent_policies item in e.NewItems)
                {
                    item.custom_selection = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (agent_policies item in e.OldItems)
                {
                    if (ReferenceEquals(item.custom_selection, this))
                    {
                        item.custom_selection = null;
                    }
                }
            }
        }
    
        private void Fixupgroup_policies(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (group_policies item in e.NewItems)
                {
                    item.custom_selection = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (group_policies item in e.OldItems)
                {
                    if (ReferenceEquals(item.custom_selection, this))
                    {
                        item.custom_selection = null;
                    }
                }
            }
        }
    
        private void Fixuppolicy(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (policy item in e.NewItems)
                {
                    item.custom_selection = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (policy item in e.OldItems)
                {
                    if (ReferenceEquals(item.custom_selection, this))
                    {
                        item.custom_selection = null;
                    }
                }
            }
        }

        #endregion
    }
}
