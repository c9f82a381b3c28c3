/*
 * Declares a handler signature taking a sender and plain EventArgs.
 */
using System;

namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator
{
    public delegate void DeviceChangeDelegate(Object sender, EventArgs e);
}
