/*
 * Holds the run schedule of one policy: a first run time, optional interval parts from seconds to
 * months, an optional randomize range, day-of-month and days-of-week values, and a runtime cap in
 * minutes. Nothing here combines or checks these values; they are stored as given. PolicyId and
 * policy keep the one-to-one link with policy consistent in the same way as policy_device.
 */
namespace ManagementServer.DataEntities
{
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class policy_schedule
    {
        #region Primitive Properties
    
        /// <summary>
        /// Writing an id that differs from the linked policy's detaches that policy before the
        /// value is stored. For example, while linked to policy 3, setting 4 leaves policy null and
        /// PolicyId 4.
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
    
        public virtual byte ScheduleType
        {
            get;
            set;
        }
    
        public virtual bool Randomize
        {
            get;
            set;
        }
    
        public virtual System.DateTime FirstRunDateTime
        {
            get;
            set;
        }
    
        /// <summary>
        /// Each interval part is nullable, so null stays distinct from zero. This class does not
        /// require any of them to be set.
        /// </summary>
        public virtual System.Nullable<int> IntervalSeconds
        {
            get;
            set;
        }
    
        public virtual System.Nullable<int> IntervalMinutes
        {
            get;
            set;
        }
    
        public virtual System.Nullable<int> IntervalHours
        {
            get;
            set;
        }
    
        public virtual System.Nullable<int> IntervalDays
        {
            get;
            set;
        }
    
        public virtual System.Nullable<int> IntervalWeeks
        {
            get;
            set;
        }
    
        public virtual System.Nullable<int> IntervalMonths
        {
            get;
            set;
        }
    
        public virtual System.Nullable<int> RandomizeRange
        {
            get;
            set;
        }
    
        public virtual System.Nullable<byte> DayOfMonth
        {
            get;
            set;
        }
    
        public virtual System.Nullable<byte> DaysOfWeek
        {
            get;
            set;
        }
    
        public virtual int MaximumRuntimeMinutes
        {
            get;
            set;
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// The field is set before the fixup runs. When Fixuppolicy sets the policy's
        /// policy_schedule, the policy calls back into this setter, finds the same reference and
        /// returns.
        /// </summary>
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
        /// Unlinks the previous policy only if its policy_schedule is still this object. It then
        /// links the new policy and copies its PolicyId, which passes the setter's check because
        /// the ids match.
        /// </summary>
        private void Fixuppolicy(policy previousValue)
        {
            if (previousValue != null && ReferenceEquals(previousValue.policy_schedule, this))
            {
                previousValue.policy_schedule = null;
            }
    
            if (this.policy != null)
            {
                this.policy.policy_schedule = this;
                if (PolicyId != this.policy.PolicyId)
                {
                    PolicyId = this.policy.PolicyId;
                }
            }
        }

        #endregion
    }
}
