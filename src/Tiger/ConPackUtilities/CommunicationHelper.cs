using System.Collections.Generic;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities
{
    /// <summary>
    /// One communication session with an IED, through the host's communication server. Device
    /// errors are not caught here; they reach the caller as exceptions.
    /// </summary>
    public class CommunicationHelper
    {
        private IPCMCommunicationServer _communicationServer;
        private IPCMNavigatorStructureObject _iedNso;

        public void BeginSession(IPCMNavigatorStructureObject iedNso)
        {
            _communicationServer = (IPCMCommunicationServer)iedNso.Kernel.GetServiceTool("CommunicationServer");
            _iedNso = iedNso;
            _communicationServer.OpenSession(iedNso);
        }

        /// <summary>
        /// Reads the named data attributes; the result keeps the order of the names.
        /// </summary>
        public PCMParameterDescription[] ReadParameter(IPCMNavigatorStructureObject iedNso, List<string> names, int timeout)
        {
            PCMParameterDescription[] parameters = new PCMParameterDescription[names.Count];
            for (int i = 0; i < names.Count; i++)
            {
                parameters[i] = new PCMParameterDescription(names[i], _communicationServer.ReadValue(iedNso, names[i], timeout));
            }
            return parameters;
        }

        public bool WriteParameter(IPCMNavigatorStructureObject iedNso, List<PCMParameterDescription> parameters, int timeout)
        {
            foreach (PCMParameterDescription parameter in parameters)
            {
                _communicationServer.WriteValue(iedNso, parameter.Name, parameter.Value, timeout);
            }
            return true;
        }

        public void EndSession()
        {
            _communicationServer.CloseSession(_iedNso);
        }
    }
}
