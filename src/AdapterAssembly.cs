/*
 * Holds one loaded adapter assembly together with its event manager object.
 */
using System;
using System.Reflection;

namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator
{
        class AdapterAssembly
        {
            private Assembly ass;
            /// <summary>
            /// Kept as Object; checkForDevices casts it to IDeviceAdapter, which throws if it is
            /// another type.
            /// </summary>
            private Object eventManager;

            public Assembly Ass
            {
                get { return ass; }
                set { ass = value; }
            }

            public Object EventManager
            {
                get { return eventManager; }
                set { eventManager = value; }
            }

            public AdapterAssembly(Assembly ass, Object eventManager)
            {
                Ass = ass;
                EventManager = eventManager;
            }

        }
}
