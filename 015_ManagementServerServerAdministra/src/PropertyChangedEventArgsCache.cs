/*
 * Holds one shared PropertyChangedEventArgs for each property name that
 * ServerAdministratorViewModel raises, so OnPropertyChanged reuses these instances instead of
 * allocating new ones on every change. Each string must match the view-model property name
 * exactly, because WPF bindings match on the name in the event args; a misspelling leaves the
 * bound control stale without any error. The two command names are raised alongside their
 * CanExecute flags and alongside the host, port and user-name fields.
 */
using System.ComponentModel;

namespace ManagementServer.ServerAdministration
{
    static class PropertyChangedEventArgsCache
    {
        internal static readonly PropertyChangedEventArgs AccountUserName = new PropertyChangedEventArgs("AccountUserName");
        
        internal static readonly PropertyChangedEventArgs CanExecuteSaveChangesCommand = new PropertyChangedEventArgs("CanExecuteSaveChangesCommand");
        
        internal static readonly PropertyChangedEventArgs CanExecuteUnlockAccountCommand = new PropertyChangedEventArgs("CanExecuteUnlockAccountCommand");
        
        internal static readonly PropertyChangedEventArgs IsManagementServerHostFocused = new PropertyChangedEventArgs("IsManagementServerHostFocused");
        
        internal static readonly PropertyChangedEventArgs IsManagementServerPortFocused = new PropertyChangedEventArgs("IsManagementServerPortFocused");
        
        internal static readonly PropertyChangedEventArgs ManagementServerHost = new PropertyChangedEventArgs("ManagementServerHost");
        
        internal static readonly PropertyChangedEventArgs ManagementServerPort = new PropertyChangedEventArgs("ManagementServerPort");
        
        internal static readonly PropertyChangedEventArgs SaveChangesCommand = new PropertyChangedEventArgs("SaveChangesCommand");
        
        internal static readonly PropertyChangedEventArgs UnlockAccountCommand = new PropertyChangedEventArgs("UnlockAccountCommand");
    }
}
