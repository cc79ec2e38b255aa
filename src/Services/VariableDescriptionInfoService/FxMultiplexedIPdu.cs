/*
 * Models a multiplexed I-PDU whose sub-PDUs are found among the sub groups of its block group the
 * first time SubIPdus is read. Both constructors pass their arguments to the FxIPdu base and
 * register the same lazy population. The two entry points therefore differ only in the parent and
 * bus object they hand on.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    internal class FxMultiplexedIPdu : FxIPdu, IFxMultiplexedIPdu
    {
        #region Fields
        private readonly Lazy<Dictionary<string, IFxSwitchedIPdu>> subIPdus;
        #endregion

        #region Constructors of the module class FxMultiplexedIPdu
        internal FxMultiplexedIPdu(IFxObject parent, IGroup group, IBusIPDUInstance busIpduInstance) :
            base(parent, group, busIpduInstance)
        {
            this.subIPdus = new Lazy<Dictionary<string, IFxSwitchedIPdu>>(this.PopulateSubIPdus);
        }

        public FxMultiplexedIPdu(FxSocket parent, IGroup group, IBusMultiplexedIPDU busMultiplexedIpdu) :
            base(parent, group, busMultiplexedIpdu)
        {
            this.subIPdus = new Lazy<Dictionary<string, IFxSwitchedIPdu>>(this.PopulateSubIPdus);
        }
        #endregion

        #region torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.IFxMultiplexedIPdu

        public Dictionary<string, IFxSwitchedIPdu> SubIPdus
        {
            get { return this.subIPdus.Value; }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Returns an empty dictionary when SubGroups is null or empty. result.Add throws
        /// ArgumentException if two qualifying sub groups share a name.
        /// </summary>
        private Dictionary<string, IFxSwitchedIPdu> PopulateSubIPdus()
        {
            Dictionary<string, IFxSwitchedIPdu> result = new Dictionary<string, IFxSwitchedIPdu>();

            if (this.BlockGroup.SubGroups != null)
            {
                foreach (IGroup group in this.BlockGroup.SubGroups)
                {
                    // The switched-instance lookup is tried first, so a group that resolves to
                    // both kinds becomes a switched sub-PDU, and groups that resolve to neither
                    // are skipped. Static instances are also wrapped as FxSwitchedIPdu.
                    if (FxHelper.GetBusModelReferenceByType<IBusSwitchedIPDUInstance>(@group) is { } busSwitchedIpdu)
                    {
                        result.Add(@group.Name, new FxSwitchedIPdu(this, group, busSwitchedIpdu));
                    }
                    else
                    {
                        if (FxHelper.GetBusModelReferenceByType<IBusStaticIPDUInstance>(@group) is { } busStaticIpdu)
                        {
                            result.Add(@group.Name, new FxSwitchedIPdu(this, group, busStaticIpdu));
                        }
                    }
                }
            }

            return result;
        }
        #endregion
    }
}
