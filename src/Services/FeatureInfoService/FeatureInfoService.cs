/*
 * Runs licence and support checks for features and reports failures as error messages, either at
 * once or collected over a bracketed run of checks. CheckFeatureStart opens the bracket, clears
 * the failure bits and records whether messages from individual checks should be held back. Each
 * check, such as CheckFeaturePlatformLayout, ORs its failure into the shared bits and may post a
 * message right away. CheckFeatureEnd turns the collected bits into supported and license flags,
 * posts at most one message and closes the bracket. The constructor registers the instance as
 * IBusNavigatorFeatureAvailability.
 */
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Messages;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ErrorMessageService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.InterfaceDefinitions.PlatformManagement;
using System;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Services.ErrorService;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FeatureInfoService
{
    public class FeatureInfoService : IBusNavigatorFeatureAvailability
    {
        /// <summary>
        /// Bits combine, so a bracket in which several checks fail holds their union, and
        /// CheckFeatureEnd switches on that exact combination.
        /// </summary>
        [Flags]
        private enum FeatureCheckFailure
        {
            None = 0,
            NotSupported = 0x1,
            License = 0x2,
            Operator = 0x4
        }

        /// <summary>
        /// Only read while a bracket is open.
        /// </summary>
        private bool supressFollowingErrors;

        /// <summary>
        /// True from CheckFeatureStart until CheckFeatureEnd.
        /// </summary>
        private bool checkFeatureStarted;

        /// <summary>
        /// Failures gathered since the last CheckFeatureStart; both bracket methods reset it to
        /// None.
        /// </summary>
        private FeatureCheckFailure featureCheckFailed;

        private ErrorMessageService.ErrorMessageService ErrorHandler => (ErrorMessageService.ErrorMessageService)(BusNavigatorServiceProvider.GetService<IErrorMessageService>() ?? null);

        /// <summary>
        /// Outside a bracket, failing checks always post their messages; inside, they do so unless
        /// CheckFeatureStart was asked to suppress them.
        /// </summary>
        private bool ShowErrorMessages
        {
            get
            {
                if (!checkFeatureStarted)
                {
                    return true;
                }
                return !supressFollowingErrors;
            }
        }

        /// <summary>
        /// Calling this again before CheckFeatureEnd discards failures gathered so far.
        /// </summary>
        public void CheckFeatureStart(bool supressFollowingErrors)
        {
            checkFeatureStarted = true;
            this.supressFollowingErrors = supressFollowingErrors;
            featureCheckFailed = FeatureCheckFailure.None;
        }

        /// <summary>
        /// Both ref flags are always assigned, whatever values they come in with.
        /// </summary>
        public void CheckFeatureEnd(bool supressSupportedError, bool supressLicenseError, ref bool supported, ref bool license)
        {
            switch (featureCheckFailed)
            {
                case FeatureCheckFailure.None:
                    supported = true;
                    license = true;
                    break;
                case FeatureCheckFailure.NotSupported:
                    supported = false;
                    license = true;
                    if (!supressSupportedError)
                    {
                        IDS_FEATURE_NOT_SUPPORTED_FOR_VERSION message2 = new IDS_FEATURE_NOT_SUPPORTED_FOR_VERSION();
                        ErrorHandler.CommitMessageInternal(message2, false);
                    }
                    break;
                case FeatureCheckFailure.License:
                    supported = true;
                    license = false;
                    if (!supressLicenseError)
                    {
                        IDS_LICENSE_NOT_VALID message2 = new IDS_LICENSE_NOT_VALID();
                        ErrorHandler.CommitMessageInternal(message2, false);
                    }
                    break;
                // With both bits set, only one message is posted: the licence message unless
                // suppressed, otherwise the support message.
                case FeatureCheckFailure.NotSupported | FeatureCheckFailure.License:
                    supported = false;
                    license = false;
                    if (!supressLicenseError)
                    {
                        IDS_LICENSE_NOT_VALID message2 = new IDS_LICENSE_NOT_VALID();
                        ErrorHandler.CommitMessageInternal(message2, false);
                    }
                    else if (!supressSupportedError)
                    {
                        IDS_FEATURE_NOT_SUPPORTED_FOR_VERSION message2 = new IDS_FEATURE_NOT_SUPPORTED_FOR_VERSION();
                        ErrorHandler.CommitMessageInternal(message2, false);
                    }
                    break;
                // An operator failure is returned through the license flag and is silenced by
                // supressLicenseError.
                case FeatureCheckFailure.Operator:
                    supported = true;
                    license = false;
                    if (!supressLicenseError)
                    {
                        IDS_ERROR_FEATURE_NOT_AVAILABLE_IN_OPERATOR_MODE message2 = new IDS_ERROR_FEATURE_NOT_AVAILABLE_IN_OPERATOR_MODE();
                        ErrorHandler.CommitMessageInternal(message2, false);
                    }
                    break;
                // Any other combination, e.g. Operator with License (0x6), clears both flags and
                // posts no message.
                default:
                    supported = false;
                    license = false;
                    break;
            }
            // Closing the bracket makes later checks post their messages directly again.
            checkFeatureStarted = false;
            featureCheckFailed = FeatureCheckFailure.None;
        }

        /// <summary>
        /// Applies one suppression choice to both kinds of message and drops the resulting flags.
        /// </summary>
        public void CheckFeatureEnd(bool supressError)
        {
            bool supported = true;
            bool license = true;
            CheckFeatureEnd(supressError, supressError, ref supported, ref license);
        }

        public FeatureInfoService()
        {
            new BusNavigatorServiceProvider().TryAddService(this, typeof(IBusNavigatorFeatureAvailability));
        }

        /// <summary>
        /// platformObject must implement IPlatformObject, or the cast throws. Three platform type
        /// values each have their own check and ignore busType; a group of six values picks a check
        /// by busType for FlexRay, CAN or LIN. Any other platform type, or any other bus type
        /// within that group, leaves the result false and counts as a licence failure.
        /// </summary>
        public bool CheckFeaturePlatformLayout(object platformObject, BusType busType)
        {
            bool licenseCheckResult = false;
            PfmPlatformType pfmPlatformType = ((IPlatformObject)platformObject).ProvidedPlatformType;
            if (pfmPlatformType == (PfmPlatformType)10)
            {
                licenseCheckResult = FeatureInformation.CheckFeaturePCBusInterfaceCANCreateLayout();
            }
            else if (pfmPlatformType == (PfmPlatformType)32)
            {
                licenseCheckResult = FeatureInformation.CheckFeaturePCBusInterfaceETHCreateLayout();
            }
            else if (pfmPlatformType == (PfmPlatformType)19)
            {
                licenseCheckResult = FeatureInformation.CheckFeaturePCBusInterfaceLINCreateLayout();
            }
            else if (pfmPlatformType == (PfmPlatformType)30 ||
                pfmPlatformType == (PfmPlatformType)35 ||
                pfmPlatformType == (PfmPlatformType)0 ||
                pfmPlatformType == (PfmPlatformType)22 ||
                pfmPlatformType == (PfmPlatformType)33 ||
                pfmPlatformType == (PfmPlatformType)26)
            {
                switch (busType)
                {
                    case BusType.FlexRay:
                        licenseCheckResult = FeatureInformation.CheckFeaturePlatformFLXCreateLayout();
                        break;
                    case BusType.CAN:
                        licenseCheckResult = FeatureInformation.CheckFeaturePlatformCANCreateLayout();
                        break;
                    case BusType.LIN:
                        licenseCheckResult = FeatureInformation.CheckFeaturePlatformLINCreateLayout();
                        break;
                }
            }

            // The failure is both posted here, when allowed, and recorded, so CheckFeatureEnd sees
            // it too.
            if (!licenseCheckResult)
            {
                if (ShowErrorMessages)
                {
                    IDS_LICENSE_NOT_VALID message2 = new IDS_LICENSE_NOT_VALID();
                    ErrorHandler.CommitMessageInternal(message2, false);
                }
                featureCheckFailed |= FeatureCheckFailure.License;
            }
            return licenseCheckResult;
        }
    }
}
