/*
 * Reads the Unit from a signal's DecodingInfo for plain and FlexRay physical signals; every other
 * element gets the inherited base default, so its unit is null.
 */
using System;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.FlexRay;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor.Properties
{
    internal class UnitPropertyGetter : PropertyGetterBase<IComparable>, IBnVisitor<IComparable>
    {
        public new IComparable Visit(IPhysicalSignal s)
        {
            return s.DecodingInfo.Unit;
        }

        public new IComparable Visit(IFlexRayPhysicalSignal s)
        {
            return ((IPhysicalSignal)s).DecodingInfo.Unit;
        }
    }
}
