/*
 * Represents one action record: the users who own, created and last modified it, its action type,
 * its notification interval, an optional day of the week or month, message fields, and its child
 * rows. Each foreign key has a matching navigation reference. The key setters drop a reference
 * that no longer matches, and the navigation setters run a Fixup method that moves this action
 * between the parents' collections and copies the parent's key. The child collections are
 * FixupCollections whose handlers point each added row back at this action. The shared _settingFK
 * flag tells the two nullable day fixups whether a key setter is running. DayOfTheMonth and
 * DayOfTheWeek turn the loaded day rows into usable values, with defaults.
 */
namespace ManagementServer.DataEntities
{
    using System;
    using System.Collections.Generic;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class actions
    {
        #region Primitive Properties
    
        /// <summary>
        /// Plain auto-property: changing it does not touch child rows, whose ActionId is copied
        /// only when their actions reference is assigned.
        /// </summary>
        public virtual long ActionId
        {
            get;
            set;
        }
    
        private long _userId;
        public virtual long UserId
        {
            get { return _userId; }
            set
            {
                // Every key setter in this class follows this pattern: the try/finally raises
                // _settingFK for the whole setter and always lowers it again, even if detaching
                // the reference throws.
                try
                {
                    _settingFK = true;
                    if (_userId != value)
                    {
                        // A mismatch clears users, and Fixupusers then takes this action out of
                        // the old user's actions list; UserId is overwritten afterwards.
                        if (this.users != null && this.users.UserId != value)
                        {
                            this.users = null;
                        }
                        _userId = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }
    
        private long _actionTypeId;
        public virtual long ActionTypeId
        {
            get { return _actionTypeId; }
            set
            {
                try
                {
                    _settingFK = true;
                    if (_actionTypeId != value)
                    {
                        // For example, with action_types loaded at ActionTypeId 2 and value 5, the
                        // type is detached and the key becomes 5.
                        if (this.action_types != null && this.action_types.ActionTypeId != value)
                        {
                            this.action_types = null;
                        }
                        _actionTypeId = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }
    
        private long _notificationIntervalTypeId;
        public virtual long NotificationIntervalTypeId
        {
            get { return _notificationIntervalTypeId; }
            set
            {
                try
                {
                    _settingFK = true;
                    if (_notificationIntervalTypeId != value)
                    {
                        // Same detach rule for the interval type; because this key is not
                        // nullable, clearing the reference here never writes the key.
                        if (this.notification_interval_types != null && this.notification_interval_types.NotificationIntervalTypeId != value)
                        {
                            this.notification_interval_types = null;
                        }
                        _notificationIntervalTypeId = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }
    
        /// <summary>
        /// A plain value with no link to an entity and no fixup.
        /// </summary>
        public virtual Nullable<System.DateTime> NotificationTime
        {
            get;
            set;
        }
    
        private Nullable<long> _notificationDayOfTheWeekId;
        public virtual Nullable<long> NotificationDayOfTheWeekId
        {
            get { return _notificationDayOfTheWeekId; }
            set
            {
                try
                {
                    _settingFK = true;
                    // The comparison is lifted over Nullable, so null and a number count as
                    // different. Assigning null while a day is loaded detaches that day, and the
                    // key becomes null.
                    if (_notificationDayOfTheWeekId != value)
                    {
                        // This is where the flag matters. Clearing days_of_the_week runs
                        // Fixupdays_of_the_week while _settingFK is true, so it does not write
                        // null over the key. For example, with the loaded day id at 2 and value 4,
                        // the reference is cleared, the key is left alone, and then it becomes 4.
                        if (this.days_of_the_week != null && this.days_of_the_week.DayOfTheWeekId != value)
                        {
                            this.days_of_the_week = null;
                        }
                        _notificationDayOfTheWeekId = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }
    
        private Nullable<long> _notificationDayOfTheMonthId;
        public virtual Nullable<long> NotificationDayOfTheMonthId
        {
            get { return _notificationDayOfTheMonthId; }
            set
            {
                try
                {
                    _settingFK = true;
                    if (_notificationDayOfTheMonthId != value)
                    {
                        // Same flag-guarded sequence as the day-of-week key, using
                        // days_of_the_month.DayOfTheMonthId.
                        if (this.days_of_the_month != null && this.days_of_the_month.DayOfTheMonthId != value)
                        {
                            this.days_of_the_month = null;
                        }
                        _notificationDayOfTheMonthId = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }
    
        public virtual string RecipientTo
        {
            get;
            set;
        }
    
        public virtual string Subject
        {
            get;
            set;
        }
    
        public virtual string Body
        {
            get;
            set;
        }
    
        /// <summary>
        /// Not linked to CreatedBy: assigning users2 changes CreatedBy but leaves this date as it
        /// is.
        /// </summary>
        public virtual System.DateTime CreatedDate
        {
            get;
            set;
        }
    
        private long _createdBy;
        /// <summary>
        /// This key belongs to users2, not users; a users2 whose UserId differs is detached.
        /// </summary>
        public virtual long CreatedBy
        {
            get { return _createdBy; }
            set
            {
                try
                {
                    _settingFK = true;
                    if (_createdBy != value)
                    {
                        if (this.users2 != null && this.users2.UserId != value)
                        {
                            this.users2 = null;
                        }
                        _createdBy = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }
    
        public virtual System.DateTime ModifiedDate
        {
            get;
            set;
        }
    
        private long _modifiedBy;
        /// <summary>
        /// This key belongs to users1; a mismatch detaches users1.
        /// </summary>
        public virtual long ModifiedBy
        {
            get { return _modifiedBy; }
            set
            {
                try
                {
                    _settingFK = true;
                    if (_modifiedBy != value)
                    {
                        if (this.users1 != null && this.users1.UserId != value)
                        {
                            this.users1 = null;
                        }
                        _modifiedBy = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }
    
        /// <summary>
        /// Non-nullable, so it reads as DateTime.MinValue until it is assigned.
        /// </summary>
        public virtual System.DateTime LastRunDateTime
        {
            get;
            set;
        }

        #endregion
        #region Navigation Properties
    
        private ICollection<action_agents> _action_agents;
        public virtual ICollection<action_agents> action_agents
        {
            get
            {
                // Lazy creation with the handler attached means the getter never returns null,
                // even after null has been assigned.
                if (_action_agents == null)
                {
                    var newCollection = new FixupCollection<action_agents>();
                    newCollection.CollectionChanged += Fixupaction_agents;
                    _action_agents = newCollection;
                }
                return _action_agents;
            }
            set
            {
                // Only a FixupCollection gets the handler. Any other ICollection is stored
                // unhooked, so rows added to it do not get their actions reference set, and rows
                // already inside are not pointed back here.
                if (!ReferenceEquals(_action_agents, value))
                {
                    var previousValue = _action_agents as FixupCollection<action_agents>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupaction_agents;
                    }
                    _action_agents = value;
                    var newValue = value as FixupCollection<action_agents>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupaction_agents;
                    }
                }
            }
        }
    
        private ICollection<action_groups> _action_groups;
        public virtual ICollection<action_groups> action_groups
        {
            get
            {
                if (_action_groups == null)
                {
                    var newCollection = new FixupCollection<action_groups>();
                    newCollection.CollectionChanged += Fixupaction_groups;
                    _action_groups = newCollection;
                }
                return _action_groups;
            }
            set
            {
                // Same handler rewiring as action_agents, for Fixupaction_groups.
                if (!ReferenceEquals(_action_groups, value))
                {
                    var previousValue = _action_groups as FixupCollection<action_groups>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupaction_groups;
                    }
                    _action_groups = value;
                    var newValue = value as FixupCollection<action_groups>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupaction_groups;
                    }
                }
            }
        }
    
        private ICollection<action_job_statuses> _action_job_statuses;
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
                // Same handler rewiring, for Fixupaction_job_statuses.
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
    
        private action_types _action_types;
        public virtual action_types action_types
        {
            get
            {
                return _action_types;
            }
            set
            {
                // An identity check stops the loop: when action_types.Fixupactions sets this
                // property back to the same type, nothing runs.
                if (!ReferenceEquals(_action_types, value))
                {
                    var previousValue = _action_types;
                    _action_types = value;
                    Fixupaction_types(previousValue);
                }
            }
        }
    
        private days_of_the_month _days_of_the_month;
        public virtual days_of_the_month days_of_the_month
        {
            get
            {
                return _days_of_the_month;
            }
            set
            {
                if (!ReferenceEquals(_days_of_the_month, value))
                {
                    var previousValue = _days_of_the_month;
                    _days_of_the_month = value;
                    Fixupdays_of_the_month(previousValue);
                }
            }
        }
    
        private days_of_the_week _days_of_the_week;
        public virtual days_of_the_week days_of_the_week
        {
            get
            {
                return _days_of_the_week;
            }
            set
            {
                if (!ReferenceEquals(_days_of_the_week, value))
                {
                    var previousValue = _days_of_the_week;
                    _days_of_the_week = value;
                    Fixupdays_of_the_week(previousValue);
                }
            }
        }
    
        private notification_interval_types _notification_interval_types;
        public virtual notification_interval_types notification_interval_types
        {
            get
            {
                return _notification_interval_types;
            }
            set
            {
                if (!ReferenceEquals(_notification_interval_types, value))
                {
                    var previousValue = _notification_interval_types;
                    _notification_interval_types = value;
                    Fixupnotification_interval_types(previousValue);
                }
            }
        }
    
        /// <summary>
        /// users, users1 and users2 all hold users rows but are separate links. users goes with
        /// UserId and users.actions, users1 with ModifiedBy and users.actions1, and users2 with
        /// CreatedBy and users.actions2.
        /// </summary>
        private users _users;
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
    
        private users _users1;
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
    
        private users _users2;
        public virtual users users2
        {
            get
            {
                return _users2;
            }
            set
            {
                if (!ReferenceEquals(_users2, value))
                {
                    var previousValue = _users2;
                    _users2 = value;
                    Fixupusers2(previousValue);
                }
            }
        }
    
        private ICollection<notifications> _notifications;
        public virtual ICollection<notifications> notifications
        {
            get
            {
                // Lazily created and hooked to Fixupnotifications, like the other child
                // collections.
                if (_notifications == null)
                {
                    var newCollection = new FixupCollection<notifications>();
                    newCollection.CollectionChanged += Fixupnotifications;
                    _notifications = newCollection;
                }
                return _notifications;
            }
            set
            {
                if (!ReferenceEquals(_notifications, value))
                {
                    var previousValue = _notifications as FixupCollection<notifications>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= Fixupnotifications;
                    }
                    _notifications = value;
                    var newValue = value as FixupCollection<notifications>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += Fixupnotifications;
                    }
                }
            }
        }
    
        #endregion
        #region Association Fixup
    
        private void Fixupaction_types(action_types previousValue)
        {
            // When the old type's actions collection is a FixupCollection, its handler leaves this
            // action alone, because _action_types already holds the new value before this runs.
            if (previousValue != null && previousValue.actions.Contains(this))
            {
                previousValue.actions.Remove(this);
            }
    
            if (action_types != null)
            {
                // The Add fires the type's handler, which assigns the same instance back here and
                // therefore does nothing.
                if (!action_types.actions.Contains(this))
                {
                    action_types.actions.Add(this);
                }
                // For example, a type with ActionTypeId 4 sets ActionTypeId to 4 through the
                // setter, which sees the match and keeps the reference.
                if (ActionTypeId != action_types.ActionTypeId)
                {
                    ActionTypeId = action_types.ActionTypeId;
                }
            }
        }
    
        private void Fixupdays_of_the_month(days_of_the_month previousValue)
        {
            if (previousValue != null && previousValue.actions.Contains(this))
            {
                previousValue.actions.Remove(this);
            }
    
            if (days_of_the_month != null)
            {
                if (!days_of_the_month.actions.Contains(this))
                {
                    days_of_the_month.actions.Add(this);
                }
                if (NotificationDayOfTheMonthId != days_of_the_month.DayOfTheMonthId)
                {
                    NotificationDayOfTheMonthId = days_of_the_month.DayOfTheMonthId;
                }
            }
            else if (!_settingFK)
            {
                // This runs only when the reference was cleared directly, and then the key follows
                // it to null. When a key setter caused the clear, the flag is up and the caller's
                // new value is kept.
                NotificationDayOfTheMonthId = null;
            }
        }
    
        private void Fixupdays_of_the_week(days_of_the_week previousValue)
        {
            if (previousValue != null && previousValue.actions.Contains(this))
            {
                previousValue.actions.Remove(this);
            }
    
            if (days_of_the_week != null)
            {
                if (!days_of_the_week.actions.Contains(this))
                {
                    days_of_the_week.actions.Add(this);
                }
                if (NotificationDayOfTheWeekId != days_of_the_week.DayOfTheWeekId)
                {
                    NotificationDayOfTheWeekId = days_of_the_week.DayOfTheWeekId;
                }
            }
            else if (!_settingFK)
            {
                // Same rule: clearing days_of_the_week directly makes NotificationDayOfTheWeekId
                // null; clearing it from inside its key setter does not.
                NotificationDayOfTheWeekId = null;
            }
        }
    
        private void Fixupnotification_interval_types(notification_interval_types previousValue)
        {
            if (previousValue != null && previousValue.actions.Contains(this))
            {
                previousValue.actions.Remove(this);
            }
    
            // No else branch here: clearing notification_interval_types leaves
            // NotificationIntervalTypeId unchanged, as with the other non-nullable links.
            if (notification_interval_types != null)
            {
                if (!notification_interval_types.actions.Contains(this))
                {
                    notification_interval_types.actions.Add(this);
                }
                if (NotificationIntervalTypeId != notification_interval_types.NotificationIntervalTypeId)
                {
                    NotificationIntervalTypeId = notification_interval_types.NotificationIntervalTypeId;
                }
            }
        }
    
        private void Fixupusers(users previousValue)
        {
            if (previousValue != null && previousValue.actions.Contains(this))
            {
                previousValue.actions.Remove(this);
            }
    
            if (users != null)
            {
                if (!users.actions.Contains(this))
                {
                    users.actions.Add(this);
                }
                if (UserId != users.UserId)
                {
                    UserId = users.UserId;
                }
            }
        }
    
        private void Fixupusers1(users previousValue)
        {
            if (previousValue != null && previousValue.actions1.Contains(this))
            {
                previousValue.actions1.Remove(this);
            }
    
            if (users1 != null)
            {
                if (!users1.actions1.Contains(this))
                {
                    users1.actions1.Add(this);
                }
                // users1 writes ModifiedBy, not UserId, and the list used is actions1.
                if (ModifiedBy != users1.UserId)
                {
                    ModifiedBy = users1.UserId;
                }
            }
        }
    
        private void Fixupusers2(users previousValue)
        {
            if (previousValue != null && previousValue.actions2.Contains(this))
            {
                previousValue.actions2.Remove(this);
            }
    
            if (users2 != null)
            {
                if (!users2.actions2.Contains(this))
                {
                    users2.actions2.Add(this);
                }
                // users2 writes CreatedBy, and the list used is actions2.
                if (CreatedBy != users2.UserId)
                {
                    CreatedBy = users2.UserId;
                }
            }
        }
    
        /// <summary>
        /// One flag shared by all key setters. It is true only while a key setter runs, and only
        /// the two day fixups read it.
        /// </summary>
        private bool _settingFK = false;
    
        private void Fixupaction_agents(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (action_agents item in e.NewItems)
                {
                    // Setting the child's reference runs its Fixupactions, which copies ActionId,
                    // and whose Contains check skips re-adding a row that is already listed.
                    item.actions = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (action_agents item in e.OldItems)
                {
                    // Only rows still pointing here are detached, so a row that was reassigned to
                    // another action first keeps it.
                    if (ReferenceEquals(item.actions, this))
                    {
                        item.actions = null;
                    }
                }
            }
        }
    
        private void Fixupaction_groups(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (action_groups item in e.NewItems)
                {
                    // Same pointing-back for group links, which copies this ActionId into each
                    // added row.
                    item.actions = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (action_groups item in e.OldItems)
                {
                    if (ReferenceEquals(item.actions, this))
                    {
                        item.actions = null;
                    }
                }
            }
        }
    
        private void Fixupaction_job_statuses(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (action_job_statuses item in e.NewItems)
                {
                    // Same pointing-back for job-status rows.
                    item.actions = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (action_job_statuses item in e.OldItems)
                {
                    if (ReferenceEquals(item.actions, this))
                    {
                        item.actions = null;
                    }
                }
            }
        }
    
        private void Fixupnotifications(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (notifications item in e.NewItems)
                {
                    // Same pointing-back for notifications.
                    item.actions = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (notifications item in e.OldItems)
                {
                    if (ReferenceEquals(item.actions, this))
                    {
                        item.actions = null;
                    }
                }
            }
        }
        #endregion Association Fixup

        public int DayOfTheMonth
        {
            get
            { 
                // Defaults to 1 when no day row is loaded. It reads the reference, not
                // NotificationDayOfTheMonthId, so a key set without a loaded row still yields 1,
                // while a loaded row with Day 15 yields 15.
                int day = 1;
                var dom = this.days_of_the_month;
                if (dom != null)
                {
                    day = dom.Day;
                }   
                return day;
            }
        }

        public DayOfWeek DayOfTheWeek
        {
            get
            {
                DayOfWeek firstDayOfTheWeek;
                var dow = this.days_of_the_week;
                if (dow != null)
                {
                    // Enum.Parse is case-sensitive here: Name must match a DayOfWeek member name
                    // exactly, such as Friday, or a numeric string. Other text throws
                    // ArgumentException, and a null Name throws ArgumentNullException.
                    firstDayOfTheWeek = (DayOfWeek)System.Enum.Parse(typeof(System.DayOfWeek), dow.Name);
                }
                else
                {
                    // The fallback depends on the current thread's culture, for example Sunday
                    // under en-US, so it can differ between threads or hosts.
                    firstDayOfTheWeek = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                }
                return firstDayOfTheWeek;
            }
        }
    }
}
