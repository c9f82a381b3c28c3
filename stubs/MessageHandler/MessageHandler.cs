// Stand-in for torneTec.Common.MessageHandler, the product's message handler that cannot be had
// here: a message wrapper that writes every submitted message as one line to standard output.
using System;
using System.Collections.Generic;

namespace torneTec.Common.MessageHandler
{
    public enum Severity
    {
        SV_INFO,
        SV_WARNING,
        SV_ERROR
    }

    [Flags]
    public enum DialogFormat
    {
        DT_OK = 1,
        DT_INFORMATION = 2,
        DT_ERROR = 4,
        DT_ABORTRETRYIGNORE = 8
    }

    /// <summary>
    /// A message of a module; subclasses fix its module, numbers and code.
    /// </summary>
    public class BaseMessage
    {
        private readonly List<Object> parameters = new List<Object>();

        public BaseMessage(Severity severity)
        {
            Severity = severity;
        }

        internal Severity Severity { get; private set; }
        public String ModuleName { get; set; }
        public Int32 MainModuleNumber { get; set; }
        public Int32 SubModuleNumber { get; set; }
        public Int32 MessageCode { get; set; }
        public DialogFormat DialogFormat { get; set; }

        internal IList<Object> Parameters
        {
            get { return parameters; }
        }

        public void AddParameter(Object parameter)
        {
            parameters.Add(parameter);
        }
    }

    /// <summary>
    /// A context opened by a message; what is submitted until it is disposed belongs to it.
    /// </summary>
    public interface IContext : IDisposable
    {
    }
}

namespace torneTec.Common.MessageHandler.MessageWrapper
{
    public interface IMessageWrapper
    {
        void Submit(BaseMessage message);
        IContext CreateContext(BaseMessage message);
    }

    /// <summary>
    /// Writes each message as one line to standard output, indented under the open contexts.
    /// Module name and numbers that a message leaves unset are the wrapper's.
    /// </summary>
    public class MessageWrapper : IMessageWrapper
    {
        private readonly Int32 mainModule;
        private readonly Int32 subModule;
        private readonly String moduleName;
        private readonly Object lockObject = new Object();
        private Int32 depth;

        public MessageWrapper(Int32 mainModule, Int32 subModule, String moduleName)
        {
            this.mainModule = mainModule;
            this.subModule = subModule;
            this.moduleName = moduleName;
        }

        public void Submit(BaseMessage message)
        {
            lock (lockObject)
            {
                Console.Out.WriteLine("{0}{1} {2} ({3}/{4}) #{5} {6}{7}",
                    new String(' ', 2 * depth),
                    message.Severity,
                    message.ModuleName ?? moduleName,
                    message.MainModuleNumber != 0 ? message.MainModuleNumber : mainModule,
                    message.SubModuleNumber != 0 ? message.SubModuleNumber : subModule,
                    message.MessageCode,
                    message.GetType().Name,
                    message.Parameters.Count == 0 ? "" : ": " + String.Join(", ", message.Parameters));
            }
        }

        public IContext CreateContext(BaseMessage message)
        {
            lock (lockObject)
            {
                Submit(message);
                depth++;
            }
            return new Context(this);
        }

        private class Context : IContext
        {
            private MessageWrapper owner;

            public Context(MessageWrapper owner)
            {
                this.owner = owner;
            }

            public void Dispose()
            {
                if (owner != null)
                {
                    lock (owner.lockObject)
                    {
                        owner.depth--;
                    }
                    owner = null;
                }
            }
        }
    }
}
