using torneTec.Common.DeviceLib;
using System;
using System.Windows.Forms;

namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator
{
    /// <summary>
    /// Internally used to store the content of all known adapters and their available devices.
    /// </summary>
    class DeviceListItem
    {
        private Object communicationObject;
        /// <summary>
        /// Shared counter across all instances; each new item takes the current value and bumps it,
        /// so ids start at 0 and are never reused within a process.
        /// </summary>
        private static int m_iLastDeviceId;
        private String strDeviceType;
        private int iDeviceId;
        private INavigatorNodes deviceNodesInterface;
        /// <summary>
        /// The UserControl which is displayed as "current device properties" in the dialog.
        /// </summary>
        private UserControl devicePropertiesSubControl;
        /// <summary>
        /// Marked and ready flags are only stored here; this class never reads them itself.
        /// </summary>
        private bool bDeviceMarkedForRemoval;
        private bool bDeviceReadyForRemoval;

        public UserControl DevicePropertiesSubControl
        {
            get { return this.devicePropertiesSubControl; }
            set { this.devicePropertiesSubControl = value; }
        }

        public bool DeviceMarkedForRemoval
        {
            get { return this.bDeviceMarkedForRemoval; }
            set { this.bDeviceMarkedForRemoval = value; }
        }

        public bool DeviceReadyForRemoval
        {
            get { return this.bDeviceReadyForRemoval; }
            set { this.bDeviceReadyForRemoval = value; }
        }

        public DeviceListItem()
        {
            // Post-increment: the first item gets 0, the next 1. The counter is not synchronized,
            // so concurrent construction could hand out the same id twice.
            this.iDeviceId = m_iLastDeviceId++;
            this.deviceNodesInterface = null;
            this.strDeviceType = "";
            this.bDeviceMarkedForRemoval = false;
            this.bDeviceReadyForRemoval = false;
        }

        /// <summary>
        /// The Object the communication was set up with.
        /// </summary>
        public Object CommunicationObject
        {
            get { return this.communicationObject; }
            set { this.communicationObject = value; }
        }

        /// <summary>
        /// The type of the device the device adapter shall adapt to. For example: "CoreAdapter".
        /// </summary>
        public String DeviceType
        {
            get { return this.strDeviceType; }
            set { this.strDeviceType = value; }
        }

        /// <summary>
        /// The id is fixed at construction; the setter deliberately ignores assignments.
        /// </summary>
        public int DeviceId
        {
            get { return this.iDeviceId; }
            set { ;}
        }

        /// <summary>
        /// The navigator nodes interface of the device.
        /// </summary>
        public INavigatorNodes DeviceNodesInterface
        {
            get { return deviceNodesInterface; }
            set { this.deviceNodesInterface = value; }
        }
    }
}
