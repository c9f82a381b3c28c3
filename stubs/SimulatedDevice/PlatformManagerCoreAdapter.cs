// Stand-in for the devices and their device adapter plug-in, which cannot be had here. A device is
// a file in $TORNETEC_ROOT/devices whose first line is the device's name: the file appearing
// connects the device, its deletion disconnects it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using torneTec.Common.DeviceLib;

namespace torneTec.ConfigurationDesk.PlatformManager.SimulatedDevice
{
    /// <summary>
    /// Created once with a null handle as the event manager that watches the devices folder, and
    /// once per connected device with the device's handle object, which is the file's path.
    /// </summary>
    public class PlatformManagerCoreAdapter : IDeviceAdapter, INavigatorNodes
    {
        public event EventHandler<DeviceUpdateEventArgs> OnDeviceChanges;
        public event EventHandler<UpdateEventArgs> OnUpdateEvent;

        // The event manager's part: the watched folder, the handle object of each device file, kept
        // while the file is gone so that a device that comes back has the same handle, and the
        // files that are connected.
        private readonly Dictionary<String, Object> handles = new Dictionary<String, Object>();
        private readonly HashSet<String> connected = new HashSet<String>();
        private FileSystemWatcher watcher;

        // A device's part.
        private readonly Object handleObject;
        private readonly Int32 deviceId;
        private readonly ICoordinatorAccess coordinator;
        private String deviceName;
        private DevicePreferencesControl preferences;
        private System.Threading.Timer removalTimer;

        public PlatformManagerCoreAdapter(Object handleObject, Int32 deviceId, ICoordinatorAccess coordinator)
        {
            this.handleObject = handleObject;
            this.deviceId = deviceId;
            this.coordinator = coordinator;
            if (handleObject != null)
            {
                using (StreamReader reader = new StreamReader((String)handleObject))
                {
                    deviceName = reader.ReadLine() ?? "";
                }
            }
        }

        private String SubNodeIdentifier
        {
            get { return "Device_" + deviceId; }
        }

        public void CheckForDevices()
        {
            String folder = Path.Combine(Environment.GetEnvironmentVariable("TORNETEC_ROOT") ?? "", "devices");
            if (watcher == null)
            {
                Directory.CreateDirectory(folder);
                watcher = new FileSystemWatcher(folder);
                // The watcher's events may come on several threads at once: they are raised one
                // at a time, as a device event manager raises them.
                watcher.Created += delegate(object sender, FileSystemEventArgs e)
                {
                    lock (watcher) Connect(e.FullPath);
                };
                watcher.Deleted += delegate(object sender, FileSystemEventArgs e)
                {
                    lock (watcher) Disconnect(e.FullPath);
                };
                watcher.Renamed += delegate(object sender, RenamedEventArgs e)
                {
                    lock (watcher)
                    {
                        Disconnect(e.OldFullPath);
                        Connect(e.FullPath);
                    }
                };
                watcher.EnableRaisingEvents = true;
            }
            foreach (String file in Directory.GetFiles(folder))
            {
                Connect(file);
            }
        }

        private void Connect(String file)
        {
            Object handle;
            lock (handles)
            {
                if (!handles.TryGetValue(file, out handle))
                {
                    handles[file] = handle = file;
                }
                connected.Add(file);
            }
            RaiseDeviceChange(handle, DeviceState.DST_CONNECTED);
        }

        private void Disconnect(String file)
        {
            Object handle;
            lock (handles)
            {
                if (!connected.Remove(file))
                {
                    return;
                }
                handle = handles[file];
            }
            RaiseDeviceChange(handle, DeviceState.DST_DISCONNECTED);
        }

        private void RaiseDeviceChange(Object handle, DeviceState state)
        {
            EventHandler<DeviceUpdateEventArgs> handler = OnDeviceChanges;
            if (handler != null)
            {
                handler(this, new DeviceUpdateEventArgs(handle, state));
            }
        }

        public void GetFirstRootNode(out int index, out string nodeIdentifier)
        {
            index = 0;
            nodeIdentifier = "Interface_" + deviceId;
        }

        public void GetFirstSubNode(string parentIdentifier, out int index, out string nodeIdentifier)
        {
            index = 0;
            nodeIdentifier = SubNodeIdentifier;
        }

        public void GetNodeText(string nodeIdentifier, out string text)
        {
            text = nodeIdentifier == SubNodeIdentifier ? deviceName : "Simulated interface";
        }

        public Object GetDevicePreferencesDialog()
        {
            if (preferences == null)
            {
                preferences = new DevicePreferencesControl(this);
                preferences.DeviceName = deviceName;
            }
            return preferences;
        }

        /// <summary>
        /// Writes the edited name as the device file's first line and tells the tree and the tray.
        /// </summary>
        public void CommitDevicePreferences()
        {
            String path = (String)handleObject;
            List<String> lines = new List<String>(File.ReadAllLines(path));
            if (lines.Count == 0)
            {
                lines.Add("");
            }
            lines[0] = preferences.DeviceName;
            File.WriteAllLines(path, lines.ToArray());
            deviceName = lines[0];
            RaiseUpdate("PL_MGR_UPDATE_TYPE_TREE", SubNodeIdentifier, deviceName);
            RaiseUpdate("PL_MGR_UPDATE_TYPE_TRAY", deviceName, "Device preferences changed");
        }

        private void RaiseUpdate(String type, String name, String text)
        {
            EventHandler<UpdateEventArgs> handler = OnUpdateEvent;
            if (handler != null)
            {
                handler(this, new UpdateEventArgs(type, name, text));
            }
        }

        public void CancelDevicePreferences()
        {
            preferences.DeviceName = deviceName;
        }

        public void OpenDefaultMenuItem(String nodeIdentifier)
        {
            Console.Out.WriteLine("Simulated device '{0}': opened node {1}", deviceName, nodeIdentifier);
        }

        internal void ShowHelp(IntPtr handle)
        {
            coordinator.DisplayHelpMessage(1, "Simulated_Device.htm", handle);
        }

        /// <summary>
        /// Refused while the host is online; the coordinator is then told once the host is offline.
        /// </summary>
        public Boolean SetAdapterReadyToBeRemoved()
        {
            if (!coordinator.IsGlobalOnlineStateActive())
            {
                return true;
            }
            removalTimer = new System.Threading.Timer(WaitForOffline, null, 200, 200);
            return false;
        }

        private void WaitForOffline(Object state)
        {
            lock (this)
            {
                if (removalTimer == null || coordinator.IsGlobalOnlineStateActive())
                {
                    return;
                }
                removalTimer.Dispose();
                removalTimer = null;
            }
            coordinator.AdapterReadyToBeRemoved(handleObject);
        }

        public void Dispose()
        {
            lock (this)
            {
                if (removalTimer != null)
                {
                    removalTimer.Dispose();
                    removalTimer = null;
                }
            }
            if (watcher != null)
            {
                watcher.Dispose();
            }
            if (preferences != null)
            {
                if (preferences.InvokeRequired)
                {
                    preferences.Invoke(new MethodInvoker(preferences.Dispose));
                }
                else
                {
                    preferences.Dispose();
                }
            }
        }
    }
}
