/*
 * COM-visible dual interface through which the host drives the coordinator: window creation and
 * sizing, the context menu, the preferences dialog, the configuration panel and the split
 * orientation. Flags travel as Int32, with 1 meaning true.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.ConfigurationDesk.PlatformManager;

namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator
{
    [ComVisible(true)]
    [Guid("A1C6B8E2-F166-41e7-A897-9D901C79F60A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPlatformManagerCoordinator
    {
        void Dispose();
        /// <summary>
        /// The handle arrives as Int32, and the communication object is kept for online-state and
        /// help queries.
        /// </summary>
        void WindowOnCreate(Int32 iHandle, [MarshalAs(UnmanagedType.IUnknown)]Object msgHandler, [MarshalAs(UnmanagedType.IUnknown)]Object COMCommunicationObject);
        void WindowOnSize(Int32 iCx, Int32 iCy);
        void WindowShowContext(Int32 width, Int32 height, Boolean bUseMouseCoordinates);
        void Preferences();
        Int32 IsConfigurationPanalEnabled();
        Int32 IsSplitOrientationHorizontal();
        void EnableConfigurationPanal(Int32 bEnable);
        void ChangeSplitOrientation();
        void TriggerDefaultMenuItem();
    }
}
