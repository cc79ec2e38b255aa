/*
 * Exposes a set of communication-matrix accessors by passing the given sequence unchanged to the
 * shared AccessorsBase constructor, with ACCESSORS_DATA_FORMAT naming their data format.
 */
using System.Collections.Generic;

using torneTec.BusNavigator.Accessor;


namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    class CommunicationMatrixAccessors : AccessorsBase<ICommunicationMatrixAccessor>, ICommunicationMatrixAccessors
    {
        public const string ACCESSORS_DATA_FORMAT = "comm_matrix_accessors";

        public CommunicationMatrixAccessors(IEnumerable<ICommunicationMatrixAccessor> acs)
            : base(acs)
        {
        }
    }
}
