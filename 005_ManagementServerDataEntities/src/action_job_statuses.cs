/*
 * Ties one action to one job status and keeps ActionId and JobStatusId in agreement with the
 * loaded actions and job_status objects and with their action_job_statuses collections. Each
 * navigation setter hands off to a Fixup method that detaches this row from the previous parent's
 * list, attaches it to the new one, and copies the parent's id. Each key setter drops a loaded
 * parent whose id no longer matches. The key setters and the navigation setters call each other,
 * and the equality and reference checks stop them from looping.
 */
namespace ManagementServer.DataEntities
{
    using System;
    using System.Collections.Generic;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class action_job_statuses
    {
        #region Primitive Properties
    
        /// <summary>
        /// Own key of the row; a plain auto-property.
        /// </summary>
        public virtual long ActionJobStatusId
        {
            get;
            set;
        }
    
        private long _actionId;
        public virtual long ActionId
        {
            get { return _actionId; }
            set
            {
                // The equality test stops re-entry when Fixupactions assigns the id the field
                // already holds.
                if (_actionId != value)
                {
                    // A mismatched key detaches the loaded action, which also removes this row
                    // from its action_job_statuses. For example, if actions.ActionId is 4 and
                    // value is 8, actions becomes null and _actionId becomes 8.
                    if (this.actions != null && this.actions.ActionId != value)
                    {
                        this.actions = null;
                    }
                    _actionId = value;
                }
            }
        }
    
        private long _jobStatusId;
        public virtual long JobStatusId
        {
            get { return _jobStatusId; }
            set
            {
                if (_jobStatusId != value)
                {
                    // Same rule for the status side: a JobStatusId that differs from
                    // job_status.JobStatusId sets job_status to null before the new id is stored.
                    if (this.job_status != null && this.job_status.JobStatusId != value)
                    {
                        this.job_status = null;
                    }
                    _jobStatusId = value;
                }
            }
        }

        #endregion
        #region Navigation Properties
    
        private actions _actions;
        public virtual actions actions
        {
            get
            {
                return _actions;
            }
            set
            {
                // Only a different instance starts the fixup, so the parent's collection handler
                // can assign this property back without recursing.
                if (!ReferenceEquals(_actions, value))
                {
                    var previousValue = _actions;
                    _actions = value;
                    Fixupactions(previousValue);
                }
            }
        }
    
        private job_status _job_status;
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

        #endregion
        #region Association Fixup
    
        private void Fixupactions(actions previousValue)
        {
            // Removing from the old parent only when the row is present avoids a needless removal
            // call on that parent's list.
            if (previousValue != null && previousValue.action_job_statuses.Contains(this))
            {
                previousValue.action_job_statuses.Remove(this);
            }
    
            // When the new value is null the method stops here, so ActionId stays at its previous
            // value.
            if (actions != null)
            {
                if (!actions.action_job_statuses.Contains(this))
                {
                    actions.action_job_statuses.Add(this);
                }
                // The key is assigned through its setter, which now sees a match and keeps the
                // reference.
                if (ActionId != actions.ActionId)
                {
                    ActionId = actions.ActionId;
                }
            }
        }
    
        private void Fixupjob_status(job_status previousValue)
        {
            if (previousValue != null && previousValue.action_job_statuses.Contains(this))
            {
                previousValue.action_job_statuses.Remove(this);
            }
    
            if (job_status != null)
            {
                if (!job_status.action_job_statuses.Contains(this))
                {
                    job_status.action_job_statuses.Add(this);
                }
                // For example, attaching a job_status with JobStatusId 3 adds this row to its list
                // and sets JobStatusId to 3.
                if (JobStatusId != job_status.JobStatusId)
                {
                    JobStatusId = job_status.JobStatusId;
                }
            }
        }
        #endregion Association Fixup
    }
}
