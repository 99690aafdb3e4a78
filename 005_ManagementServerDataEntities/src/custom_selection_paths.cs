namespace ManagementServer.DataEntities {
    using System;
    using System.Collections.Generic;
    using System.Data.EntityClient;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Metadata.Edm;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;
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
    public class custom_selection_paths
    {
        private long _customSelectionId;

        #region Entity Validation

        /// <summary>
        /// Performs general validation of the entity type.
        /// </summary>
        [SelfValidation()]
        public void Validate(ValidationResults results)
        {
            if (string.IsNullOrWhiteSpace(SelectionPath))
            {
                results.AddResult(new ValidationResult(LocalizedText.CustomSelectionPathRequired, typeof(custom_selection_paths), "SelectionPath", "CustomSelectionPathRequired", null));
                return;
            }
            
            if ((SelectionPath.Length <= 0) || (SelectionPath.Length > 50))
            {
                results.AddResult(new ValidationResult(LocalizedText.CustomSelectionPathLength, typeof(custom_selection_paths), "SelectionPath", "CustomSelectionPathLength", null));
            }
        }

        #endregion

        #region Primitive Properties
    
        public virtual long CustomSelectionPathId
        {
            get;
            set;
        }
    
        public virtual long CustomSelectionId
        {
            get
            {
                return _customSelectionId;
            }
            set
            {
                if (_customSelectionId != value)
                {
                    if (custom_selection != null && custom_selection.CustomSelectionId != value)
                    {
                        custom_selection = null;
                    }
                    _customSelectionId = value;
                }
            }
        }
    
        public virtual string SelectionType
        {
            get;
            set;
        }
    
        public virtual string SelectionPath
        {
            get;
            set;
        }

        #endregion

        #region Navigation Properties
    
        private custom_selection _custom_selection;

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

        #endregion


        #region Association Fixup
    
        private void Fixupcustom_selection(custom_selection previousValue)
        {
            if (previousValue != null && previousValue.custom_selection_paths.Contains(this))
            {
                previousValue.custom_selection_paths.Remove(this);
            }
    
            if (custom_selection != null)
            {
                if (!custom_selection.custom_selection_paths.Contains(this))
                {
                    custom_selection.custom_selection_paths.Add(this);
                }
                if (CustomSelectionId != custom_selection.CustomSelectionId)
                {
                    CustomSelectionId = custom_selection.CustomSelectionId;
                }
            }
        }

        #endregion
    }
}
