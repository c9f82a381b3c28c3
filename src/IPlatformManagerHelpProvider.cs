/*
 * COM-visible dual interface that the host's communication object may implement to show help for
 * an id and help file; the second method also receives a window handle.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator
{
    [ComVisible(true)]
    [Guid("B1482700-E8C8-4cad-995B-A9CD7713EB7A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPlatformManagerHelpProvider
    {
        void DisplayHelpMessage(Int32 iHelpId, String helpFileName);
        void DisplayHelpMessage_2(Int32 iHelpId, String helpFileName, IntPtr handle);
    }
}
