/*
 * Represents a network node whose name comes from its block group and whose ID is the ECU's unique
 * identifier. Its controllers are created on the first read of Controllers, one for each sub group
 * of the block group. The controller class used for each one depends on the cluster type passed in
 * at construction.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    internal class FxNetworkNode : FxObject, IFxNetworkNode
    {
        #region Fields
        private readonly FxBusClusterTypeConstants clusterType;
        private readonly IGroup blockGroup;
        private readonly Lazy<Dictionary<string, IFxController>> controllers;
        #endregion

        #region Constructors of the module class FxNetworkNode
        /// <summary>
        /// Both blockGroup and busEcu are dereferenced in the base call, so a null for either
        /// throws before the body runs.
        /// </summary>
        public FxNetworkNode(FxBusClusterTypeConstants clusterType, IFxObject parent, IGroup blockGroup, IBusECU busEcu) : base(parent, blockGroup.Name, busEcu.UniqueIdentifier)
        {
            this.clusterType = clusterType;
            this.blockGroup = blockGroup;
            this.controllers = new Lazy<Dictionary<string, IFxController>>(this.PopulateControllers);
        }
        #endregion

        #region torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.IFxNetworkNode
        public Dictionary<string, IFxController> Controllers
        {
            get { return this.controllers.Value; }
        }

        private Dictionary<string, IFxController> PopulateControllers()
        {
            Dictionary<string, IFxController> result = new Dictionary<string, IFxController>();
            // SubGroups is enumerated without a null check, so a null collection throws
            // NullReferenceException on the first read of Controllers.
            foreach (IGroup group in this.blockGroup.SubGroups)
            {
                IBusCommunicationController busCommunicationController = FxHelper.GetBusModelReferenceByType<IBusCommunicationController>(@group);

                // FlexRay, CAN, LIN and Ethernet clusters get a plain FxController, while
                // fxClusterType_Flexray3 gets an FxFlexRayController. Any other cluster type adds
                // nothing and leaves the dictionary empty. Duplicate sub group names make Add
                // throw ArgumentException.
                switch (this.clusterType)
                {
                    case FxBusClusterTypeConstants.fxClusterType_Flexray:
                    case FxBusClusterTypeConstants.fxClusterType_CAN:
                    case FxBusClusterTypeConstants.fxClusterType_LIN:
                    case FxBusClusterTypeConstants.Ethernet:
                        result.Add(@group.Name, new FxController(this.clusterType, this, @group, busCommunicationController));
                        break;
                    case FxBusClusterTypeConstants.fxClusterType_Flexray3:
                        result.Add(@group.Name, new FxFlexRayController(this.clusterType, this, @group, busCommunicationController));
                        break;
                }
            }
            
            return result;
        }
        #endregion
    }
}
