// Stand-in for torneTec.Common.DeviceLib, the maker's device library that cannot be had here:
// only the types and members that the coordinator, the navigator and the device plug-in use.
using System;

namespace torneTec.Common.DeviceLib
{
    /// <summary>
    /// A device's nodes in the navigator tree, named by their identifiers.
    /// </summary>
    public interface INavigatorNodes
    {
        void GetFirstRootNode(out int index, out string nodeIdentifier);
        void GetFirstSubNode(string parentIdentifier, out int index, out string nodeIdentifier);
        void GetNodeText(string nodeIdentifier, out string text);
    }

    public enum DeviceState
    {
        DST_CONNECTED,
        DST_DISCONNECTED
    }

    /// <summary>
    /// A device that connected or disconnected; the handle object names the device by reference.
    /// </summary>
    public class DeviceUpdateEventArgs : EventArgs
    {
        public Object m_handleObject;
        public DeviceState m_deviceState;

        public DeviceUpdateEventArgs(Object handleObject, DeviceState deviceState)
        {
            m_handleObject = handleObject;
            m_deviceState = deviceState;
        }
    }

    /// <summary>
    /// An adapter's update: its type says where it goes, name and text what it says.
    /// </summary>
    public class UpdateEventArgs : EventArgs
    {
        public String type;
        public String name;
        public String text;

        public UpdateEventArgs(String type, String name, String text)
        {
            this.type = type;
            this.name = name;
            this.text = text;
        }
    }
}
