using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.EntityClient;
using System.Data.Objects.DataClasses;
using System.Data.Objects;
using System.CodeDom.Compiler;
using System.Collections.Specialized;
using System.Linq;
using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;

namespace ManagementServer.DataEntities
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class job_log
    {
		#region Primitive Properties
		private long _jobId;
        public virtual long JobId
        {
            get
            {
                return _jobId;
            }
            set
            {
                if (_jobId != value)
                {
                    if (job_history != null && job_history.JobId != value)
                    {
                        job_history = null;
                    }
                    _jobId = value;
                }
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual byte[] JobLog { get; set; }
		private int _jobTypeId;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual int JobTypeId
        {
            get
            {
                return _jobTypeId;
            }
            set
            {
                if (_jobTypeId != value)
                {
                    if (job_log_types != null && job_log_types.JobTypeId != value)
                    {
                        job_log_types = null;
                    }
                    _jobTypeId = value;
                }
            }
        }
		#endregion
		#region Navigation Properties
		private job_history _job_history;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual job_history job_history
        {
            get
            {
                return _job_history;
            }
            set
            {
                if (!ReferenceEquals(_job_history,value))
                {
                    var previousValue = _job_history;
                    _job_history = value;
                    Fixupjob_history(previousValue);
                }
            }
        }
		private job_log_types _job_log_types;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual job_log_types job_log_types
        {
            get
            {
                return _job_log_types;
            }
            set
            {
                if (!ReferenceEquals(_job_log_types,value))
                {
                    var previousValue = _job_log_types;
                    _job_log_types = value;
                    Fixupjob_log_types(previousValue);
                }
            }
        }
		#endregion
		#region Association Fixup

		private void Fixupjob_history(job_history previousValue)
        {
            if (previousValue != null && previousValue.job_log.Contains(this))
            {
                previousValue.job_log.Remove(this);
            }
            if (job_history != null)
            {
                if (!job_history.job_log.Contains(this))
                {
                    job_history.job_log.Add(this);
                }
                if (JobId != job_history.JobId)
                {
                    JobId = job_history.JobId;
                }
            }
        }

        private void Fixupjob_log_types(job_log_types previousValue)
        {
            if (previousValue != null && previousValue.job_log.Contains(this))
            {
                previousValue.job_log.Remove(this);
            }
            if (job_log_types != null)
            {
                if (!job_log_types.job_log.Contains(this))
                {
                    job_log_types.job_log.Add(this);
                }
                if (JobTypeId != job_log_types.JobTypeId)
                {
                    JobTypeId = job_log_types.JobTypeId;
                }
            }
        }
		#endregion
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class job_log_types
    {
		#region Primitive Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual int JobTypeId { get; set; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual string JobTypeName { get; set; }
		#endregion
		#region Navigation Properties
		private ICollection<job_log> _job_log;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual ICollection<job_log> job_log
        {
            get
            {
                if (_job_log == null)
                {
                    var newCollection = new FixupCollection<job_log>();
                    newCollection.CollectionChanged += Fixupjob_log;
                    _job_log = newCollection;
                }
                return _job_log;
            }
            set
            {
                if (!ReferenceEquals(_job_log, value))
                {
                    var previousValue = _job_log as FixupCollection<job_log>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupjob_log;
                    }
                    _job_log = value;
                    var newValue = value as FixupCollection<job_log>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupjob_log;
                    }
                }
            }
        }
		#endregion
		#region Association Fixup
        private void Fixupjob_log(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (job_log item in e.NewItems)
                {
                    item.job_log_types = this;
                }
            }
            if (e.OldItems != null)
            {
                foreach (job_log item in e.OldItems)
                {
                    if (ReferenceEquals(item.job_log_types, this))
                    {
                        item.job_log_types = null;
                    }
                }
            }
        }
		#endregion
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class job_status
    {
		#region Primitive Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual long JobStatusId { get; set; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual string Status { get; set; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual byte Value { get; set; }
		#endregion
		#region Navigation Properties
        private ICollection<action_job_statuses> _action_job_statuses;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual ICollection<action_job_statuses> action_job_statuses
        {
            get
            {
                if (_action_job_statuses == null)
                {
                    var newCollection = new FixupCollection<action_job_statuses>();
                    newCollection.CollectionChanged += Fixupaction_job_statuses;
                    _action_job_statuses = newCollection;
                }
                return _action_job_statuses;
            }
            set
            {
                if (!ReferenceEquals(_action_job_statuses, value))
                {
                    var previousValue = _action_job_statuses as FixupCollection<action_job_statuses>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupaction_job_statuses;
                    }
                    _action_job_statuses = value;
                    var newValue = value as FixupCollection<action_job_statuses>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupaction_job_statuses;
                    }
                }
            }
        }
        private ICollection<dashboard_configurations> _dashboard_configurations;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual ICollection<dashboard_configurations> dashboard_configurations
        {
            get
            {
                if (_dashboard_configurations == null)
                {
                    var newCollection = new FixupCollection<dashboard_configurations>();
                    newCollection.CollectionChanged += Fixupdashboard_configurations;
                    _dashboard_configurations = newCollection;
                }
                return _dashboard_configurations;
            }
            set
            {
                if (!ReferenceEquals(_dashboard_configurations, value))
                {
                    var previousValue = _dashboard_configurations as FixupCollection<dashboard_configurations>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupdashboard_configurations;
                    }
                    _dashboard_configurations = value;
                    var newValue = value as FixupCollection<dashboard_configurations>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupdashboard_configurations;
                    }
                }
            }
        }
		#endregion
		#region Association Fixup
        private void Fixupaction_job_statuses(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (action_job_statuses item in e.NewItems)
                {
                    item.job_status = this;
                }
            }
            if (e.OldItems != null)
            {
                foreach (action_job_statuses item in e.OldItems)
                {
                    if (ReferenceEquals(item.job_status, this))
                    {
                        item.job_status = null;
                    }
                }
            }
        }

        private void Fixupdashboard_configurations(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (dashboard_configurations item in e.NewItems)
                {
                    item.job_status = this;
                }
            }
            if (e.OldItems != null)
            {
                foreach (dashboard_configurations item in e.OldItems)
                {
                    if (ReferenceEquals(item.job_status, this))
                    {
                        item.job_status = null;
                    }
                }
            }
        }
		#endregion
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class job_types
    {
		#region Primitive Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual long JobTypeId { get; set; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual byte Value { get; set; }
		#endregion
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class notifications
    {
		#region Primitive Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual long NotificationId { get; set; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual string BackupClientVersionNumber { get; set; }
		private long _jobId;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual long JobId
        {
            get
            {
                return _jobId;
            }
            set
            {
                if (_jobId != value)
                {
                    if (job_history != null && job_history.JobId != value)
                    {
                        job_history = null;
                    }
                    _jobId = value;
                }
            }
        }
		private long _actionId;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual long ActionId
        {
            get
            {
                return _actionId;
            }
            set
            {
                if (_actionId != value)
                {
                    if (actions != null && actions.ActionId != value)
                    {
                        actions = null;
                    }
                    _actionId = value;
                }
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual string Subject { get; set; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual string Body { get; set; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual string RecipientTo { get; set; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual DateTime CreatedDate { get; set; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual Nullable<DateTime> SentDateTime { get; set; }
		#endregion
		#region Navigation Properties
		private actions _actions;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual actions actions
        {
            get
            {
                return _actions;
            }
            set
            {
                if (!ReferenceEquals(_actions,value))
                {
                    var previousValue = _actions;
                    _actions = value;
                    Fixupactions(previousValue);
                }
            }
        }
		private job_history _job_history;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual job_history job_history
        {
            get
            {
                return _job_history;
            }
            set
            {
                if (!ReferenceEquals(_job_history,value))
                {
                    var previousValue = _job_history;
                    _job_history = value;
                    Fixupjob_history(previousValue);
                }
            }
        }
		#endregion
		#region Association Fixup

        private void Fixupactions(actions previousValue)
        {
            if (previousValue != null && previousValue.notifications.Contains(this))
            {
                previousValue.notifications.Remove(this);
            }
            if (actions != null)
            {
                if (!actions.notifications.Contains(this))
                {
                    actions.notifications.Add(this);
                }
                if (ActionId != actions.ActionId)
                {
                    ActionId = actions.ActionId;
                }
            }
        }

        private void Fixupjob_history(job_history previousValue)
        {
            if (previousValue != null && previousValue.notifications.Contains(this))
            {
                previousValue.notifications.Remove(this);
            }
            if (job_history != null)
            {
                if (!job_history.notifications.Contains(this))
                {
                    job_history.notifications.Add(this);
                }
                if (JobId != job_history.JobId)
                {
                    JobId = job_history.JobId;
                }
            }
        }
		#endregion
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class notification_interval_types
    {
		#region Primitive Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual long NotificationIntervalTypeId { get; set; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual string Name { get; set; }
		#endregion
		#region Navigation Properties
        private ICollection<actions> _actions;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public virtual ICollection<actions> actions
        {
            get
            {
                if (_actions == null)
                {
                    var newCollection = new FixupCollection<actions>();
                    newCollection.CollectionChanged += Fixupactions;
                    _actions = newCollection;
                }
                return _actions;
            }
            set
            {
                if (!ReferenceEquals(_actions, value))
                {
                    var previousValue = _actions as FixupCollection<actions>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupactions;
                    }
                    _actions = value;
                    var newValue = value as FixupCollection<actions>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupactions;
                    }
                }
            }
        }
		#endregion
		#region Association Fixup
        private void Fixupactions(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (actions item in e.NewItems)
                {
                    item.notification_interval_types = this;
                }
            }
            if (e.OldItems != null)
            {
                foreach (actions item in e.OldItems)
                {
                    if (ReferenceEquals(item.notification_interval_types, this))
                    {
                        item.notification_interval_types = null;
                    }
                }
            }
        }
		#endregion
    }
}
