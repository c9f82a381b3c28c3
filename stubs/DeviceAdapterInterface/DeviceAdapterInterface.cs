// Stand-in for torneTec.ConfigurationDesk.PlatformManager.DeviceAdapterInterface, the maker's
// interface between the coordinator and its device adapter plug-ins: only the members that are called.
using System;
using torneTec.Common.DeviceLib;

namespace torneTec.ConfigurationDesk.PlatformManager
{
    /// <summary>
    /// A device adapter plug-in: once as the event manager of its devices, and once per device.
    /// </summary>
    public interface IDeviceAdapter
    {
        event EventHandler<DeviceUpdateEventArgs> OnDeviceChanges;
        event EventHandler<UpdateEventArgs> OnUpdateEvent;

        Object GetDevicePreferencesDialog();
        void CommitDevicePreferences();
        void CancelDevicePreferences();
        Boolean SetAdapterReadyToBeRemoved();
        void CheckForDevices();
        void OpenDefaultMenuItem(String nodeIdentifier);
        void Dispose();
    }

    /// <summary>
    /// The adapters' view of the coordinator.
    /// </summary>
    public interface ICoordinatorAccess
    {
        void DisplayHelpMessage(Int32 iHelpId, String helpFileName);
        void DisplayHelpMessage(Int32 iHelpId, String helpFileName, IntPtr handle);
        Boolean IsGlobalOnlineStateActive();
        void AdapterReadyToBeRemoved(Object adapterToRemove);
    }
}
