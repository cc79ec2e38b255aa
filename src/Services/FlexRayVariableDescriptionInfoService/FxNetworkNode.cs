/*
 * Wraps a network node block group and builds one FxController for each controller-port subgroup,
 * with this node as their parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter;
using torneTec.Common.BasicVarDesc;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
    class FxNetworkNode : FxObject, IFxNetworkNode
    {
        private IVDBlockGroup _blockGroup;

        public FxNetworkNode(IFxObject parent, IVDBlockGroup blockGroup) : base(parent)
        {
            _blockGroup = blockGroup;
            Name = _blockGroup.Name;
            ID = BusNetworkNode.ID;
            Controllers = new Dictionary<string, IFxController>();
            Init();
        }

        public string Name { get; private set; }
        public string ID { get; private set; }
        public Dictionary<string, IFxController> Controllers { get; private set; }

        /// <summary>
        /// Casts on every access; a format object that is not an IVDBusNetworkNode throws
        /// InvalidCastException.
        /// </summary>
        public IVDBusNetworkNode BusNetworkNode { get { return (IVDBusNetworkNode)_blockGroup.FormatSpecificObject; } }

        private void Init()
        {
            // Only BusLinearNetworkControllerPort subgroups are kept, keyed by name. Duplicate
            // names make ToDictionary throw, and no matches leave the dictionary empty.
            Controllers = ((IVDBlockGroups)_blockGroup.SubGroups).Enumerate().Where(g => (g.Type == VDBlockGroupTypeConstants.VDBlockGroupType_BusLinearNetworkControllerPort)).Select<IVDBlockGroup, IFxController>(g => new FxController(this, g)).ToDictionary(h => h.Name);
        }
    }
}
