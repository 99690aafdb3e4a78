using System;
using System.Data.EntityClient;
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Objects;
using System.Globalization;
using System.Linq;
using System.Reflection;


namespace ManagementServer.DataEntities.ManagementServerDatabaseModelEntitiesUnitTest
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
	public class ManagementServerDatabaseModelEntitiesMock : IManagementServerDatabaseModelEntities
	{
		private System.Data.Objects.IObjectSet<agent_amazons3_devices> _agent_amazons3_devices;
		private System.Data.Objects.IObjectSet<agent_ftp_devices> _agent_ftp_devices;
		private System.Data.Objects.IObjectSet<agent_network_devices> _agent_network_devices;
		private System.Data.Objects.IObjectSet<agent_notes> _agent_notes;
		private System.Data.Objects.IObjectSet<agent_policies> _agent_policies;
		private System.Data.Objects.IObjectSet<agent_policy_device> _agent_policy_device;
		private System.Data.Objects.IObjectSet<agent_policy_schedule> _agent_policy_schedule;
		private System.Data.Objects.IObjectSet<agent_policy_selections> _agent_policy_selections;
		private System.Data.Objects.IObjectSet<agent_policy_settings> _agent_policy_settings;
		private System.Data.Objects.IObjectSet<agent_system_devices> _agent_system_devices;
		private System.Data.Objects.IObjectSet<agent_xsp_devices> _agent_xsp_devices;
		private System.Data.Objects.IObjectSet<agents> _agents;
		private System.Data.Objects.IObjectSet<application_settings> _application_settings;
		private System.Data.Objects.IObjectSet<custom_selection> _custom_selection;
		private System.Data.Objects.IObjectSet<custom_selection_paths> _custom_selection_paths;
		private System.Data.Objects.IObjectSet<group_notes> _group_notes;
		private System.Data.Objects.IObjectSet<group_policies> _group_policies;
		private System.Data.Objects.IObjectSet<group_policy_device> _group_policy_device;
		private System.Data.Objects.IObjectSet<group_policy_schedule> _group_policy_schedule;
		private System.Data.Objects.IObjectSet<group_policy_selections> _group_policy_selections;
		private System.Data.Objects.IObjectSet<group_policy_settings> _group_policy_settings;
		private System.Data.Objects.IObjectSet<groups> _groups;
		private System.Data.Objects.IObjectSet<job_history> _job_history;
		private System.Data.Objects.IObjectSet<job_log> _job_log;
		private System.Data.Objects.IObjectSet<job_log_types> _job_log_types;
		private System.Data.Objects.IObjectSet<policy> _policy;
		private System.Data.Objects.IObjectSet<policy_device> _policy_device;
		private System.Data.Objects.IObjectSet<policy_schedule> _policy_schedule;
		private System.Data.Objects.IObjectSet<policy_selections> _policy_selections;
		private System.Data.Objects.IObjectSet<policy_settings> _policy_settings;
		private System.Data.Objects.IObjectSet<roles> _roles;
		private System.Data.Objects.IObjectSet<users> _users;
		private System.Data.Objects.IObjectSet<version> _version;

		public System.Data.Objects.IObjectSet<agent_amazons3_devices> agent_amazons3_devices
		{
			get
			{
				return _agent_amazons3_devices ?? (_agent_amazons3_devices = new MockObjectSet<agent_amazons3_devices>());
			}
			set
			{
				_agent_amazons3_devices = value;
			}
		}
		public System.Data.Objects.IObjectSet<agent_ftp_devices> agent_ftp_devices
		{
			get
			{
				return _agent_ftp_devices ?? (_agent_ftp_devices = new MockObjectSet<agent_ftp_devices>());
			}
			set
			{
				_agent_ftp_devices = value;
			}
		}
		public System.Data.Objects.IObjectSet<agent_network_devices> agent_network_devices
		{
			get
			{
				return _agent_network_devices ?? (_agent_network_devices = new MockObjectSet<agent_network_devices>());
			}
			set
			{
				_agent_network_devices = value;
			}
		}
		public System.Data.Objects.IObjectSet<agent_notes> agent_notes
		{
			get
			{
				return _agent_notes ?? (_agent_notes = new MockObjectSet<agent_notes>());
			}
			set
			{
				_agent_notes = value;
			}
		}
		public System.Data.Objects.IObjectSet<agent_policies> agent_policies
		{
			get
			{
				return _agent_policies ?? (_agent_policies = new MockObjectSet<agent_policies>());
			}
			set
			{
				_agent_policies = value;
			}
		}
		public System.Data.Objects.IObjectSet<agent_policy_device> agent_policy_device
		{
			get
			{
				return _agent_policy_device ?? (_agent_policy_device = new MockObjectSet<agent_policy_device>());
			}
			set
			{
				_agent_policy_device = value;
			}
		}
		public System.Data.Objects.IObjectSet<agent_policy_schedule> agent_policy_schedule
		{
			get
			{
				return _agent_policy_schedule ?? (_agent_policy_schedule = new MockObjectSet<agent_policy_schedule>());
			}
			set
			{
				_agent_policy_schedule = value;
			}
		}
		public System.Data.Objects.IObjectSet<agent_policy_selections> agent_policy_selections
		{
			get
			{
				return _agent_policy_selections ?? (_agent_policy_selections = new MockObjectSet<agent_policy_selections>());
			}
			set
			{
				_agent_policy_selections = value;
			}
		}
		public System.Data.Objects.IObjectSet<agent_policy_settings> agent_policy_settings
		{
			get
			{
				return _agent_policy_settings ?? (_agent_policy_settings = new MockObjectSet<agent_policy_settings>());
			}
			set
			{
				_agent_policy_settings = value;
			}
		}
		public System.Data.Objects.IObjectSet<agent_system_devices> agent_system_devices
		{
			get
			{
				return _agent_system_devices ?? (_agent_system_devices = new MockObjectSet<agent_system_devices>());
			}
			set
			{
				_agent_system_devices = value;
			}
		}
		public System.Data.Objects.IObjectSet<agent_xsp_devices> agent_xsp_devices
		{
			get
			{
				return _agent_xsp_devices ?? (_agent_xsp_devices = new MockObjectSet<agent_xsp_devices>());
			}
			set
			{
				_agent_xsp_devices = value;
			}
		}
		public System.Data.Objects.IObjectSet<agents> agents
		{
			get
			{
				return _agents ?? (_agents = new MockObjectSet<agents>());
			}
			set
			{
				_agents = value;
			}
		}
		public System.Data.Objects.IObjectSet<application_settings> application_settings
		{
			get
			{
				return _application_settings ?? (_application_settings = new MockObjectSet<application_settings>());
			}
			set
			{
				_application_settings = value;
			}
		}
		public System.Data.Objects.IObjectSet<custom_selection> custom_selection
		{
			get
			{
				return _custom_selection ?? (_custom_selection = new MockObjectSet<custom_selection>());
			}
			set
			{
				_custom_selection = value;
			}
		}
		public System.Data.Objects.IObjectSet<custom_selection_paths> custom_selection_paths
		{
			get
			{
				return _custom_selection_paths ?? (_custom_selection_paths = new MockObjectSet<custom_selection_paths>());
			}
			set
			{
				_custom_selection_paths = value;
			}
		}
		public System.Data.Objects.IObjectSet<group_notes> group_notes
		{
			get
			{
				return _group_notes ?? (_group_notes = new MockObjectSet<group_notes>());
			}
			set
			{
				_group_notes = value;
			}
		}
		public System.Data.Objects.IObjectSet<group_policies> group_policies
		{
			get
			{
				return _group_policies ?? (_group_policies = new MockObjectSet<group_policies>());
			}
			set
			{
				_group_policies = value;
			}
		}
		public System.Data.Objects.IObjectSet<group_policy_device> group_policy_device
		{
			get
			{
				return _group_policy_device ?? (_group_policy_device = new MockObjectSet<group_policy_device>());
			}
			set
			{
				_group_policy_device = value;
			}
		}
		public System.Data.Objects.IObjectSet<group_policy_schedule> group_policy_schedule
		{
			get
			{
				return _group_policy_schedule ?? (_group_policy_schedule = new MockObjectSet<group_policy_schedule>());
			}
			set
			{
				_group_policy_schedule = value;
			}
		}
		public System.Data.Objects.IObjectSet<group_policy_selections> group_policy_selections
		{
			get
			{
				return _group_policy_selections ?? (_group_policy_selections = new MockObjectSet<group_policy_selections>());
			}
			set
			{
				_group_policy_selections = value;
			}
		}
		public System.Data.Objects.IObjectSet<group_policy_settings> group_policy_settings
		{
			get
			{
				return _group_policy_settings ?? (_group_policy_settings = new MockObjectSet<group_policy_settings>());
			}
			set
			{
				_group_policy_settings = value;
			}
		}
		public System.Data.Objects.IObjectSet<groups> groups
		{
			get
			{
				return _groups ?? (_groups = new MockObjectSet<groups>());
			}
			set
			{
				_groups = value;
			}
		}
		public System.Data.Objects.IObjectSet<job_history> job_history
		{
			get
			{
				return _job_history ?? (_job_history = new MockObjectSet<job_history>());
			}
			set
			{
				_job_history = value;
			}
		}
		public System.Data.Objects.IObjectSet<job_log> job_log
		{
			get
			{
				return _job_log ?? (_job_log = new MockObjectSet<job_log>());
			}
			set
			{
				_job_log = value;
			}
		}
		public System.Data.Objects.IObjectSet<job_log_types> job_log_types
		{
			get
			{
				return _job_log_types ?? (_job_log_types = new MockObjectSet<job_log_types>());
			}
			set
			{
				_job_log_types = value;
			}
		}
		public System.Data.Objects.IObjectSet<policy> policy
		{
			get
			{
				return _policy ?? (_policy = new MockObjectSet<policy>());
			}
			set
			{
				_policy = value;
			}
		}
		public System.Data.Objects.IObjectSet<policy_device> policy_device
		{
			get
			{
				return _policy_device ?? (_policy_device = new MockObjectSet<policy_device>());
			}
			set
			{
				_policy_device = value;
			}
		}
		public System.Data.Objects.IObjectSet<policy_schedule> policy_schedule
		{
			get
			{
				return _policy_schedule ?? (_policy_schedule = new MockObjectSet<policy_schedule>());
			}
			set
			{
				_policy_schedule = value;
			}
		}
		public System.Data.Objects.IObjectSet<policy_selections> policy_selections
		{
			get
			{
				return _policy_selections ?? (_policy_selections = new MockObjectSet<policy_selections>());
			}
			set
			{
				_policy_selections = value;
			}
		}
		public System.Data.Objects.IObjectSet<policy_settings> policy_settings
		{
			get
			{
				return _policy_settings ?? (_policy_settings = new MockObjectSet<policy_settings>());
			}
			set
			{
				_policy_settings = value;
			}
		}
		public System.Data.Objects.IObjectSet<roles> roles
		{
			get
			{
				return _roles ?? (_roles = new MockObjectSet<roles>());
			}
			set
			{
				_roles = value;
			}
		}
		public System.Data.Objects.IObjectSet<users> users
		{
			get
			{
				return _users ?? (_users = new MockObjectSet<users>());
			}
			set
			{
				_users = value;
			}
		}
		public System.Data.Objects.IObjectSet<version> version
		{
			get
			{
				return _version ?? (_version = new MockObjectSet<version>());
			}
			set
			{
				_version = value;
			}
		}
	    public bool SavesChanged { get; set; }
        public int SaveChanges()
        {
            SavesChanged = true;
            return 1;
        }
    }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
	public class MockObjectSet<T> : IObjectSet<T>
        where T : class
	{		
		private const string IdString = "ID";
		private readonly HashSet<T> data;
		private readonly IQueryable<T> queryableData;

		public MockObjectSet()
			: this(Enumerable.Empty<T>())
		{
		}

		public MockObjectSet(IEnumerable<T> testData)
		{
			this.data = new HashSet<T>(testData);
            this.queryableData = data.AsQueryable();
		}

        public Type ElementType
        {
            get { return this.queryableData.ElementType; }
        }

        public Expression Expression
        {
            get { return this.queryableData.Expression; }
        }

        public IQueryProvider Provider
        {
            get { return this.queryableData.Provider; }
        }

        public void AddObject(T entity)
		{
            if (MockObjectSet<T>.HasIdProperty())
            {
                this.AutoIncrementIdProperty(entity);
            }
            
            data.Add(entity);
		}

		public void Attach(T entity)
		{
				data.Add(entity);
        }
        
		public void DeleteObject(T entity)
		{
			data.Remove(entity);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return data.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}


        private void AutoIncrementIdProperty(T entity)
        {
            var idPi = GetIdProperty();
            
            if (idPi == null)
            {
                return;
            }

            // Find the current maximum id
            var currentId = 0;
            
            foreach (var d in data)
            {
                var curValue = Convert.ToInt32(idPi.GetValue(d, null), CultureInfo.InvariantCulture);

                currentId = curValue > currentId ? curValue : currentId;
            }

            idPi.SetValue(entity, currentId+1, null);
        }


        private static bool HasIdProperty()
        {
            return false;
        }

        private static PropertyInfo GetIdProperty()
        {            
            var pis = typeof(T).GetProperties();

            var idPi = pis.FirstOrDefault(pi => pi.Name.EndsWith(IdString, StringComparison.OrdinalIgnoreCase));
            
            return idPi;
        }

		public void Detach(T entity)
		{
			data.Remove(entity);
		}
	}
}
