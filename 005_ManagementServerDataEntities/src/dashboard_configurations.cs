namespace ManagementServer.DataEntities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    /// <summary>
    /// There are no comments for dashboard_configurations in the schema.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class dashboard_configurations
    {
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property DashboardConfigurationId in the schema.
        /// </summary>
        public virtual long DashboardConfigurationId
        {
            get;
            set;
        }
    
        /// <summary>
        /// There are no comments for Property UserId in the schema.
        /// </summary>
        public virtual long UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                if (_userId != value)
                {
                    if (this.users != null && this.users.UserId != value)
                    {
                        this.users = null;
                    }
                    _userId = value;
                }
            }
        }
        private long _userId;
    
        /// <summary>
        /// There are no comments for Property JobStatusId in the schema.
        /// </summary>
        public virtual long JobStatusId
        {
            get
            {
                return _jobStatusId;
            }
            set
            {
                if (_jobStatusId != value)
                {
                    if (this.job_status != null && this.job_status.JobStatusId != value)
                    {
                        this.job_status = null;
                    }
                    _jobStatusId = value;
                }
            }
        }
        private long _jobStatusId;
    
        public virtual int JobStatusDays
        {
            get;
            set;
        }
    
        public virtual int NumberOfTopCustomers
        {
            get;
            set;
        }
    
        /// <summary>
        /// There are no comments for Property ModifiedBy in the schema.
        /// </summary>
        public virtual long ModifiedBy
        {
            get
            {
                return _modifiedBy;
            }
            set
            {
                if (_modifiedBy != value)
                {
                    if (users1 != null && users1.UserId != value)
                    {
                        users1 = null;
                    }
                    _modifiedBy = value;
                }
            }
        }
        private long _modifiedBy;
    
        public virtual System.DateTime ModifiedDate
        {
            get;
            set;
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// There are no comments for dashboard_configuration_groups in the schema.
        /// </summary>
        public virtual ICollection<dashboard_configuration_groups> dashboard_configuration_groups
        {
            get
            {
                if (_dashboard_configuration_groups == null)
                {
                    var newCollection = new FixupCollection<dashboard_configuration_groups>();
                    newCollection.CollectionChanged += Fixupdashboard_configuration_groups;
                    _dashboard_configuration_groups = newCollection;
                }
                return _dashboard_configuration_groups;
            }
            set
            {
                if (!ReferenceEquals(_dashboard_configuration_groups, value))
                {
                    var previousValue = _dashboard_configuration_groups as FixupCollection<dashboard_configuration_groups>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupdashboard_configuration_groups;
                    }
                    _dashboard_configuration_groups = value;
                    var newValue = value as FixupCollection<dashboard_configuration_groups>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupdashboard_configuration_groups;
                    }
                }
            }
        }
        private ICollection<dashboard_configuration_groups> _dashboard_configuration_groups;
    
        /// <summary>
        /// There are no comments for job_status in the schema.
        /// </summary>
        public virtual job_status job_status
        {
            get
            {
                return _job_status;
            }
            set
            {
                if (!ReferenceEquals(_job_status, value))
                {
                    var previousValue = _job_status;
                    _job_status = value;
                    Fixupjob_status(previousValue);
                }
            }
        }
        private job_status _job_status;
    
        /// <summary>
        /// There are no comments for users in the schema.
        /// </summary>
        public virtual users users
        {
            get
            {
                return _users;
            }
            set
            {
                if (!ReferenceEquals(_users, value))
                {
                    var previousValue = _users;
                    _users = value;
                    Fixupusers(previousValue);
                }
            }
        }
        private users _users;
    
        /// <summary>
        /// There are no comments for users1 in the schema.
        /// </summary>
        public virtual users users1
        {
            get
            {
                return _users1;
            }
            set
            {
                if (!ReferenceEquals(_users1, value))
                {
                    var previousValue = _users1;
                    _users1 = value;
                    Fixupusers1(previousValue);
                }
            }
        }
        private users _users1;

        #endregion
        #region Association Fixup
    
        private void Fixupjob_status(job_status previousValue)
        {
            if (previousValue != null && previousValue.dashboard_configurations.Contains(this))
            {
                previousValue.dashboard_configurations.Remove(this);
            }
    
            if (job_status != null)
            {
                if (!job_status.dashboard_configurations.Contains(this))
                {
                    job_status.dashboard_configurations.Add(this);
                }
                if (JobStatusId != job_status.JobStatusId)
                {
                    JobStatusId = job_status.JobStatusId;
                }
            }
        }
    
        private void Fixupusers(users previousValue)
        {
            if (previousValue != null && previousValue.dashboard_configurations.Contains(this))
            {
                previousValue.dashboard_configurations.Remove(this);
            }
    
            if (users != null)
            {
                if (!users.dashboard_configurations.Contains(this))
                {
                    users.dashboard_configurations.Add(this);
                }
                if (UserId != users.UserId)
                {
                    UserId = users.UserId;
                }
            }
        }
    
        private void Fixupusers1(users previousValue)
        {
            if (previousValue != null && previousValue.dashboard_configurations1.Contains(this))
            {
                previousValue.dashboard_configurations1.Remove(this);
            }
    
            if (users1 != null)
            {
                if (!users1.dashboard_configurations1.Contains(this))
                {
                    users1.dashboard_configurations1.Add(this);
                }
                if (ModifiedBy != users1.UserId)
                {
                    ModifiedBy = users1.UserId;
                }
            }
        }
    
        private void Fixupdashboard_configuration_groups(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (dashboard_configuration_groups item in e.NewItems)
                {
                    item.dashboard_configurations = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (dashboard_configuration_groups item in e.OldItems)
                {
                    if (ReferenceEquals(item.dashboard_configurations, this))
                    {
                        item.dashboard_configurations = null;
                    }
                }
            }
        }

        #endregion
    }
}
