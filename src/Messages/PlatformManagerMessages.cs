/*
 * Defines the messages this component submits through its message wrapper. Each constructor passes
 * a severity to BaseMessage, then sets the module name, the module numbers from
 * PlatformManagerCoordinator, a message code and the dialog flags. Codes 1 through 15 are each
 * used once, so the module numbers plus the code identify a message. Only INFO_AdapterFound
 * carries a parameter.
 */
using System;
using torneTec.Common.MessageHandler;
using torneTec.ConfigurationDesk.PlatformManager;

namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator.Messages
{
    /// <summary>
    /// The coordinator constructor opens this as the context around creating the hosting window and
    /// the adapter assembly list.
    /// </summary>
    public class Info_StartingPlatformCoordinator : BaseMessage
    {
        public Info_StartingPlatformCoordinator() : base(Severity.SV_INFO)
        {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 1;

            DialogFormat = DialogFormat.DT_OK | DialogFormat.DT_INFORMATION;
        }

    }

    /// <summary>
    /// Submitted after a newly connected device's adapter instance has been added to the device
    /// list and the tree.
    /// </summary>
    public class Info_DeviceInstallationSuccess : BaseMessage
    {
        public Info_DeviceInstallationSuccess()
            : base(Severity.SV_INFO)
        {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 2;

            DialogFormat = DialogFormat.DT_OK | DialogFormat.DT_INFORMATION;
        }

    }

    /// <summary>
    /// Submitted during startup when the hosting window reports a navigator controller.
    /// </summary>
    public class Info_StaringPlatformnavigator : BaseMessage
     {
         public Info_StaringPlatformnavigator() :
             base(Severity.SV_INFO)
         {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 3;

            DialogFormat = DialogFormat.DT_OK | DialogFormat.DT_INFORMATION;
         }
     }

    /// <summary>
    /// Informational message with code 4, an OK button and the information flag.
    /// </summary>
    public class Info_StartingDeviceEventManager : BaseMessage
    {
        public Info_StartingDeviceEventManager() :
            base(Severity.SV_INFO)
        {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 4;

            DialogFormat = DialogFormat.DT_OK | DialogFormat.DT_INFORMATION;
        }
    }

    /// <summary>
    /// Submitted when the hosting window has no navigator controller; startup then skips creating
    /// the adapter assembly list.
    /// </summary>
    public class Error_StartingPlatformNavigator : BaseMessage
    {
        public Error_StartingPlatformNavigator() :
            base(Severity.SV_ERROR)
        {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 5;

            DialogFormat = DialogFormat.DT_OK | DialogFormat.DT_ERROR;
        }
    }

    /// <summary>
    /// Submitted when the adapter assembly list returns no device instance for a connected device.
    /// </summary>
    public class Error_DeviceInstallationError : BaseMessage
    {
        public Error_DeviceInstallationError()
            : base(Severity.SV_ERROR)
        {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 6;

            DialogFormat = DialogFormat.DT_OK | DialogFormat.DT_ERROR;
        }
    }

    /// <summary>
    /// Submitted when the AdapterAssemblyList constructor throws during startup.
    /// </summary>
    public class Error_StartingDeviceEventManager : BaseMessage
    {
        public Error_StartingDeviceEventManager()
            : base(Severity.SV_ERROR)
        {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 7;

            DialogFormat = DialogFormat.DT_OK | DialogFormat.DT_ERROR;
        }
    }

    /// <summary>
    /// Used as the context that is open while the coordinator handles a device connection.
    /// </summary>
    public class Info_NewDeviceFound : BaseMessage
    {
        public Info_NewDeviceFound()
            : base(Severity.SV_INFO)
        {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 8;

            DialogFormat = DialogFormat.DT_OK | DialogFormat.DT_ERROR;
        }
    }

    /// <summary>
    /// Submitted just before the adapter assembly list is asked for a new device instance.
    /// </summary>
    public class Info_SearchingForAdapter : BaseMessage
    {
        public Info_SearchingForAdapter()
            : base(Severity.SV_INFO)
        {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 9;

            DialogFormat = DialogFormat.DT_OK | DialogFormat.DT_INFORMATION;
        }
    }

    /// <summary>
    /// Used as the context that is open while the coordinator handles a device disconnection.
    /// </summary>
    public class Info_DeviceRemoval : BaseMessage
    {
        public Info_DeviceRemoval()
            : base(Severity.SV_INFO)
        {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 10;

            DialogFormat = DialogFormat.DT_OK | DialogFormat.DT_ERROR;
        }
    }

    /// <summary>
    /// Submitted when a disconnected communication object matches no item in the device list.
    /// </summary>
    public class Error_RemovingDevice : BaseMessage
    {
        public Error_RemovingDevice()
            : base(Severity.SV_ERROR)
        {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 11;

            DialogFormat = DialogFormat.DT_OK | DialogFormat.DT_ERROR;
        }
    }

    /// <summary>
    /// The adapter name is added as the message's single parameter; the parameter is typed Object,
    /// so any value can be passed.
    /// </summary>
    public class INFO_AdapterFound : BaseMessage
    {
        public  INFO_AdapterFound(Object adapterName) : base(Severity.SV_INFO)
        {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 12;

            DialogFormat = DialogFormat.DT_OK | DialogFormat.DT_INFORMATION;

            AddParameter(adapterName);
        }
    }


    /// <summary>
    /// The only message here with warning severity.
    /// </summary>
    public class WARN_NoAdapterFound : BaseMessage
        {
        public WARN_NoAdapterFound() : base(Severity.SV_WARNING)
        {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 13;

            DialogFormat = DialogFormat.DT_OK | DialogFormat.DT_ERROR;
        }
    }

    /// <summary>
    /// Submitted when an adapter refuses removal. Its dialog flags hold only DT_ABORTRETRYIGNORE,
    /// and the coordinator reads no reply, so the item stays marked whatever is chosen.
    /// </summary>
    public class ERROR_DeviceRemoval : BaseMessage
    {
        public  ERROR_DeviceRemoval() :
            base(Severity.SV_ERROR)
        {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 14;

            DialogFormat = DialogFormat.DT_ABORTRETRYIGNORE;
        }

    }

    /// <summary>
    /// Submitted at the end of startup, and only when both the navigator controller and the adapter
    /// assembly list were set up.
    /// </summary>
    public class INFO_InizialisationSuccess : BaseMessage
    {
        public INFO_InizialisationSuccess() :
            base(Severity.SV_INFO)
        {
            ModuleName = "Platform Manager";
            MainModuleNumber = PlatformManagerCoordinator.MAIN_MODUL_NUMBER;
            SubModuleNumber = PlatformManagerCoordinator.SUB_MODUL_NUMBER;
            MessageCode = 15;

            DialogFormat = DialogFormat.DT_OK | DialogFormat.DT_ERROR;
        }
    }
}
