/*
 * A bindable item holding a name, a description and a checked flag. Each setter ignores a value
 * equal to the current one and otherwise stores it and raises PropertyChanged with the property's
 * name, so a bound view refreshes only on real changes.
 */
using System;
using System.ComponentModel;

namespace ManagementServer.ViewModel
{
	public class ExcludeFileAttributeViewModel: INotifyPropertyChanged 
	{
		#region Fields (3) 

		private bool isChecked;
		private string m_Name;
		private string m_Description;

		#endregion Fields 

		#region Events (1) 

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion Events 

		#region Properties (3) 

		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				// The static String.Equals accepts null on either side, so two nulls count as
				// equal and raise no event.
				if (String.Equals(m_Name, value))
                {
                    return;
                }
                m_Name = value;
                NotifyPropertyChanged("Name");
			}
		}

		public string Description
		{
			get
			{
				return m_Description;
			}
			set
			{
				if (String.Equals(m_Description, value))
                {
                    return;
                }
                m_Description = value;
                NotifyPropertyChanged("Description");
			}
		}

		public bool IsChecked
		{
			get { return isChecked; }
			set
			{
				if (isChecked != value)
				{
					isChecked = value;
					NotifyPropertyChanged("IsChecked");
				}
			}
		}
		#endregion Properties 

		#region Methods (1) 

		// Private Methods (1) 

		private void NotifyPropertyChanged(String propertyName)
		{
			// The event is raised only when at least one handler is subscribed; with none attached
			// the change is stored silently.
			if (null != PropertyChanged)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion Methods 
	}
}
