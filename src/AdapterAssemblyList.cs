/*
 * Finds device adapter assemblies and creates the adapter objects the coordinator works with. On
 * construction it scans the ConfigurationDesk bin folder for DLLs that pass three checks: they
 * reference DeviceLib at the same version the platform navigator references, they reference the
 * DeviceAdapterInterface assembly, and they contain a type named PlatformManagerCoreAdapter. It
 * keeps each match. For each kept assembly it then creates one instance of that type as an event
 * manager and subscribes the coordinator's DeviceChangesHandler to its device-change event.
 * createNewDeviceInstance takes such an event sender, maps it back to its assembly through the
 * stored event manager, and wraps a freshly created adapter in a DeviceListItem. Info, warning and
 * error messages go out through the context's message wrapper.
 */
using torneTec.ConfigurationDesk.PlatformManagerCoordinator.Messages;
using System;
using System.Collections.Generic;
using torneTec.ConfigurationDesk.PlatformManager;
using System.Reflection;
using torneTec.Common.MessageHandler;
using torneTec.Common.DeviceLib;
using System.IO;
using System.Windows.Forms;

namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator
{
    /// <summary>
    /// Each entry pairs a loaded assembly (Ass) with its event manager object (EventManager), which
    /// stays null until connectEvents creates one.
    /// </summary>
    class AdapterAssemblyList : System.Collections.Generic.List<AdapterAssembly>
    {
        private ICoordinatorContext m_coordinatorContext;

        public AdapterAssemblyList(PlatformManagerCoordinator coordinator, ICoordinatorContext context)
        {
            m_coordinatorContext = context;
            // The list must be filled before connectEvents walks it; if no adapters were found,
            // connectEvents has nothing to do.
            this.getAdapterAssemblys();
            this.connectEvents(coordinator);
        }

        /// <summary>
        /// Finds the entry by reference equality with the stored event manager and returns its
        /// assembly, or null for an unknown sender. A null argument matches the first entry whose
        /// EventManager is still null.
        /// </summary>
        private System.Reflection.Assembly GetCurrentAssemblyFromEventObject(object eventManagerObject)
        {
            foreach (AdapterAssembly ass in this)
            {
                if (eventManagerObject == ass.EventManager)
                {
                    return ass.Ass;
                }
            }
            return null;
        }
        
        public DeviceListItem createNewDeviceInstance(PlatformManagerCoordinator caller, object eventManagerObject, DeviceUpdateEventArgs arg)
        {
           Assembly ass = GetCurrentAssemblyFromEventObject(eventManagerObject);
           // The constructor takes the next id from DeviceListItem's static counter. That id goes
           // to the adapter below, so the adapter and its list item share it.
           DeviceListItem devCache = new DeviceListItem();
           // Check if core-device-adapter is contained in assembly
            Type CoreDeviceAdapterType = null;
            foreach (Type t in ass.GetTypes())
            {
                // Matches on the simple type name only, taking the first such type in GetTypes
                // order.
                if (t.Name == "PlatformManagerCoreAdapter")
                {
                    CoreDeviceAdapterType = t;
                    break;
                }
            }
                    
                    // Found Core Adapter
                    Object handleObjects = arg.m_handleObject;
                    // The adapter type needs a constructor taking the event's handle object, the
                    // new device id and the coordinator, in that order.
                    Object[] constructorArguments = new Object[3] { handleObjects, devCache.DeviceId, caller };
                    Object o = Activator.CreateInstance(CoreDeviceAdapterType, constructorArguments);
                    if (o != null)
                    {
                        IDeviceAdapter iCoreAdapter = o as IDeviceAdapter;
                        // The coordinator's OnUpdate receives this adapter's update events.
                        iCoreAdapter.OnUpdateEvent += new EventHandler<UpdateEventArgs>(caller.OnUpdate);
                        devCache.DevicePropertiesSubControl = (UserControl)iCoreAdapter.GetDevicePreferencesDialog();
                        devCache.DeviceType = "CoreAdapter";
                        // The created object must also implement INavigatorNodes, because this is
                        // a direct cast.
                        devCache.DeviceNodesInterface = (INavigatorNodes)o;
                        devCache.CommunicationObject = handleObjects;
                    }
                
            return devCache;
        }

        private void connectEvents(PlatformManagerCoordinator coordinator)
        {
            foreach (AdapterAssembly ass in this)
            {
                System.Reflection.Assembly a = ass.Ass;
                // First check if core-device-adapter exists
                Type managerType = null;
                foreach (Type t in a.GetTypes())
                {
                    if (t.Name == "PlatformManagerCoreAdapter")
                    {
                        managerType = t;
                        break;
                    }
                }
                    // Now create instance
                    Object[] constructorArguments = new Object[3] { null, -1, null };
                    object o = null;
                    try
                    {
                        // The event manager gets no handle, id -1 and no caller. Device ids come
                        // from a counter starting at 0, so -1 never equals a real device id. If no
                        // matching type was found, CreateInstance receives null and its exception
                        // lands in the catch below.
                        o = Activator.CreateInstance(managerType, constructorArguments);
                    }
                    catch (System.SystemException /*ex*/)
                    { }
                    // When creation fails, the entry keeps a null EventManager and an error
                    // message is submitted instead.
                    if (o != null)
                    {
                        // Store this, so the event can uniquely identify the sender
                        ass.EventManager = o;
                        //Check for event interface
                        IDeviceAdapter iDeviceAdapter = o as IDeviceAdapter;
                        // The info message is sent only when the instance implements
                        // IDeviceAdapter and its event is wired.
                        if (iDeviceAdapter != null)
                        {
                            iDeviceAdapter.OnDeviceChanges += new EventHandler<DeviceUpdateEventArgs>(coordinator.DeviceChangesHandler);
                            m_coordinatorContext.MessageWrapper.Submit(new Info_StartingDeviceEventManager());
                        }
                    }
                    else
                    {
                        m_coordinatorContext.MessageWrapper.Submit(new Error_StartingDeviceEventManager());
                    }
            }
        }

        /// <summary>
        /// Keeps a file when LoadFrom succeeds or throws any SystemException other than
        /// BadImageFormatException. For example, a managed a.dll, a native n.dll and a locked l.dll
        /// yield a.dll and l.dll.
        /// </summary>
        private String[] FilterAssemblies(String[] files)
        {
            int count = 0;
            String[] tmp1Items = new String[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                try
                {
                    System.Reflection.Assembly.LoadFrom(files[i]);
                    tmp1Items[count] = files[i];
                    count++;
                }
                catch (System.BadImageFormatException /*bee*/)
                { }
                catch (System.SystemException /*ex*/)
                {
                    tmp1Items[count] = files[i];
                    count++;
                }
            }
            // Copies the kept names into an array sized to the count, so no null slots remain.
            String[] tmp2Items = new String[count];
            for (int i = 0; i < count; i++)
            {
                tmp2Items[i] = tmp1Items[i];
            }
            return tmp2Items;
        }

        private String[] FilterFilesByExtension(String[] files)
        {
            String[] tmp = new String[files.Length];
            int count = 0;
            for (int i = 0; i < files.Length; i++)
            {
                // IndexOf returns the first ".dll" in any case, so "a.dll.bak" yields ".dll.bak"
                // and is rejected. A name without ".dll" makes IndexOf return -1 and Substring
                // throw, which the caller's outer catch absorbs.
                String fileExt = files[i].Substring(files[i].IndexOf(".dll", StringComparison.OrdinalIgnoreCase));
                // For example, "Lib.DLL" yields ".DLL", which matches ignoring case and is kept.
                if (fileExt.Equals(".dll", StringComparison.OrdinalIgnoreCase))
                {
                    tmp[count] = files[i];
                    count++;
                }
            }
            String[] tmpStrings = new String[count];
            for (int i = 0; i < count; i++)
            {
                tmpStrings[i] = tmp[i];
            }
            return tmpStrings;
        }

        /// <summary>
        /// Reads the DeviceLib version referenced by the platform navigator assembly. It then adds
        /// to this list every bin-folder assembly that satisfies all three adapter checks, and
        /// warns if none does.
        /// </summary>
        private void getAdapterAssemblys()
        {
            // Try to search inside plattform menager coordinator
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Cuts the location at its last separator to get the folder, so "dir\name.dll" gives
            // "dir".
            String path = assembly.Location.Substring(0, assembly.Location.LastIndexOf(Path.DirectorySeparatorChar));
            //Search for referenced assembly version of deviceAdapterInterface
            AssemblyName[] referencedAssemblys = assembly.GetReferencedAssemblies();
            String deviceLibVersion = "";
            int i = 0;
            bool foundDeviceLibAss = false;
            bool foundAdapters = false;
            Assembly assNavigator = null;
            // Takes the first reference whose name contains "PlatformNavigator" and loads it by
            // file from the executing assembly's folder.
            while (!foundDeviceLibAss && i < referencedAssemblys.Length)
            {
                if (referencedAssemblys[i].Name.Contains("PlatformNavigator"))
                {
                    foundDeviceLibAss = true;
                    String fileName = path + Path.DirectorySeparatorChar + referencedAssemblys[i].Name + ".dll";
                    assNavigator = Assembly.LoadFile(fileName);
                }                
                ++i;
            }
            // This step relies on the loop above having found and loaded the navigator assembly.
            referencedAssemblys = assNavigator.GetReferencedAssemblies();
            i = 0;
            foundDeviceLibAss = false;
            while (!foundDeviceLibAss && i < referencedAssemblys.Length)
            {
                if (referencedAssemblys[i].Name.Contains("torneTec.Common.DeviceLib"))
                {
                    foundDeviceLibAss = true;
                    // Version.ToString gives the full four-part version, which later candidates
                    // must match exactly as a string.
                    deviceLibVersion = referencedAssemblys[i].Version.ToString();
                }
                ++i;
            }

            try
            {
                // Search path of ConfigDesk bin
                path = System.Environment.GetEnvironmentVariable("TORNETEC_ROOT") + "/ConfigurationDesk/bin";
                // The root comes from the TORNETEC_ROOT environment variable. If it is unset, the
                // path becomes "/ConfigurationDesk/bin", resolved against the current drive.
                String[] libs = Directory.GetFiles(path, "*.dll", SearchOption.TopDirectoryOnly);
                // erst mal ausfiltern, damit nur dlls übrig bleiben.
                libs = this.FilterFilesByExtension(libs);
                // Extension filtering has to run first, because each name must survive the
                // Substring call before it is loaded.
                libs = this.FilterAssemblies(libs);                
                for (i = 0; i < libs.Length; ++i)
                {
                    // The three catches below skip only the current file. Any other
                    // SystemException reaches the outer catch and ends the scan of the remaining
                    // files.
                    try
                    {
                        System.Reflection.Assembly ass = System.Reflection.Assembly.LoadFrom(libs[i]);
                        System.Reflection.AssemblyName[] assNames = ass.GetReferencedAssemblies();
                        // The flag is reset for each file and set only when all three checks pass
                        // for one DeviceLib reference.
                        foundDeviceLibAss = false;
                        for (int j = 0; j < assNames.Length; ++j)
                        {
                            // The name is a substring match, and the version is an exact string
                            // match against the navigator's DeviceLib version.
                            if ((assNames[j].Name.Contains("torneTec.Common.DeviceLib")) && //Assembly Name is correct
                                deviceLibVersion.Equals(assNames[j].Version.ToString()))//and Ass-Version is correct
                            {
                                // Get Types exported from this assembly
                                Type[] assTypes = ass.GetTypes();
                                //Suche Namen von benötigter Interface in refferenzierten Libraries
                                int a = 0;
                                bool interfaceNeeded = false;
                                // This needs an exact reference name; a substring is not enough
                                // here.
                                while (!interfaceNeeded && a < assNames.Length)
                                {
                                    if (assNames[a].Name.Equals("torneTec.ConfigurationDesk.PlatformManager.DeviceAdapterInterface"))
                                    {
                                        interfaceNeeded = true;
                                    }
                                    ++a;
                                }
                                //Search type named "PlatformManagerCoreAdapter"
                                if (interfaceNeeded == true)
                                {
                                    a = 0;
                                    bool foundNeededType = false;
                                    // The type check looks at the candidate's own types, not at
                                    // its references.
                                    while (!foundNeededType && a < assTypes.Length)
                                    {
                                        if (assTypes[a].Name.Equals("PlatformManagerCoreAdapter"))
                                        {
                                                    foundNeededType = true;
                                                    foundDeviceLibAss = true;
                                        }
                                        ++a;
                                    }

                                }
                            }
                        }
                        if (foundDeviceLibAss)
                        {
                            // The event manager is left null here and filled in by connectEvents.
                            this.Add(new AdapterAssembly(ass, null));
                            m_coordinatorContext.MessageWrapper.Submit(new INFO_AdapterFound(ass.Location));
                            foundAdapters = true;
                        }
                    }
                    catch (ReflectionTypeLoadException /*rtlex*/)
                    { }
                    catch (BadImageFormatException e)
                    { e.ToString(); }
                    catch (System.IO.FileLoadException /*fle*/)
                    { }
                }
            }
            catch (System.SystemException /*ex*/)
            { }
            // The warning is sent both when the scan found no match and when it ended early
            // through the outer catch.
            if (false == foundAdapters)
            {
               m_coordinatorContext.MessageWrapper.Submit(new WARN_NoAdapterFound());
            }
        }
    }
}
