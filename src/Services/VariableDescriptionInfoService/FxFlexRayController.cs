using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    /// <summary>
    /// FlexRay controller. The key slot properties come from the FlexRay communication controller;
    /// they keep their defaults (0 and false) where it gives none.
    /// </summary>
    public class FxFlexRayController : FxController, IFxFlexRayController
    {

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FxFlexRayController"/> class.
        /// </summary>
        /// <param name="clusterType">The type of the cluster.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="blockGroup">The block group.</param>
        /// <param name="communicationController">The cci.</param>
        public FxFlexRayController(
            FxBusClusterTypeConstants clusterType,
            IFxObject parent,
            IGroup blockGroup,
            IBusCommunicationController communicationController)
            : base(clusterType, parent, blockGroup, communicationController)
        {
            // Runs after the base constructor, so the base state is available here.
            this.Initialize(communicationController);
        }

        #endregion

        #region IFxFlexRayController

        /// <inheritdoc />
        public int PKeySlotId { get; private set; }

        /// <inheritdoc />
        public bool PKeySlotUsedForStartup { get; private set; }

        /// <inheritdoc />
        public bool PKeySlotUsedForSync { get; private set; }

        #endregion

        #region Private Helper

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize(IBusCommunicationController communicationController)
        {
            if (communicationController is IBusFlexRayCommunicationController flexRayController)
            {
                this.PKeySlotId = flexRayController.KeySlotId ?? 0;
                this.PKeySlotUsedForStartup = flexRayController.KeySlotUsedForStartup ?? false;
                this.PKeySlotUsedForSync = flexRayController.KeySlotUsedForSync ?? false;
            }
        }

        #endregion
    }
}
