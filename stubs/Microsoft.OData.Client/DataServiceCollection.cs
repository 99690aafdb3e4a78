// Stands in for Microsoft.OData.Client.DataServiceCollection<T> on net48: entities added to it are
// tracked, and each property they change marks them as changed in the context, remembering which
// properties were set (sent alone with SaveChangesOptions.PostOnlySetProperties).
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Microsoft.OData.Client
{
    public class DataServiceCollection<T> : ObservableCollection<T>
    {
        private readonly DataServiceContext context;

        public DataServiceCollection(DataServiceContext context)
        {
            this.context = context;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            context.TrackInCollection(item);
            if (item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged += OnEntityPropertyChanged;
            }
        }

        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            context.RecordChange(sender, e.PropertyName);
        }
    }
}
