/*
 * Groups message accessors by handing them to the shared AccessorsBase, and defines
 * "message_accessors" as the constant data format string for them.
 */
using System.Collections.Generic;
using torneTec.BusNavigator.Accessor;

namespace  torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    public class MessageAccessors : AccessorsBase<IMessageAccessor>, IMessageAccessors
    {
        public MessageAccessors(IEnumerable<IMessageAccessor> acs) : base(acs){}

        public const string ACCESSORS_DATA_FORMAT = "message_accessors";
    }
}
