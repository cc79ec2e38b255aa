/*
 * Builds the FlexRay form of a frame triggering. It turns each absolutely scheduled timing of the
 * bus triggering into an FxTiming and keeps them in a dictionary keyed by the timing's ID. The
 * constructor passes the bus triggering to FxTriggering and then calls Initialize, which reads it
 * back through the base FrameTriggering property and casts it to IBusFlexRayFrameTriggering. Slot,
 * base cycle, repetition and counter values that are null become 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    public class FxFlexRayFrameTriggering : FxTriggering, IFxFlexRayFrameTriggering
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FxFlexRayFrameTriggering"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="flexRayFrameTriggering">The flex ray frame triggering.</param>
        public FxFlexRayFrameTriggering(IFxObject parent, IBusFlexRayFrameTriggering flexRayFrameTriggering)
            : base(parent, flexRayFrameTriggering)
        {
            // Initialize replaces this with the built dictionary; either way the property is never
            // left null.
            this.AbsolutelyScheduledTimings = new Dictionary<string, IFxTiming>();

            // Must run after the base constructor so that FrameTriggering is available for the
            // cast.
            this.Initialize();
        }

        #endregion

        #region IFxFlexRayFrameTriggering

        /// <inheritdoc />
        public Dictionary<string, IFxTiming> AbsolutelyScheduledTimings { get; private set; }

        #endregion

        #region Private helper

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // The cast throws InvalidCastException if the base holds a triggering of another bus
            // type.
            this.AbsolutelyScheduledTimings = this.GetFrameTimingInfos(this, (IBusFlexRayFrameTriggering)FrameTriggering);
        }

        /// <summary>
        /// Gets the frame timing infos.
        /// </summary>
        /// <param name="triggering">The triggering.</param>
        /// <param name="frameTriggering">The frame triggering.</param>
        /// <returns>The timings. Key is the timing ID.</returns>
        private Dictionary<string, IFxTiming> GetFrameTimingInfos(FxTriggering triggering, IBusFlexRayFrameTriggering frameTriggering)
        {
            var timings = new Dictionary<string, IFxTiming>();

            foreach (IBusAbsolutelyScheduledTiming busAbsolutelyScheduledTiming in frameTriggering.AbsolutelyScheduledTimings)
            {
                // Both name and ID come from the bus UniqueIdentifier; for example, a SlotId of
                // null and a BaseCycle of 4 give SlotID 0 and BaseCycle 4.
                var fxTiming = new FxTiming(triggering, busAbsolutelyScheduledTiming.UniqueIdentifier, busAbsolutelyScheduledTiming.UniqueIdentifier)
                {
                    SlotID = busAbsolutelyScheduledTiming.SlotId ?? 0,
                    BaseCycle = busAbsolutelyScheduledTiming.BaseCycle ?? 0,
                    CycleRepetition = busAbsolutelyScheduledTiming.CycleRepetition ?? 0,
                    CycleCounter = busAbsolutelyScheduledTiming.CycleCounter ?? 0,
                };

                // Add throws ArgumentException if two timings share an ID, so the whole
                // construction fails rather than dropping one.
                timings.Add(fxTiming.ID, fxTiming);
            }

            // Empty when the bus triggering lists no absolutely scheduled timings.
            return timings;
        }

        #endregion
    }
}
