namespace ManagementServer.DataEntities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    /// <summary>
    /// There are no comments for dashboard_configuration_groups in the schema.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class dashboard_configuration_groups
    {
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property DashboardConfigurationGroupId in the schema.
        /// </summary>
        public virtual long DashboardConfigurationGroupId
        {
            get;
            set;
        }
    
        /// <summary>
        /// There are no comments for Property DashboardConfigurationId in the schema.
        /// </summary>
        public virtual long DashboardConfigurationId
        {
            get
            {
                return _dashboardConfigurationId;
            }
            set
            {
                if (_dashboardConfigurationId != value)
                {
                    if (this.dashboard_configurations != null && this.dashboard_configurations.DashboardConfigurationId != value)
                    {
                        this.dashboard_configurations = null;
                    }
                    _dashboardConfigurationId = value;
                }
            }
        }
        private long _dashboardConfigurationId;
    
        /// <summary>
        /// There are no comments for Property GroupId in the schema.
        /// </summary>
        public virtual long GroupId
        {
            get
            {
                return _groupId;
            }
            set
            {
                if (_groupId != value)
                {
                    if (this.groups != null && this.groups.GroupId != value)
                    {
                        this.groups = null;
                    }
                    _groupId = value;
                }
            }
        }
        private long _groupId;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// There are no comments for dashboard_configurations in the schema.
        /// </summary>
        public virtual dashboard_configurations dashboard_configurations
        {
            get
            {
                return _dashboard_configurations;
            }
            set
            {
                if (!ReferenceEquals(_dashboard_configurations, value))
                {
                    var previousValue = _dashboard_configurations;
                    _dashboard_configurations = value;
                    Fixupdashboard_configurations(previousValue);
                }
            }
        }
        private dashboard_configurations _dashboard_configurations;
    
        /// <summary>
        /// There are no comments for groups in the schema.
        /// </summary>
        public virtual groups groups
        {
            get
            {
                return _groups;
            }
            set
            {
                if (!ReferenceEquals(_groups, value))
                {
                    var previousValue = _groups;
                    _groups = value;
                    Fixupgroups(previousValue);
                }
            }
        }
        private groups _groups;

        #endregion
        #region Association Fixup
    
        private void Fixupdashboard_configurations(dashboard_configurations previousValue)
        {
            if (previousValue != null && previousValue.dashboard_configuration_groups.Contains(this))
            {
                previousValue.dashboard_configuration_groups.Remove(this);
            }
    
            if (dashboard_configurations != null)
            {
                if (!dashboard_configurations.dashboard_configuration_groups.Contains(this))
                {
                    dashboard_configurations.dashboard_configuration_groups.Add(this);
                }
                if (DashboardConfigurationId != dashboard_configurations.DashboardConfigurationId)
                {
                    DashboardConfigurationId = dashboard_configurations.DashboardConfigurationId;
                }
            }
        }
    
        private void Fixupgroups(groups previousValue)
        {
            if (previousValue != null && previousValue.dashboard_configuration_groups.Contains(this))
            {
                previousValue.dashboard_configuration_groups.Remove(this);
            }
    
            if (groups != null)
            {
                if (!groups.dashboard_configuration_groups.Contains(this))
                {
                    groups.dashboard_configuration_groups.Add(this);
                }
                if (GroupId != groups.GroupId)
                {
                    GroupId = groups.GroupId;
                }
            }
        }

        #endregion
    }
}
