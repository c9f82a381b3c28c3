/*
 * Connects a native COM host to a navigator window and to device adapters. The constructor builds
 * the message wrapper, coordinator context, hosting window and adapter assembly list; the host
 * later calls WindowOnCreate to attach the window and hand over its communication object. When a
 * device connects, DeviceChangesHandler gets an adapter instance from the adapter assembly list,
 * keeps it in deviceList and shows its nodes in the hosting window; it removes them again when the
 * device disconnects. Window calls made off the window's thread go through Control.Invoke, using
 * the delegates built in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using torneTec.ConfigurationDesk.PlatformManager;
using System.Globalization;
using System.Windows.Forms;
using torneTec.ConfigurationDesk.PlatformManagerCoordinator.Resources;
using torneTec.Common.DeviceLib;
using torneTec.Common.PlatformNavigator;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.ConfigurationDesk.PlatformManagerCoordinator.Messages;
using torneTec.Common.MessageHandler;



namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator
{
    [Guid("AB618672-A342-4d6d-87EB-D25C8EBCC9E2")]
    [ComVisible(true)]
    public class PlatformManagerCoordinator : IPlatformManagerCoordinator , ICoordinatorAccess, IDisposable
    {
        /// <summary>
        /// Module numbers identify this component in every message built by m_messageWrapper and
        /// in every message class.
        /// </summary>
        public static readonly int MAIN_MODUL_NUMBER = 6;
        public static readonly int SUB_MODUL_NUMBER = 1301;

       /// <summary>
       /// Static, and overwritten by every constructor with the localized module name before the
       /// message wrapper is created. The wrapper therefore gets the localized text, while the
       /// message classes keep their own literal.
       /// </summary>
       public static String MUDULE_NAME = "Platform Manager";

        /// <summary>
        /// Replaced on each Preferences call; DeviceChangesHandler refreshes its combo box only
        /// while the reference is set and the dialog is visible.
        /// </summary>
        private DialogDeviceSelectionFrame deviceSelectionFrame = null;                  // Window for the "preferences" button.

        /// <summary>
        /// Makes Dispose(Boolean) release the adapters and the window at most once; it is set on
        /// every call, including the call from the finalizer.
        /// </summary>
        private Boolean isDisposed = false;

        // delegates for the delegator pattern.
        System.Windows.Forms.MethodInvoker UpdateBox = null;
        /// <summary>
        /// Each delegate type matches one hosting window call, so that call can be passed to
        /// Control.Invoke with its arguments in an Object array.
        /// </summary>
        private delegate void AddDeviceDelegate(INavigatorNodes deviceNodesInterface);
        private delegate void RemoveDeviceDelegate(INavigatorNodes deviceNodesInterface);
        private delegate void TrayIconDelegate(String name, String text);
        private delegate void UpdateDeviceDelegate(String name, String text);
        /// <summary>
        /// Built once in the constructor and reused for every marshalled call.
        /// </summary>
        AddDeviceDelegate addDeviceDelegater = null;
        RemoveDeviceDelegate removeDeviceDelegater = null;
        UpdateDeviceDelegate updateDeviceDelegater = null;
        TrayIconDelegate trayIconDelegater = null;
        
        /// <summary>
        /// Created by the constructor, which passes this coordinator to it; disposed by
        /// Dispose(true).
        /// </summary>
        PlatformManagerWindowHoster hostingWindow = null;
        /// <summary>
        /// Stays null when the navigator controller was missing or the AdapterAssemblyList
        /// constructor threw; checkForDevices tests for that.
        /// </summary>
        AdapterAssemblyList adapterAssemblyList = null;
        /// <summary>
        /// Holds one item per adapter instance. An item can stay here after its device disconnects,
        /// marked for removal, until its adapter reports readiness and a later device event
        /// disposes it.
        /// </summary>
        List<DeviceListItem> deviceList = null;

        MessageWrapper m_messageWrapper = null;
        ICoordinatorContext m_coordinatorContext = null;
        /// <summary>
        /// Fixed to en-US, handed to the coordinator context and not changed afterwards.
        /// </summary>
        private readonly CultureInfo m_language;

        /// <summary>
        /// Null until WindowOnCreate stores the host's object; the global-state and help queries do
        /// nothing while it is null.
        /// </summary>
        private Object m_COMCommunicationInterface = null;

        /// <summary>
        /// Dispatches on the event's type string: tree updates go to hostingWindow.OnUpdate, tray
        /// updates go to TrayNotification, and any other type is ignored. Off the window's thread
        /// the same call is made through Invoke, which waits until the window's thread has run it.
        /// </summary>
        public void OnUpdate(Object sender, UpdateEventArgs e)
        {
            switch (e.type)
            {
                case "PL_MGR_UPDATE_TYPE_TREE":
                    if (hostingWindow.InvokeRequired)
                    {
                        hostingWindow.Invoke(updateDeviceDelegater, new Object[] { e.name, e.text });
                    }
                    else
                    {
                        hostingWindow.OnUpdate(e.name, e.text);
                    }
                    break;
                case "PL_MGR_UPDATE_TYPE_TRAY":
                    if (hostingWindow.InvokeRequired)
                    {
                        hostingWindow.Invoke(trayIconDelegater, new Object[] { e.name, e.text });
                    }
                    else
                    {
                        hostingWindow.TrayNotification(e.name, e.text);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles device connect and disconnect events; any other DeviceState value falls through
        /// the switch and does nothing. Both branches first purge items whose adapters were flagged
        /// through AdapterReadyToBeRemoved. They then look up the event's communication object in
        /// deviceList by reference.
        /// </summary>
        public void DeviceChangesHandler(Object sender, DeviceUpdateEventArgs arg)
        {

            Object deviceCommunicationObject = arg.m_handleObject;
            DeviceState operationType = arg.m_deviceState;

            switch (operationType)
            {
                case DeviceState.DST_CONNECTED:
                    {
                        using (IContext wrappingContext = m_messageWrapper.CreateContext(new Info_NewDeviceFound()))
                        {
                            
                            // Is the node marked for removal and now it should be shows up again? Then remove it first.
                            for (int i = 0; i < deviceList.Count; i++)
                            {
                                // Removing at index i shifts later items down, so i-- makes the
                                // loop look at index i again. With [A ready, B ready], A is
                                // removed at 0, i becomes -1 and then 0, and B is checked. A ready
                                // item whose nodes interface is not an IDeviceAdapter stays in the
                                // list.
                                if (deviceList[i].DeviceReadyForRemoval == true)
                                {
                                    IDeviceAdapter adapter = deviceList[i].DeviceNodesInterface as IDeviceAdapter;
                                    if (adapter != null)
                                    {
                                        adapter.Dispose();
                                        deviceList.Remove(deviceList[i]);
                                        i--;
                                    }
                                }
                            }

                            // If the device is not in our list id is a new device which must be categorized relative to device names
                            Boolean isNew = true;
                            foreach (DeviceListItem item in deviceList)
                            {
                                // Reference comparison; the loop does not break, so a duplicate
                                // entry still only clears isNew. An item marked for removal has
                                // left the tree, so a device that comes back is added anew.
                                if (item.DeviceMarkedForRemoval == false && item.CommunicationObject == deviceCommunicationObject)
                                {
                                    isNew = false;
                                }
                            }

                            //The connected device is not already managed by this device manager
                            //Search for the now connected device in all assemblies
                            if (isNew)
                            {
                                // Submitted before the lookup, so it appears even when no adapter
                                // instance is created.
                                m_messageWrapper.Submit(new Info_SearchingForAdapter());

                                // The adapter assembly list receives this coordinator, the sender
                                // and the event. A null result is reported as
                                // Error_DeviceInstallationError, and nothing is added.
                                DeviceListItem deviceListItem = adapterAssemblyList.createNewDeviceInstance(this, sender, arg);
                                if (deviceListItem != null)
                                {
                                    // The item enters deviceList before its nodes reach the tree,
                                    // so the dialog refresh below already includes it.
                                    deviceList.Add(deviceListItem);
                                    this.AddDevice(deviceListItem.DeviceNodesInterface);

                                    // An open preferences dialog gets the list without marked
                                    // items, then is repainted through UpdateBox on its own thread
                                    // when needed.
                                    if (deviceSelectionFrame != null && deviceSelectionFrame.Visible)
                                    {
                                        deviceSelectionFrame.UpdateCombobox(GetDevicePreferencesItemList(deviceList));
                                        if (deviceSelectionFrame.InvokeRequired)
                                            deviceSelectionFrame.Invoke(UpdateBox);
                                        else
                                            deviceSelectionFrame.Update();
                                    }

                                    m_messageWrapper.Submit(new Info_DeviceInstallationSuccess());
                                }
                                else
                                {
                                    m_messageWrapper.Submit(new Error_DeviceInstallationError());
                                }
                            }
                        }

                        break;
                    }
                case DeviceState.DST_DISCONNECTED:
                   
                    using (IContext wrappingContext = m_messageWrapper.CreateContext(new Info_DeviceRemoval()))
                    {
                       
                        // Is the node marked for removal and now it should be shows up again? Then remove it first.
                        for (int i = 0; i < deviceList.Count; i++)
                        {
                            // Same purge as in the connected branch, so flagged adapters are
                            // released on either kind of event.
                            if (deviceList[i].DeviceReadyForRemoval == true)
                            {
                                IDeviceAdapter adapter = deviceList[i].DeviceNodesInterface as IDeviceAdapter;
                                if (adapter != null)
                                {
                                    adapter.Dispose();
                                    deviceList.Remove(deviceList[i]);
                                    i--;
                                }
                            }
                        }

                        // If the device is not in our list id is a new device which must be categorized relative to device names
                        DeviceListItem foundItem = null;
                        // Unlike the connected branch, this match also accepts items already
                        // marked for removal; because the loop does not break, the last matching
                        // item wins.
                        foreach (DeviceListItem item in deviceList)
                        {
                            if (item.CommunicationObject == deviceCommunicationObject)
                            {
                                foundItem = item;
                            }
                        }
                        // An unknown communication object only produces Error_RemovingDevice.
                        if (foundItem != null)
                        {
                            // Call triggers another remove operation
                            if (hostingWindow.InvokeRequired)
                            {
                                hostingWindow.Invoke(trayIconDelegater, new Object[] { Contents.IDS_RAPIDPRO_SYSTEM, Contents.IDS_DEVICE_DISCONNECTION });
                            }
                            else
                            {
                                hostingWindow.TrayNotification(Contents.IDS_RAPIDPRO_SYSTEM, Contents.IDS_DEVICE_DISCONNECTION);
                            }
                            // The nodes leave the tree before the adapter is asked about removal,
                            // so they are gone whichever way the answer goes.
                            this.RemoveDevice(foundItem.DeviceNodesInterface);

                            IDeviceAdapter deviceAdapter = foundItem.DeviceNodesInterface as IDeviceAdapter;
                            if (deviceAdapter != null)
                            {
                                // A false answer keeps the item in deviceList, marked for removal,
                                // and reports ERROR_DeviceRemoval; the item is disposed once
                                // AdapterReadyToBeRemoved flags it and a later device event runs
                                // the purge. A true answer disposes the adapter and drops the item
                                // at once.
                                Boolean isAdapterRemovable = deviceAdapter.SetAdapterReadyToBeRemoved();
                                if (isAdapterRemovable == false)
                                {
                                    foundItem.DeviceMarkedForRemoval = true;
                                    m_messageWrapper.Submit(new ERROR_DeviceRemoval());
                                }
                                else
                                {
                                    deviceAdapter.Dispose();
                                    deviceList.Remove(foundItem);
                                }

                                // This refresh happens only when the adapter cast succeeded; the
                                // dialog lists only unmarked items.
                                if (deviceSelectionFrame != null && deviceSelectionFrame.Visible)
                                {
                                    deviceSelectionFrame.UpdateCombobox(GetDevicePreferencesItemList(deviceList));
                                    if (deviceSelectionFrame.InvokeRequired)
                                        deviceSelectionFrame.Invoke(UpdateBox);
                                    else
                                        deviceSelectionFrame.Update();
                                }
                            }
                        }
                        else
                        {
                            m_messageWrapper.Submit(new Error_RemovingDevice());
                        }
                    }

                    break;
            }
            return;
        }


        /// <summary>
        /// Targets of the marshalled delegates; Invoke runs them on the hosting window's thread,
        /// where they call the window directly.
        /// </summary>
        private void addDeviceDelegaterMethod(INavigatorNodes deviceNodesInterface)
        {
            hostingWindow.AddDevice(deviceNodesInterface);
        }

        private void removeDeviceDelegaterMethod(INavigatorNodes deviceNodesInterface)
        {
            hostingWindow.RemoveDevice(deviceNodesInterface);
        }

        private void updateDeviceDelegaterMethod(String name, String text)
        {
            hostingWindow.OnUpdate(name, text);
        }

        private void trayIconDelegaterMethod(String name, String text)
        {
            hostingWindow.TrayNotification(name, text);
        }

        /// <summary>
        /// Asks each loaded adapter's event manager to look for devices. The cast throws
        /// InvalidCastException if an event manager is not an IDeviceAdapter, which stops the loop
        /// there.
        /// </summary>
        public void checkForDevices()
        {
            if (adapterAssemblyList != null)
            {
                foreach (AdapterAssembly adapter in adapterAssemblyList)
                {
                    IDeviceAdapter adapterDevice = (IDeviceAdapter)adapter.EventManager ;
                    adapterDevice.CheckForDevices();
                }
            }
        }

        /// <summary>
        /// The setup order matters: the module name is set before the message wrapper receives it,
        /// and the wrapper and language exist before the coordinator context takes them. The
        /// hosting window is built inside the Info_StartingPlatformCoordinator context, and without
        /// a navigator controller the adapter assembly list is not created.
        /// </summary>
        public PlatformManagerCoordinator()
         {

            addDeviceDelegater = new AddDeviceDelegate(addDeviceDelegaterMethod);
            removeDeviceDelegater = new RemoveDeviceDelegate(removeDeviceDelegaterMethod);
            updateDeviceDelegater = new UpdateDeviceDelegate(updateDeviceDelegaterMethod);
            trayIconDelegater = new TrayIconDelegate(trayIconDelegaterMethod);

            MUDULE_NAME = Contents.IDS_MODUL_NAME;
             UpdateBox = new MethodInvoker(updateBox);

             deviceList = new List<DeviceListItem>();

             m_messageWrapper = new MessageWrapper(MAIN_MODUL_NUMBER, SUB_MODUL_NUMBER, MUDULE_NAME);
             m_language = new CultureInfo( "en-US" );

	        // Create coordinator context.
            m_coordinatorContext = new CoordinatorContext(m_language, m_messageWrapper);

             // Becomes false when the navigator controller is missing or the adapter list fails;
             // INFO_InizialisationSuccess is then not submitted.
             Boolean additionalStructuresInitalized = true;
             using (m_messageWrapper.CreateContext(new Info_StartingPlatformCoordinator()))
             {
                hostingWindow = new PlatformManagerWindowHoster(this);

                if (hostingWindow.m_plNaviController != null)
                {
                    m_messageWrapper.Submit(new Info_StaringPlatformnavigator());
                }
                else
                {
                    m_messageWrapper.Submit(new Error_StartingPlatformNavigator());
                    additionalStructuresInitalized = false;
                }

                if (additionalStructuresInitalized)
                {
                     try
                     {
                        // Any exception from this constructor is caught and only reported, which
                        // leaves adapterAssemblyList null.
                        adapterAssemblyList = new AdapterAssemblyList(this, m_coordinatorContext);
                     }
                     catch
                     {
                         additionalStructuresInitalized = false;
                         m_coordinatorContext.MessageWrapper.Submit(new Error_StartingDeviceEventManager());
                     }
                }
             }

             // Success.
             if (additionalStructuresInitalized)
             {
                  // Submitted after the startup context has been disposed.
                  m_messageWrapper.Submit(new INFO_InizialisationSuccess());
             }
         }
   

        /// <summary>
        /// Does nothing for null nodes or before the hosting window exists; from another thread the
        /// call is marshalled through addDeviceDelegater.
        /// </summary>
        public void AddDevice(INavigatorNodes deviceNodesInterface)
        {
            if (deviceNodesInterface != null && hostingWindow != null)
            {
                if (hostingWindow.InvokeRequired)
                {
                    hostingWindow.Invoke(addDeviceDelegater, new Object[] { deviceNodesInterface });
                }
                else
                {
                    hostingWindow.AddDevice(deviceNodesInterface);
                }
            }
        }

        /// <summary>
        /// Mirrors AddDevice, marshalling through removeDeviceDelegater when called off the
        /// window's thread.
        /// </summary>
        public void RemoveDevice(INavigatorNodes deviceNodesInterface)
        {
            if (deviceNodesInterface != null && hostingWindow != null)
            {
                if (hostingWindow.InvokeRequired)
                {
                    hostingWindow.Invoke(removeDeviceDelegater, new Object[] { deviceNodesInterface });
                }
                else
                {
                    hostingWindow.RemoveDevice(deviceNodesInterface);
                }
            }
        }


        /// <summary>
        /// The Int32 handle becomes an IntPtr for ConnectSplitter. Storing the communication object
        /// afterwards is what enables IsGlobalOnlineStateActive and both DisplayHelpMessage
        /// overloads.
        /// </summary>
        public void WindowOnCreate(Int32 iHandle, [MarshalAs(UnmanagedType.IUnknown)]Object msgHandler, [MarshalAs(UnmanagedType.IUnknown)]Object COMCommunicationObject)
        {
            IntPtr hwnd = new IntPtr(iHandle);

            hostingWindow.ConnectSplitter(hwnd, msgHandler, COMCommunicationObject);   //  System.IntPtr,  System.Object

            m_COMCommunicationInterface = COMCommunicationObject;

        }

        public void WindowOnSize(System.Int32 iCx, System.Int32 iCy)
        {
            if (hostingWindow != null)
            {
                hostingWindow.WindowOnSize(iCx, iCy);
            }
        }

        public void WindowShowContext(int width, int height, Boolean bUseMouseCoordinates)
        {
             hostingWindow.WindowShowContext(width, height, bUseMouseCoordinates);
        }

        /// <summary>
        /// Opens the modal device selection dialog. With no devices, the dialog gets no adapter and
        /// no selection list; otherwise it gets the adapter behind the current selection and the
        /// unmarked items. ShowDialog blocks until the user closes it, and any SystemException
        /// along the way is swallowed, so a failure simply ends the call.
        /// </summary>
        public void Preferences()
        {
            try
            {
                INavigatorNodes currentSelectedNodesInterface = null;
                IDeviceAdapter currentSelectedDeviceAdapter = null;
                if (hostingWindow != null)
                {
                    // The same selected object is tried as both interfaces; each cast yields null
                    // if the object does not implement that interface.
                    currentSelectedNodesInterface = hostingWindow.GetCurrentSelectedDevice as INavigatorNodes;
                    currentSelectedDeviceAdapter = hostingWindow.GetCurrentSelectedDevice as IDeviceAdapter;
                }

                if (deviceList.Count == 0)
                {
                    deviceSelectionFrame = new DialogDeviceSelectionFrame(null, this);
                }
                else
                {
                    deviceSelectionFrame = new DialogDeviceSelectionFrame(currentSelectedDeviceAdapter, this);
                    deviceSelectionFrame.UpdateSelectionBox(currentSelectedNodesInterface, GetDevicePreferencesItemList(deviceList));
                }

                deviceSelectionFrame.Text = Contents.Dialog_Frame_Text;
                deviceSelectionFrame.ShowDialog();
                // The shown device page belongs to its adapter, so it is taken out before the
                // dialog is disposed.
                deviceSelectionFrame.SetCustomControl(null);
                deviceSelectionFrame.Dispose();
            }
            catch (System.SystemException)
            {
            }
        }


        /// <summary>
        /// Builds a new list of the items not marked for removal and leaves the input unchanged;
        /// for [A, B marked, C] it returns [A, C].
        /// </summary>
        private List<DeviceListItem> GetDevicePreferencesItemList( List<DeviceListItem> inputList)
        {
            List<DeviceListItem> returnList = new List<DeviceListItem>();

            foreach (DeviceListItem devListitem in inputList)
            {
                if (devListitem.DeviceMarkedForRemoval == false)
                {
                    returnList.Add(devListitem);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Booleans cross the COM interface as Int32, with 1 for true and 0 for false.
        /// </summary>
        public Int32 IsConfigurationPanalEnabled()
        {
            if (hostingWindow.IsConfigurationPanelEnabled())
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public void EnableConfigurationPanal(Int32 bEnable)
        {
            // Only exactly 1 enables the panel; any other value, such as -1, disables it.
            if (1 == bEnable)
            {
                hostingWindow.EnableConfigurationPanel(true);
            }
            else
            {
                hostingWindow.EnableConfigurationPanel(false);
            }
        }

        public void ChangeSplitOrientation()
        {
            hostingWindow.ChangeSplitOrientation();
        }

        public Int32 IsSplitOrientationHorizontal()
        {
            if (hostingWindow.IsSplitOrientationHorizontal())
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Runs the default menu action of the adapter whose nodes interface is the current
        /// selection, compared by reference and skipping items marked for removal. The loop stops
        /// at the first match even when that item is not an IDeviceAdapter. The finally block
        /// restores the default cursor even if OpenDefaultMenuItem throws.
        /// </summary>
        public void TriggerDefaultMenuItem()
        {
            INavigatorNodes node = hostingWindow.GetCurrentSelectedDevice as INavigatorNodes;
            foreach (DeviceListItem deviceListItem in deviceList)
            {
                if ((deviceListItem.DeviceMarkedForRemoval == false) && deviceListItem.DeviceNodesInterface == node)
                {
                    IDeviceAdapter deviceAdapter = deviceListItem.DeviceNodesInterface as IDeviceAdapter;
                    if (deviceAdapter != null)
                    {
                        hostingWindow.Cursor = Cursors.WaitCursor;
                        try
                        {
                            deviceAdapter.OpenDefaultMenuItem(hostingWindow.GetCurrentSelectedNodeIdentifier);
                        }
                        finally
                        {
                            hostingWindow.Cursor = Cursors.Default;
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Target of UpdateBox, so the dialog repaint can run through Invoke on the dialog's
        /// thread.
        /// </summary>
        private void updateBox()
        {
            deviceSelectionFrame.Update();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true, each adapter in deviceList is disposed, including ones marked for
        /// removal, and then the hosting window. When called from the finalizer with false, nothing
        /// else is touched, since those objects may already have been finalized.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!this.isDisposed)
            {
                if (disposing)
                {
                
                    foreach (DeviceListItem deviceListItem in deviceList)
                    {
                        IDeviceAdapter adapter = deviceListItem.DeviceNodesInterface as IDeviceAdapter;
                        adapter.Dispose();
                    }

                    if (hostingWindow != null)
                    {
                        hostingWindow.Dispose();
                    }
                
                }
            }
            this.isDisposed = true;
        }

        /// <summary>
        /// Swallows SystemException so that it cannot escape the finalizer, where an unhandled
        /// exception would end the process.
        /// </summary>
        ~PlatformManagerCoordinator()
        {
            try
            {
                this.Dispose(false);
            }
            catch (System.SystemException)
            {
            } 
        }


        /// <summary>
        /// Returns false unless the communication object has been set and implements
        /// IPlatformManagerGlobalStateManager.
        /// </summary>
        public Boolean IsGlobalOnlineStateActive()
        {
            
            // See whether m_COMCommunicationInterface is not null, because in the case of AE, the PlatformManagerCoordinator
             //   Framework remains in a DTL related state where the communication object is never passed to this function
            // because no WindowOnCreate call happens (as  in the case of  CD/LD)

            if (m_COMCommunicationInterface != null)
            {
                IPlatformManagerGlobalStateManager pGlobalStateManager = m_COMCommunicationInterface as IPlatformManagerGlobalStateManager;

                if (pGlobalStateManager != null)
                {
                    // The Int32 result is widened to Int64; any nonzero value, for example 2,
                    // counts as online, and 0 counts as offline.
                    Int64 state = pGlobalStateManager.GetGlobalOnlineState();
                    if (0 != state)
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Forwards the request to the host only when its communication object implements
        /// IPlatformManagerHelpProvider; otherwise the request is dropped without notice.
        /// </summary>
        public void DisplayHelpMessage(Int32 iHelpId, String helpFileName)
        {
            if (m_COMCommunicationInterface != null)
            {
                IPlatformManagerHelpProvider helpProvider = m_COMCommunicationInterface as IPlatformManagerHelpProvider;

                if (helpProvider != null)
                {
                    helpProvider.DisplayHelpMessage(iHelpId, helpFileName);
                }
            } 
        }


        /// <summary>
        /// Only items already marked for removal whose communication object is adapterToRemove, by
        /// reference, get the ready flag. The purge at the start of the next DeviceChangesHandler
        /// call then disposes and removes them. Unmarked items are left alone.
        /// </summary>
        public void AdapterReadyToBeRemoved(Object adapterToRemove)
        {
            foreach (DeviceListItem item in deviceList)
            {
                if (item.DeviceMarkedForRemoval == true && item.CommunicationObject == adapterToRemove)
                {
                    // Now the adapter can be removed, because no onlne connection is established
                    item.DeviceReadyForRemoval = true;
                }
            }
        }

        /// <summary>
        /// Same as the two-argument overload, but passes the window handle on through
        /// DisplayHelpMessage_2.
        /// </summary>
        public void DisplayHelpMessage(Int32 iHelpId, String helpFileName, IntPtr handle)
        {
            if (m_COMCommunicationInterface != null)
            {
                IPlatformManagerHelpProvider helpProvider = m_COMCommunicationInterface as IPlatformManagerHelpProvider;

                if (helpProvider != null)
                {
                    helpProvider.DisplayHelpMessage_2(iHelpId, helpFileName, handle);
                }
            }
        }
    }
}
