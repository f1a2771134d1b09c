// Stand-in for the host's parameter data server: it holds one IED's setting values by name.
using System.Collections.Generic;

namespace DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer
{
    public interface IEditedParameter
    {
        object GetValue();
    }

    public interface IParameterDataServer
    {
        IEditedParameter GetEditedParameter(IPCMNavigatorStructureObject iedNso, string name, bool edited);
    }

    public class ParameterDataServerStandIn : IParameterDataServer
    {
        private readonly IDictionary<string, object> _values;

        public ParameterDataServerStandIn(IDictionary<string, object> values)
        {
            _values = values;
        }

        // The stand-in keeps one value per name, so the edited flag selects nothing; an unknown
        // name throws KeyNotFoundException.
        public IEditedParameter GetEditedParameter(IPCMNavigatorStructureObject iedNso, string name, bool edited)
        {
            return new EditedParameter(_values[name]);
        }

        private class EditedParameter : IEditedParameter
        {
            private readonly object _value;

            public EditedParameter(object value)
            {
                _value = value;
            }

            public object GetValue()
            {
                return _value;
            }
        }
    }
}
