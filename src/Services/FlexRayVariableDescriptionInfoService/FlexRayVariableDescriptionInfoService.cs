/*
 * Supplies FlexRay views of a variable description, found either through a processor's platform
 * device or by id in the current database. The service registers itself with a service provider
 * when constructed. Each request builds a fresh info object and initializes it, which wraps the
 * description in a System object. FxChannel reads one channel block group: it turns the Rx and Tx
 * subgroups into frames, combines them into a single frame map, collects the frames' triggerings
 * by name, and decides from the channel's FlexRay interface data whether it is channel A.
 */
using System.Linq;
using System.Collections.Generic;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.Common.BasicVarDesc;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using System;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
    public class FlexRayVariableDescriptionInfoService : IFlexRayVariableDescriptionInfoService
    {
        public FlexRayVariableDescriptionInfoService()
        {
            BusNavigatorServiceProvider serviceProvider = new BusNavigatorServiceProvider();
            // Each construction creates a new provider and offers this instance under the service
            // interface type.
            serviceProvider.TryAddService(this, typeof(IFlexRayVariableDescriptionInfoService));
        }

        public IFlexRayVariableDescriptionInfo GetFlexRayVariableDescriptionInfo(IBnProcessor processor)
        {
            // A new object is created on every call, so callers never share info instances.
            FlexRayVariableDescriptionInfo fxrVarDescInfo = new FlexRayVariableDescriptionInfo();
            fxrVarDescInfo.Init(processor);
            return fxrVarDescInfo;           
        }

        public IFlexRayVariableDescriptionInfo GetFlexRayVariableDescriptionInfo(string varDescId)
        {
            FlexRayVariableDescriptionInfo fxrVarDescInfo = new FlexRayVariableDescriptionInfo();
            fxrVarDescInfo.Init(varDescId);
            return fxrVarDescInfo;
        }

    }

    #region FlexRayVariableDescriptionInfo
    public class FlexRayVariableDescriptionInfo : IFlexRayVariableDescriptionInfo
    {
        IVDVariableDescription _variableDescription;
        System system;

        #region Implementation of IFlexRayVariableDescriptionInfo

        /// <summary>
        /// Init must run before System is read; until then System returns null.
        /// </summary>
        public void Init(IBnProcessor processor)
        {
            _variableDescription = GetVariableDescription(processor);
            system = new System(_variableDescription);
        }

        public void Init(string varDescId)
        {
            _variableDescription = GetVariableDescription(varDescId);
            system = new System(_variableDescription);
        }

        /// <summary>
        /// Reflects the last Init call; a second Init replaces both the description and the
        /// wrapper.
        /// </summary>
        public ISystem System
        {
            get { return system; }
        }


        #endregion Implementation of IFlexRayVariableDescriptionInfo


        #region Private Methods

        /// <summary>
        /// Gets the variable description with the given id from the current database
        /// </summary>
        /// <returns>variable description</returns>
        private IVDVariableDescription GetVariableDescription(string varDescId)
        {
            DatabaseManager dbMan = new DatabaseManagerClass();
            // The id is used as the key into the current database's variable descriptions.
            IVDVariableDescription varDesc = dbMan.CurrentDatabase.VariableDescriptions[varDescId];
            return varDesc;
        }

        /// <summary>
        /// Gets the variable description of the platform the processor belongs to
        /// </summary>
        /// <returns>variable description</returns>
        private IVDVariableDescription GetVariableDescription(IBnProcessor processor)
        {          
            // Walks from the processor up to its bus configuration, then through the platform
            // object's internal interfaces to the device's variable description. The platform must
            // implement IPlatformObject, and its internal interfaces must be a device, for the
            // casts to succeed.
            IBnBusConfiguration busConfiguration = processor.GetParent<IBnBusConfiguration>();
            torneTec.InterfaceDefinitions.PlatformManagement.IPlatformObject platformObject = busConfiguration.Platform as torneTec.InterfaceDefinitions.PlatformManagement.IPlatformObject;
            torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib._Device device = (torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib._Device)platformObject.PoInternalInterfaces;
            IVDVariableDescription varDesc = (IVDVariableDescription)device.VariableDescription;
            return varDesc;
        }
        #endregion
    }
    #endregion

    #region FlexRay VDBlockGroups
    public class FxChannel : FxObject, IFxChannel
    {
        Dictionary<string, IFxFrame> _frames;
        private readonly IVDBlockGroup _blockGroup;
        Dictionary<string, IFxFrame> _framesRx;
        Dictionary<string, IFxFrame> _framesTx;
        private string _name;
        private string _id;
        private bool _isChannelA;
        Dictionary<string, IFxTriggering> _triggerings;


        #region Construction
        public FxChannel(IFxObject parent, IVDBlockGroup blockGroup)
            : base(parent)
        {
            // Stored first because the name, BusChannel and the channel-A check all read it.
            _blockGroup = blockGroup;

            _name = _blockGroup.Name;
            // BusChannel is the group's format-specific object cast to a bus channel, so the group
            // must carry one for this read to succeed.
            _id = BusChannel.ID;
            // The combined map must exist before Init, which merges into it; the Rx and Tx maps
            // made here are replaced there.
            _frames = new Dictionary<string, IFxFrame>();
            _framesRx = new Dictionary<string, IFxFrame>();
            _framesTx = new Dictionary<string, IFxFrame>();
            _isChannelA = GetIsChannelA();
            Init();
        }
        #endregion Construction

        #region Private Methods
        /// <summary>
        /// Collects the frames and triggerings of the channel
        /// </summary>
        private void Init()
        {
            // Frames are keyed by name; two Rx subgroups with the same frame name make
            // ToDictionary throw, and the same holds for Tx below.
            _framesRx = _blockGroup.SubGroups.Enumerate().Where(g => g.Type == VDBlockGroupTypeConstants.vdRx).Select(g => (IFxFrame)new FxFrame(this, g)).ToDictionary(h => h.Name);
            _framesTx = _blockGroup.SubGroups.Enumerate().Where(g => g.Type == VDBlockGroupTypeConstants.vdTx).Select(g => (IFxFrame)new FxFrame(this, g)).ToDictionary(h => h.Name);

            // in case of multiplexed frame, Rx and Tx may contain the same frame definition -> use Merge extension
            _frames.Merge(_framesRx);
            _frames.Merge(_framesTx);

            // Triggerings are gathered from the combined frames only and keyed by triggering name.
            _triggerings = _frames.Values.Select(a => a.Triggering).ToDictionaryDup(h => h.Name);
        }

        /// <summary>
        /// Checks whether the bus channel is FlexRay channel A
        /// </summary>
        /// <returns>true for channel A</returns>
        private bool GetIsChannelA()
        {
            // Returns true only when the flexray interface data names the channel exactly A; no
            // interface data, no flexray object or any other value gives false.
            if (BusChannel.IFDataObjects != null)
            {
                IVDIFDataObject vdIFDataObject = BusChannel.IFDataObjects["flexray"];
                if (vdIFDataObject != null)
                {
                    IFDataItem fdDataItem = vdIFDataObject.Items["FLEXRAY-CHANNEL-NAME"];
                    if (fdDataItem.Value.Equals("A"))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion Private Methods

        #region Public Properties
        public string Name
        {
            get { return _name; }
            private set { _name = value; }
        }

        public string ID
        {
            get { return _id; }
            private set { _id = value; }
        }

        public Dictionary<string, IFxFrame> Frames
        {
            get { return _frames; }
            private set { _frames = value; }
        }

        public Dictionary<string, IFxFrame> FramesRx
        {
            get { return _framesRx; }
            private set { _framesRx = value; }
        }

        public Dictionary<string, IFxFrame> FramesTx
        {
            get { return _framesTx; }
            private set { _framesTx = value; }
        }

        public bool IsChannelA
        {
            get { return _isChannelA; }
            private set { _isChannelA = value; }
        }

        public Dictionary<string, IFxTriggering> Triggerings
        {
            get { return _triggerings; }
            private set { _triggerings = value; }
        }
        #endregion Public Properties

        #region Bus Channel
        /// <summary>
        /// The bus channel of the block group
        /// </summary>
        public IVDBusChannel BusChannel
        {
            get
            {
                // Returns null when the format-specific object is not a bus channel.
                return _blockGroup.FormatSpecificObject as IVDBusChannel;
            }
        }

        #endregion Bus Channel
    }
    #endregion FlexRay VDBlockGroups
}
