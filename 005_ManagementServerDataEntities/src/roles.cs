/*
 * Holds one role: its name, description, timestamps, and boolean permission flags for viewing,
 * editing, starting backups, creating restores and stopping jobs, plus AccessAllGroups. The flags
 * carry no logic here and are stored as given. The users collection is the one-to-many side of the
 * link with users. It is created on first read, and its CollectionChanged handler sets each added
 * user's roles to this role and clears the link of removed users that still point here.
 */
namespace ManagementServer.DataEntities
{
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class roles
    {
        #region Primitive Properties
    
        public virtual long RoleId
        {
            get;
            set;
        }
    
        public virtual string RoleName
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
    
        /// <summary>
        /// Each permission flag is independent; this class does not make an Edit flag imply its
        /// View counterpart.
        /// </summary>
        public virtual bool ViewAgentsAndGroups
        {
            get;
            set;
        }
    
        public virtual bool ViewUsers
        {
            get;
            set;
        }
    
        public virtual bool ViewRoles
        {
            get;
            set;
        }
    
        public virtual bool ViewAlerts
        {
            get;
            set;
        }
    
        public virtual bool ViewReports
        {
            get;
            set;
        }
    
        public virtual bool ViewDashboard
        {
            get;
            set;
        }
    
        public virtual bool ViewBackupJobs
        {
            get;
            set;
        }
    
        public virtual bool ViewJobHistory
        {
            get;
            set;
        }
    
        public virtual bool ViewBackupLogs
        {
            get;
            set;
        }
    
        public virtual bool ViewSettings
        {
            get;
            set;
        }
    
        public virtual bool EditGroups
        {
            get;
            set;
        }
    
        public virtual bool EditUsers
        {
            get;
            set;
        }
    
        public virtual bool EditRoles
        {
            get;
            set;
        }
    
        public virtual bool EditAlerts
        {
            get;
            set;
        }
    
        public virtual bool EditReports
        {
            get;
            set;
        }
    
        public virtual bool EditAgents
        {
            get;
            set;
        }
    
        public virtual bool EditDashboard
        {
            get;
            set;
        }
    
        public virtual bool EditBackupJobs
        {
            get;
            set;
        }
    
        public virtual bool EditSettings
        {
            get;
            set;
        }
    
        public virtual bool StartBackupJobs
        {
            get;
            set;
        }
    
        public virtual bool CreateRestoreJobs
        {
            get;
            set;
        }

        public virtual bool StopJobs
        {
            get;
            set;
        }
         
        public virtual bool AccessAllGroups
        {
            get;
            set;
        }
        
        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Reading the property never returns null, because the first read creates a
        /// FixupCollection wired to Fixupusers. Assigning null discards the collection, and the
        /// next read creates a new empty one.
        /// </summary>
        public virtual System.Collections.Generic.ICollection<users> users
        {
            get
            {
                if (_users == null)
                {
                    var newCollection = new FixupCollection<users>();
                    newCollection.CollectionChanged += Fixupusers;
                    _users = newCollection;
                }
                return _users;
            }
            // Moves the Fixupusers subscription from the old collection to the new one. Users
            // already inside an assigned collection are not updated. A collection that is not a
            // FixupCollection receives no handler, so its later changes leave each user's roles
            // untouched.
            set
            {
                if (!ReferenceEquals(_users, value))
                {
                    var previousValue = _users as FixupCollection<users>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupusers;
                    }
                    _users = value;
                    var newValue = value as FixupCollection<users>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupusers;
                    }
                }
            }
        }
        private System.Collections.Generic.ICollection<users> _users;

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Added users are pointed at this role unconditionally. Removed users are cleared only
        /// when their roles still refers to this role, so a user already moved elsewhere keeps that
        /// link. Example: adding user U to R2.users sets U.roles = R2. If U is later removed from
        /// R1.users, the guard sees R2 and leaves U alone.
        /// </summary>
        private void Fixupusers(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (users item in e.NewItems)
                {
                    item.roles = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (users item in e.OldItems)
                {
                    if (ReferenceEquals(item.roles, this))
                    {
                        item.roles = null;
                    }
                }
            }
        }

        #endregion
    }
}
