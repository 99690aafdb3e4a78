namespace ManagementServer.DataEntities
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    /// <summary>
    /// There are no comments for email_server_types in the schema.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class email_server_types
    {
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property EmailServerTypeId in the schema.
        /// </summary>
        public virtual long EmailServerTypeId
        {
            get;
            set;
        }
    
        public virtual string Name
        {
            get;
            set;
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// There are no comments for email_settings in the schema.
        /// </summary>
        public virtual ICollection<email_settings> email_settings
        {
            get
            {
                if (_email_settings == null)
                {
                    var newCollection = new FixupCollection<email_settings>();
                    newCollection.CollectionChanged += Fixupemail_settings;
                    _email_settings = newCollection;
                }
                return _email_settings;
            }
            set
            {
                if (!ReferenceEquals(_email_settings, value))
                {
                    var previousValue = _email_settings as FixupCollection<email_settings>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupemail_settings;
                    }
                    _email_settings = value;
                    var newValue = value as FixupCollection<email_settings>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupemail_settings;
                    }
                }
            }
        }
        private ICollection<email_settings> _email_settings;

        #endregion
        #region Association Fixup
    
        private void Fixupemail_settings(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (email_settings item in e.NewItems)
                {
                    item.email_server_types = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (email_settings item in e.OldItems)
                {
                    if (ReferenceEquals(item.email_server_types, this))
                    {
                        item.email_server_types = null;
                    }
                }
            }
        }

        #endregion
    }
}
