/*
 * Records the device node most recently passed to the navigator's property-page callback. Node
 * types starting with "Interface_" clear the record, so callers then read an empty selection.
 */
using System;

using torneTec.Common.PlatformNavigator;

namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator
{
	class DeviceTreeNodeNotifier: IPNPropertyPages
	{
		private Object m_currentSelectedDevice;
		private string m_currentNodeIdentifier;

		
		public DeviceTreeNodeNotifier()
		{
			m_currentSelectedDevice = null;
			m_currentNodeIdentifier = "";
		}
		
		public string CurrentNodeIdentifier
		{
			get { return m_currentNodeIdentifier; }
		}

		public Object CurrentSelectedDevice
		{
			get { return m_currentSelectedDevice; }
		}

      #region IPNPropertyPages Members

      public void RefreshProperties(object deviceNode, string nodeType)
      {
         // The prefix test is case-sensitive, and a null nodeType throws here. For example,
         // "Interface_CAN" clears both fields, while "Board" stores the node and "Board" as its
         // identifier.
         if (nodeType.StartsWith("Interface_"))
         {
            m_currentSelectedDevice = null;
            m_currentNodeIdentifier = "";
         }
         else
         {
            m_currentSelectedDevice = deviceNode;
            m_currentNodeIdentifier = nodeType;
         }
      }

      #endregion
   }
}
