/*
 * Holds the culture and message wrapper passed to the constructor and exposes both read-only as an
 * ICoordinatorContext. The adapter list uses such a context to submit its messages.
 */
using torneTec.Common.MessageHandler.MessageWrapper;
using System.Globalization;

namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator
{
	class CoordinatorContext : ICoordinatorContext
	{
        private CultureInfo language;
        private IMessageWrapper messageWrapper;

        public CoordinatorContext(CultureInfo language, IMessageWrapper messageWrapper)
		{
            this.language = language;
            this.messageWrapper = messageWrapper;
		}

        public CultureInfo Language
        {
            get 
            {
                return language;
            }
        }

        public IMessageWrapper MessageWrapper
        {
            get 
            {
                return messageWrapper;
            }
        }
	}
}
