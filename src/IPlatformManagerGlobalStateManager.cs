/*
 * COM-visible dual interface that the host's communication object may implement; the coordinator
 * treats a nonzero GetGlobalOnlineState result as online.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator
{
    [ComVisible(true)]
    [Guid("962906E9-9317-4e1b-8F9D-F0FAF193003A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPlatformManagerGlobalStateManager
    {

        Int32 GetGlobalOnlineState();
         
    }
}
