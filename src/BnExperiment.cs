/*
 * Tracks, for one experiment, the bus platforms and variable descriptions that belong to it,
 * grouped by system type and kept in step with events raised by the adapter's shared event source.
 * Connect subscribes the handlers; adding a platform creates a typed platform wrapper and, for
 * DBC, LDF and Ethernet, a platform-level description plus a generic one. The activate, add and
 * reload handlers first drop a description by name and then add a fresh wrapper. When a real
 * description arrives, the generic one for that device is dropped. Save passes the save on to
 * every tracked platform, and PrepareCleanUp shuts the platforms down and empties all state, so
 * the object is meant to be used in the order construct, Connect, events, then Disconnect and
 * PrepareCleanUp.
 */
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.DBC;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Ethernet;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.LDF;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Scalexio;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.SP;
using torneTec.Common.BasicVarDesc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter
{
    public class BnExperiment
    {
        /// <summary>
        /// Platforms keyed first by system type, then by platform name; the outer keys are fixed in
        /// the constructor and handlers index straight into them.
        /// </summary>
        private readonly Dictionary<SystemType, Dictionary<string, IInternalExperimentPlatform>> experimentPlatforms;
        /// <summary>
        /// Description wrappers keyed first by system type, then by description name; the handlers
        /// remove and re-add entries here so that the same name never needs two slots.
        /// </summary>
        private readonly Dictionary<SystemType, Dictionary<string, IInternalVariableDescription>> variableDescriptions;

        /// <summary>
        /// Set once by the constructor and set to null by PrepareCleanUp, so it is only usable
        /// between the two.
        /// </summary>
        public IErrorMessageDisplayer ErrorMessageDisplayer { get; private set; }

        /// <summary>
        /// The experiment's name, by which BnExperiments finds it.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Pre-creates one empty inner dictionary for each of the five supported system types, so
        /// the handlers can index by type without checking; SystemType.Unknown gets no entry.
        /// </summary>
        public BnExperiment(IErrorMessageDisplayer errorMessageDisplayer)
        {
            ErrorMessageDisplayer = errorMessageDisplayer;

            experimentPlatforms = new Dictionary<SystemType, Dictionary<string, IInternalExperimentPlatform>>();
            variableDescriptions = new Dictionary<SystemType, Dictionary<string, IInternalVariableDescription>>();

            experimentPlatforms.Add(SystemType.DBC, new Dictionary<string, IInternalExperimentPlatform>());
            experimentPlatforms.Add(SystemType.LDF, new Dictionary<string, IInternalExperimentPlatform>());
            experimentPlatforms.Add(SystemType.Ethernet, new Dictionary<string, IInternalExperimentPlatform>());
            experimentPlatforms.Add(SystemType.SP, new Dictionary<string, IInternalExperimentPlatform>());
            experimentPlatforms.Add(SystemType.Scalexio, new Dictionary<string, IInternalExperimentPlatform>());

            variableDescriptions.Add(SystemType.DBC, new Dictionary<string, IInternalVariableDescription>());
            variableDescriptions.Add(SystemType.LDF, new Dictionary<string, IInternalVariableDescription>());
            variableDescriptions.Add(SystemType.Ethernet, new Dictionary<string, IInternalVariableDescription>());
            variableDescriptions.Add(SystemType.SP, new Dictionary<string, IInternalVariableDescription>());
            variableDescriptions.Add(SystemType.Scalexio, new Dictionary<string, IInternalVariableDescription>());
        }

        /// <summary>
        /// Shuts down every tracked platform and then drops all state; event handlers stay
        /// subscribed unless Disconnect is called as well.
        /// </summary>
        public void PrepareCleanUp()
        {
            foreach (var systemType in experimentPlatforms.Keys)
            {
                foreach (var platformKey in experimentPlatforms[systemType].Keys)
                {
                    var platform = experimentPlatforms[systemType][platformKey];

                    // Null entries are skipped, but they are still cleared together with the rest
                    // at the end.
                    if (platform != null)
                    {
                        // Each platform is cleaned up before it is disconnected, the same order
                        // the removal handler uses.
                        platform.PrepareCleanUp();
                        platform.Disconnect();

                        if (platform.BnLinkedVariableDescription != null)
                        {
                            // Only variableDescriptions is changed inside the loop, so iterating
                            // experimentPlatforms stays valid.
                            variableDescriptions.RemoveByVariableDescriptionName(platform.BnLinkedVariableDescription.DisplayName);
                        }

                        // The generic description name is the platform name plus a fixed suffix,
                        // e.g. platform "P1" gives "P1GenericVarDescBn"; the same rule is used in
                        // the removal and added handlers.
                        var generatedGenericPlatformName = platform.Name + "GenericVarDescBn";
                        variableDescriptions.RemoveByVariableDescriptionName(generatedGenericPlatformName);
                    }
                }
            }

            // Everything left over, including Scalexio and SP entries that have no generated name,
            // is discarded here.
            variableDescriptions.Clear();
            experimentPlatforms.Clear();
            ErrorMessageDisplayer = null;
        }

        /// <summary>
        /// Handlers are attached to the adapter's singleton event source; calling Connect twice
        /// attaches each handler twice, so each event would then be handled twice.
        /// </summary>
        public void Connect()
        {
            Systems.Adapter.Instance.EventSourceBase.PlatformAddedToExperiment += OnPlatformAddedToExperiment;
            Systems.Adapter.Instance.EventSourceBase.PlatformRemovedFromExperiment += OnPlatformRemovedFromExperiment;
            Systems.Adapter.Instance.EventSourceBase.ExperimentSaving += OnExperimentSaving;
            Systems.Adapter.Instance.EventSourceBase.VariableDescrToBeActivated += OnVariableDescrToBeActivated;
            Systems.Adapter.Instance.EventSourceBase.VariableDescrActivated += OnVariableDescriptionActivated;
            Systems.Adapter.Instance.EventSourceBase.VariableDescrToBeAdded += OnVariableDescrToBeAdded;
            Systems.Adapter.Instance.EventSourceBase.VariableDescrAdded += OnVariableDescriptionAdded;
            Systems.Adapter.Instance.EventSourceBase.VariableDescrToBeReloaded += OnVariableDescrToBeReloaded;
            Systems.Adapter.Instance.EventSourceBase.VariableDescrReloaded += OnVariableDescriptionReloaded;
            Systems.Adapter.Instance.EventSourceBase.VariableDescriptionLoaded += EventSourceBaseOnVariableDescriptionLoaded;
        }


        /// <summary>
        /// Detaches the same ten handlers that Connect attached; each call removes one subscription
        /// per event.
        /// </summary>
        public void Disconnect()
        {
            Systems.Adapter.Instance.EventSourceBase.PlatformAddedToExperiment -= OnPlatformAddedToExperiment;
            Systems.Adapter.Instance.EventSourceBase.PlatformRemovedFromExperiment -= OnPlatformRemovedFromExperiment;
            Systems.Adapter.Instance.EventSourceBase.ExperimentSaving -= OnExperimentSaving;
            Systems.Adapter.Instance.EventSourceBase.VariableDescrToBeActivated -= OnVariableDescrToBeActivated;
            Systems.Adapter.Instance.EventSourceBase.VariableDescrActivated -= OnVariableDescriptionActivated;

            Systems.Adapter.Instance.EventSourceBase.VariableDescrToBeAdded -= OnVariableDescrToBeAdded;
            Systems.Adapter.Instance.EventSourceBase.VariableDescrAdded -= OnVariableDescriptionAdded;
            Systems.Adapter.Instance.EventSourceBase.VariableDescrToBeReloaded -= OnVariableDescrToBeReloaded;
            Systems.Adapter.Instance.EventSourceBase.VariableDescrReloaded -= OnVariableDescriptionReloaded;
            Systems.Adapter.Instance.EventSourceBase.VariableDescriptionLoaded -= EventSourceBaseOnVariableDescriptionLoaded;
        }

        /// <summary>
        /// Returns the field itself rather than a copy, so callers see and can change the live
        /// dictionaries.
        /// </summary>
        public Dictionary<SystemType, Dictionary<string, IInternalVariableDescription>> VariableDescriptions => variableDescriptions;

        /// <summary>
        /// Does nothing unless the adapter's LoadBNVConfigurations flag is set.
        /// </summary>
        public void Save()
        {
            if (Systems.Adapter.Instance.LoadBNVConfigurations)
            {
                // SelectMany flattens the per-type dictionaries, so platforms of every system type
                // are saved, in dictionary enumeration order.
                foreach (var calAdaptationPlatform in experimentPlatforms.Values.SelectMany(internalPlatforms => internalPlatforms.Values))
                {
                    calAdaptationPlatform.Save();
                }
            }
        }

        private void OnPlatformAddedToExperiment(object sender, PlatformEventArgs platformEventArgs)
        {
            // Platforms that are not BusNavigator-compatible are ignored entirely.
            if (PlatformManagementHelper.IsBusNavigatorCompatibleDevice(platformEventArgs.PlatformName))
            {
                // Uses this class's own type lookup, where the first matching check wins, rather
                // than the helper's lookup used by the description handlers.
                var systemType = GetSystemTypeByPlatformName(platformEventArgs.PlatformName);

                if (systemType != SystemType.Unknown)
                {
                    var experimentPlatform = CreateExperimentPlatformByType(systemType, platformEventArgs.PlatformName);

                    if (experimentPlatform != null)
                    {
                        // The platform is connected before it is stored; Add throws if a platform
                        // with the same name is already registered under this type.
                        experimentPlatform.Connect();
                        experimentPlatforms[systemType].Add(platformEventArgs.PlatformName, experimentPlatform);

                        // Only DBC, LDF and Ethernet platforms get a description built from the
                        // platform name and a generic description load; SP and Scalexio platforms
                        // are only registered.
                        if (systemType == SystemType.DBC)
                        {
                            var platformVarDesc = new BnDBCVariableDescription(platformEventArgs.PlatformName);
                            // The description is stored under its own Name property, not under the
                            // platform name.
                            variableDescriptions[systemType].Add(platformVarDesc.Name, platformVarDesc);

                            experimentPlatform.LoadGenericVariableDescriptionForPlatform();
                        }

                        if (systemType == SystemType.LDF)
                        {
                            var platformVarDesc = new BnLDFVariableDescription(platformEventArgs.PlatformName);
                            variableDescriptions[systemType].Add(platformVarDesc.Name, platformVarDesc);

                            experimentPlatform.LoadGenericVariableDescriptionForPlatform();
                        }

                        if (systemType == SystemType.Ethernet)
                        {
                            var platformVarDesc = new BnEthernetVariableDescription(platformEventArgs.PlatformName);
                            variableDescriptions[systemType].Add(platformVarDesc.Name, platformVarDesc);

                            experimentPlatform.LoadGenericVariableDescriptionForPlatform();
                        }
                    }
                }
            }
        }

        private void OnPlatformRemovedFromExperiment(object sender, PlatformEventArgs platformEventArgs)
        {
            if (PlatformManagementHelper.IsBusNavigatorCompatibleDevice(platformEventArgs.PlatformName))
            {
                // The platform is taken out of the tracked set first; a null result means nothing
                // under that name was tracked, so nothing else happens.
                var platform = experimentPlatforms.RemoveByPlatformName(platformEventArgs.PlatformName);

                if (platform != null)
                {
                    var generatedGenericPlatformName = platformEventArgs.PlatformName + "GenericVarDescBn";
                    // A linked description whose display name equals the generated generic name is
                    // not removed here, because the generic removal below handles it.
                    if (platform.BnLinkedVariableDescription != null &&
                        !generatedGenericPlatformName.Equals(platform.BnLinkedVariableDescription.DisplayName))
                    {
                        variableDescriptions.RemoveByVariableDescriptionName(platform.BnLinkedVariableDescription.DisplayName);
                    }

                    // The stored generic serialization is cleared only when a generic description
                    // was actually found and removed.
                    if (variableDescriptions.RemoveByVariableDescriptionName(generatedGenericPlatformName) != null)
                    {
                        ProjectExperimentHelper.EnsureGenericSerializationRemoved(platformEventArgs.PlatformName);
                    }

                    // Cleanup and disconnect run after the dictionaries were updated, so the
                    // platform is no longer reachable through this experiment while it shuts down.
                    platform.PrepareCleanUp();
                    platform.Disconnect();
                }
            }
        }

        /// <summary>
        /// Public so it can also be called directly; it only forwards to Save, which applies the
        /// LoadBNVConfigurations check.
        /// </summary>
        public void OnExperimentSaving(object sender, EventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Drops the entry that is about to be replaced, so the Add in the activated handler finds
        /// the name free; a null description is skipped.
        /// </summary>
        private void OnVariableDescrToBeActivated(object sender, IVariableDescriptionContext variableDescriptionContext)
        {
            if (PlatformManagementHelper.IsBusNavigatorCompatibleDevice(variableDescriptionContext.DeviceName) &&
                variableDescriptionContext.VariableDescription != null)
            {
                variableDescriptions.RemoveByVariableDescriptionName(variableDescriptionContext.VariableDescription.Name);
            }
        }

        private void OnVariableDescriptionActivated(object sender, IVariableDescriptionContext variableDescriptionContext)
        {
            if (PlatformManagementHelper.IsBusNavigatorCompatibleDevice(variableDescriptionContext.DeviceName))
            {
                // The system type comes from PlatformManagementHelper, not from the private lookup
                // below.
                var systemType = PlatformManagementHelper.GetSystemTypeByPlatformName(variableDescriptionContext.DeviceName);

                var internalVarDesc = CreateVariableDescriptionByType(systemType,
                    variableDescriptionContext.VariableDescription.VarDescWrapper);
                // Keyed by the context description's Name, whereas the added, loaded and reloaded
                // handlers key by the wrapper's Name.
                variableDescriptions[systemType].Add(variableDescriptionContext.VariableDescription.Name, internalVarDesc);
            }
        }

        /// <summary>
        /// Same pre-removal as for activation, so the added handler can add under the same name
        /// without a duplicate-key exception.
        /// </summary>
        private void OnVariableDescrToBeAdded(object sender, IVariableDescriptionContext variableDescriptionContext)
        {
            if (PlatformManagementHelper.IsBusNavigatorCompatibleDevice(variableDescriptionContext.DeviceName) &&
                variableDescriptionContext.VariableDescription != null)
            {
                variableDescriptions.RemoveByVariableDescriptionName(variableDescriptionContext.VariableDescription.Name);
            }
        }

        private void OnVariableDescriptionAdded(object sender, IVariableDescriptionContext variableDescriptionContext)
        {
            if (PlatformManagementHelper.IsBusNavigatorCompatibleDevice(variableDescriptionContext.DeviceName))
            {
                var systemType = PlatformManagementHelper.GetSystemTypeByPlatformName(variableDescriptionContext.DeviceName);

                var internalVarDesc = CreateVariableDescriptionByType(systemType,
                    variableDescriptionContext.VariableDescription.VarDescWrapper);
                // Add throws if the name is still present, which relies on the to-be-added handler
                // having removed it first.
                variableDescriptions[systemType].Add(internalVarDesc.Name, internalVarDesc);

                // We remove the platform VarDesc to prevent loading of variables from platform VarDesc in the MAIF.
                if (variableDescriptions[systemType].ContainsKey(variableDescriptionContext.DeviceName + "GenericVarDescBn"))
                {
                    variableDescriptions[systemType].Remove(variableDescriptionContext.DeviceName + "GenericVarDescBn");
                    // The serialized generic data is cleared together with the in-memory entry,
                    // only when that entry existed.
                    ProjectExperimentHelper.EnsureGenericSerializationRemoved(variableDescriptionContext.DeviceName);
                }
            }
        }

        /// <summary>
        /// Follows the same steps as the added handler, but there is no paired pre-removal handler
        /// for loading, so an existing entry with the same name makes Add throw.
        /// </summary>
        private void EventSourceBaseOnVariableDescriptionLoaded(object sender, IVariableDescriptionContext variableDescriptionContext)
        {
            if (PlatformManagementHelper.IsBusNavigatorCompatibleDevice(variableDescriptionContext.DeviceName))
            {
                var systemType = PlatformManagementHelper.GetSystemTypeByPlatformName(variableDescriptionContext.DeviceName);

                var internalVarDesc = CreateVariableDescriptionByType(systemType,
                    variableDescriptionContext.VariableDescription.VarDescWrapper);
                variableDescriptions[systemType].Add(internalVarDesc.Name, internalVarDesc);

                // We remove the platform VarDesc to prevent loading of variables from platform VarDesc in the MAIF.
                if (variableDescriptions[systemType].ContainsKey(variableDescriptionContext.DeviceName + "GenericVarDescBn"))
                {
                    variableDescriptions[systemType].Remove(variableDescriptionContext.DeviceName + "GenericVarDescBn");
                    ProjectExperimentHelper.EnsureGenericSerializationRemoved(variableDescriptionContext.DeviceName);
                }
            }
        }

        /// <summary>
        /// Unlike the activate and add pre-handlers, the description is not checked for null before
        /// its Name is read.
        /// </summary>
        private void OnVariableDescrToBeReloaded(object sender, IVariableDescriptionContext variableDescriptionContext)
        {
            if (PlatformManagementHelper.IsBusNavigatorCompatibleDevice(variableDescriptionContext.DeviceName))
            {
                variableDescriptions.RemoveByVariableDescriptionName(variableDescriptionContext.VariableDescription.Name);
            }
        }

        private void OnVariableDescriptionReloaded(object sender, IVariableDescriptionContext variableDescriptionContext)
        {
            if (PlatformManagementHelper.IsBusNavigatorCompatibleDevice(variableDescriptionContext.DeviceName))
            {
                var systemType = PlatformManagementHelper.GetSystemTypeByPlatformName(variableDescriptionContext.DeviceName);

                var internalVarDesc = CreateVariableDescriptionByType(systemType,
                    variableDescriptionContext.VariableDescription.VarDescWrapper);
                // The reloaded description replaces the one removed by the to-be-reloaded handler;
                // no generic entry is touched here.
                variableDescriptions[systemType].Add(internalVarDesc.Name, internalVarDesc);
            }
        }

        /// <summary>
        /// Maps a system type to its wrapper class for an existing description; any other type,
        /// including Unknown, yields null.
        /// </summary>
        private IInternalVariableDescription CreateVariableDescriptionByType(SystemType type, IVDVariableDescription variableDescription)
        {
            switch (type)
            {
                case SystemType.SP:
                    return new BnSPVariableDescription(variableDescription);
                case SystemType.DBC:
                    return new BnDBCVariableDescription(variableDescription);
                case SystemType.LDF:
                    return new BnLDFVariableDescription(variableDescription);
                case SystemType.Ethernet:
                    return new BnEthernetVariableDescription(variableDescription);
                case SystemType.Scalexio:
                    return new BnScalexioVariableDescription(variableDescription);
            }

            return null;
        }

        /// <summary>
        /// The checks run in a fixed order (DBC, LIN, Ethernet, Scalexio, SP), so a name matching
        /// more than one check gets the first type; a name matching none gives Unknown, which the
        /// caller skips.
        /// </summary>
        private SystemType GetSystemTypeByPlatformName(string platformName)
        {
            if (PlatformManagementHelper.IsDBCBasedPlatform(platformName))
            {
                return SystemType.DBC;
            }

            if (PlatformManagementHelper.IsLINBasedPlatform(platformName))
            {
                return SystemType.LDF;
            }

            if (PlatformManagementHelper.IsEthernetBasedPlatform(platformName))
            {
                return SystemType.Ethernet;
            }

            if (PlatformManagementHelper.IsScalexioBasedPlatform(platformName))
            {
                return SystemType.Scalexio;
            }

            if (PlatformManagementHelper.IsSPBasedPlatform(platformName))
            {
                return SystemType.SP;
            }

            return SystemType.Unknown;
        }

        /// <summary>
        /// Each platform wrapper receives this experiment, its name and its type; unsupported types
        /// return null, which the add handler checks before using the result.
        /// </summary>
        private IInternalExperimentPlatform CreateExperimentPlatformByType(SystemType type, string platformName)
        {
            switch (type)
            {
                case SystemType.SP:
                    return new BnExperimentSPPlatform(this, platformName, type);
                case SystemType.DBC:
                    return new BnExperimentDBCPlatform(this, platformName, type);
                case SystemType.LDF:
                    return new BnExperimentLDFPlatform(this, platformName, type);
                case SystemType.Ethernet:
                    return new BnExperimentEthernetPlatform(this, platformName, type);
                case SystemType.Scalexio:
                    return new BnExperimentScalexioPlatform(this, platformName, type);
            }

            return null;
        }
    }
}
