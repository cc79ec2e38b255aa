/*
 * Represents a scaling and its typedef as a coding object whose Name and ID are both the scaling's
 * name. The constructor ends by checking the scaling's conversion type, so only supported types
 * produce an object.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
using torneTec.Common.BasicVarDesc;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
    public class FxCoding : FxObject, IFxCoding
    {
        private readonly IVDScaling _scaling;
        private readonly Typedef _typedef;

        /// <summary>
        /// scaling must not be null, since its Name is read at once. Init runs last, after the
        /// fields are set.
        /// </summary>
        public FxCoding(IFxObject parent, IVDScaling scaling, Typedef typedef)
            : base(parent)
        {
            _scaling = scaling;
            _typedef = typedef;
            Name = scaling.Name;
            ID = scaling.Name;

            Init();
        }

        public string Name { get; private set; }
        public string ID { get; private set; }
        /// <summary>
        /// No code in this class assigns it and the setter is private, so it stays null.
        /// </summary>
        public Dictionary<string, IFxCompuMethod> CompuMethods { get; private set; }

        /// <summary>
        /// Each listed conversion type is accepted with no further work; any other value throws
        /// ArgumentOutOfRangeException, which makes the constructor fail.
        /// </summary>
        private void Init()
        {

            switch (_scaling.ConversionType)
            {
                case torneTec.Common.BasicVarDesc.VDConversionTypeConstants.VD_LINEAR:
                    break;
                case torneTec.Common.BasicVarDesc.VDConversionTypeConstants.VD_RATFRAC:
                    break;
                case torneTec.Common.BasicVarDesc.VDConversionTypeConstants.VD_TAB_INTP:
                    break;
                case torneTec.Common.BasicVarDesc.VDConversionTypeConstants.VD_TAB_NOINTP:
                    break;
                case torneTec.Common.BasicVarDesc.VDConversionTypeConstants.VD_TAB_VERB:
                    break;
                case torneTec.Common.BasicVarDesc.VDConversionTypeConstants.VD_TEXTTABLE:
                    break;
                case torneTec.Common.BasicVarDesc.VDConversionTypeConstants.VD_TEXTTABLE_CONTINUOUS:
                    break;
                case torneTec.Common.BasicVarDesc.VDConversionTypeConstants.VD_TEXTTABLE_NOCONV:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
