// Stand-ins for the host's communication server, its line to the IED, and its parameter
// description. The stand-in server holds one IED's data attributes by name.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.PCMInterfaces.Communication
{
    public class PCMParameterDescription
    {
        public PCMParameterDescription(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    public interface IPCMCommunicationServer
    {
        void OpenSession(IPCMNavigatorStructureObject iedNso);
        object ReadValue(IPCMNavigatorStructureObject iedNso, string name, int timeout);
        void WriteValue(IPCMNavigatorStructureObject iedNso, string name, object value, int timeout);
        void CloseSession(IPCMNavigatorStructureObject iedNso);
    }

    public class CommunicationServerStandIn : IPCMCommunicationServer
    {
        private readonly IDictionary<string, object> _dataAttributes;

        public CommunicationServerStandIn(IDictionary<string, object> dataAttributes)
        {
            _dataAttributes = dataAttributes;
        }

        public bool SessionOpen { get; private set; }

        public void OpenSession(IPCMNavigatorStructureObject iedNso)
        {
            SessionOpen = true;
        }

        // A name that the IED does not hold is refused, as a device refuses an unknown reference.
        public object ReadValue(IPCMNavigatorStructureObject iedNso, string name, int timeout)
        {
            ThrowIfNoSession();
            object value;
            if (!_dataAttributes.TryGetValue(name, out value))
                throw new InvalidOperationException("The IED refused the reference " + name + ".");
            return value;
        }

        public void WriteValue(IPCMNavigatorStructureObject iedNso, string name, object value, int timeout)
        {
            ThrowIfNoSession();
            _dataAttributes[name] = value;
        }

        public void CloseSession(IPCMNavigatorStructureObject iedNso)
        {
            SessionOpen = false;
        }

        private void ThrowIfNoSession()
        {
            if (!SessionOpen)
                throw new InvalidOperationException("No communication session is open.");
        }
    }
}
