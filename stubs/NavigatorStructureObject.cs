// Stand-ins for the host's navigator structure object (one IED in the project tree), its kernel
// and its data structure object. The host fills them; the object type only reads them.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.PCMInterfaces
{
    public interface IPCMNavigatorStructureObject
    {
        PCMKernel Kernel { get; }
        PCMDataStructureObject Dso { get; }
        Guid GuidValue { get; }
    }

    public class PCMNavigatorStructureObject : IPCMNavigatorStructureObject
    {
        public PCMNavigatorStructureObject(PCMKernel kernel, PCMDataStructureObject dso)
        {
            Kernel = kernel;
            Dso = dso;
            GuidValue = Guid.NewGuid();
        }

        public PCMKernel Kernel { get; private set; }
        public PCMDataStructureObject Dso { get; private set; }
        public Guid GuidValue { get; private set; }
    }

    public class PCMKernel
    {
        private readonly Dictionary<string, object> _serviceTools = new Dictionary<string, object>();

        public PCMKernel(string pcmDataLocation, string productFamilyCode)
        {
            PCMDataLocation = pcmDataLocation;
            ProductFamilyCode = productFamilyCode;
        }

        public string PCMDataLocation { get; private set; }
        public string ProductFamilyCode { get; private set; }

        public void RegisterServiceTool(string name, object serviceTool)
        {
            _serviceTools[name] = serviceTool;
        }

        // A name that no service tool is registered under throws KeyNotFoundException.
        public object GetServiceTool(string name)
        {
            return _serviceTools[name];
        }
    }

    public class PCMDataStructureObject
    {
        private readonly IDictionary<string, object> _properties;

        public PCMDataStructureObject(IDictionary<string, object> properties)
        {
            _properties = properties;
        }

        // An unknown property name throws KeyNotFoundException.
        public object GetPropertyValue(string name)
        {
            return _properties[name];
        }
    }
}
