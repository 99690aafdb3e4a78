namespace ManagementServer.DataEntities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    /// <summary>
    /// There are no comments for email_settings in the schema.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Unit Testable Repository Generator", "0.5")]
    public class email_settings
    {
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property EmailSettingId in the schema.
        /// </summary>
        public virtual long EmailSettingId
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
        /// There are no comments for Property ServerTypeId in the schema.
        /// </summary>
        public virtual long ServerTypeId
        {
            get
            {
                return _serverTypeId;
            }
            set
            {
                if (_serverTypeId != value)
                {
                    if (this.email_server_types != null && this.email_server_types.EmailServerTypeId != value)
                    {
                        this.email_server_types = null;
                    }
                    _serverTypeId = value;
                }
            }
        }
        private long _serverTypeId;
    
        public virtual string SenderName
        {
            get;
            set;
        }
    
        public virtual string SenderEmailAddress
        {
            get;
            set;
        }
    
        public virtual string ServerAddress
        {
            get;
            set;
        }
    
        public virtual int ServerPort
        {
            get;
            set;
        }
    
        public virtual bool UseSSL
        {
            get;
            set;
        }
    
        public virtual bool RequiresAuthentication
        {
            get;
            set;
        }
    
        public virtual string UserName
        {
            get;
            set;
        }
    
        public virtual string Password
        {
            get;
            set;
        }
    
        public virtual int RetryCount
        {
            get;
            set;
        }
    
        public virtual int TimeoutIntervalInSeconds
        {
            get;
            set;
        }
    
        public virtual string RecipientToEmailAddresses
        {
            get;
            set;
        }
    
        public virtual string RecipientCcEmailAddresses
        {
            get;
            set;
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// There are no comments for email_server_types in the schema.
        /// </summary>
        public virtual email_server_types email_server_types
        {
            get
            {
                return _email_server_types;
            }
            set
            {
                if (!ReferenceEquals(_email_server_types, value))
                {
                    var previousValue = _email_server_types;
                    _email_server_types = value;
                    Fixupemail_server_types(previousValue);
                }
            }
        }
        private email_server_types _email_server_types;
    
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

        #endregion
        #region Association Fixup
    
        private void Fixupemail_server_types(email_server_types previousValue)
        {
            if (previousValue != null && previousValue.email_settings.Contains(this))
            {
                previousValue.email_settings.Remove(this);
            }
    
            if (email_server_types != null)
            {
                if (!email_server_types.email_settings.Contains(this))
                {
                    email_server_types.email_settings.Add(this);
                }
                if (ServerTypeId != email_server_types.EmailServerTypeId)
                {
                    ServerTypeId = email_server_types.EmailServerTypeId;
                }
            }
        }
    
        private void Fixupusers(users previousValue)
        {
            if (previousValue != null && previousValue.email_settings.Contains(this))
            {
                previousValue.email_settings.Remove(this);
            }
    
            if (users != null)
            {
                if (!users.email_settings.Contains(this))
                {
                    users.email_settings.Add(this);
                }
                if (UserId != users.UserId)
                {
                    UserId = users.UserId;
                }
            }
        }

        #endregion
    }
}
