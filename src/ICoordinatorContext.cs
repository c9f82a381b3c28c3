using System.Globalization;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator
{
    /// <summary>
    /// Shared state handed to the adapter list: a fixed en-US culture and the coordinator's message
    /// wrapper.
    /// </summary>
    internal interface ICoordinatorContext
    {
        /// <summary>
        /// Gets the current UI language.
        /// </summary>
        CultureInfo Language
        {
            get;
        }

        /// <summary>
        /// Gets the message wrapper.
        /// </summary>
        IMessageWrapper MessageWrapper
        {
            get;
        }
    }

}
