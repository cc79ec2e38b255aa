/*
 * Builds the FlexRay variable description view for a processor. The service hands out a
 * VariableDescriptionInfo, whose System property looks up the variable description container for
 * the processor's platform experiment and wraps it in a System object. System derives the file
 * name and a one-entry cluster dictionary from that container on first access, and yields no
 * clusters when no container was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    /// <summary>
    /// Its name shadows the System namespace inside this namespace, which is why the file-name code
    /// below spells out global::System.IO.
    /// </summary>
    public class System : ISystem
    {
        private readonly IVariableDescriptionContainerPart variableDescriptionContainerPart;
        private readonly Lazy<Dictionary<string, IFxCluster>> clusters;
        private readonly Lazy<string> fileName;

        public System(IVariableDescriptionContainerPart variableDescriptionContainerPart)
        {
            this.variableDescriptionContainerPart = variableDescriptionContainerPart;

            fileName = new Lazy<string>(GetFileName);
            clusters = new Lazy<Dictionary<string, IFxCluster>>(GetClusters);
        }

        /// <inheritdoc />
        public string FileName => fileName.Value;

        /// <inheritdoc />
        public Dictionary<string, IFxCluster> FxClusters => clusters.Value;

        private string GetFileName()
        {
            // Only the container part is null-checked. With no part the path is null,
            // Path.GetFileName returns null and FileName is null; a path such as dir/bus.xml gives
            // bus.xml.
            var descriptionFile = variableDescriptionContainerPart?.Container.FormatSpecificData.BusData.VariableDescriptionFile;
            return global::System.IO.Path.GetFileName(descriptionFile);
        }

        private Dictionary<string, IFxCluster> GetClusters()
        {
            var result = new Dictionary<string, IFxCluster>();
            // A missing container gives an empty dictionary rather than an exception.
            if (variableDescriptionContainerPart == null)
            {
                return result;
            }

            var rootGroup = variableDescriptionContainerPart.RootGroup;
            // Single() throws unless the root group holds exactly one bus model reference, so a
            // present container always yields one cluster.
            var busModelReference = rootGroup.FormatSpecificData.BusData.BusData.BusModelReferences.Single().Reference;
            // The cluster is the root of the tree, hence the null parent, and it is keyed by the
            // unique identifier of the bus model reference.
            var fxCluster = new FxCluster(null, rootGroup, rootGroup.GetBusModelReferenceByType<IBusCluster>());
            result.Add(busModelReference.UniqueIdentifier, fxCluster);
            return result;
        }
    }

    /// <summary>
    /// Information class for FlexRay variable descriptions.
    /// </summary>
    public class VariableDescriptionInfo : IFlexRayVariableDescriptionInfo
    {
        private readonly IProcessor processor;


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="processor">FlexRay based processor.</param>
        public VariableDescriptionInfo(IProcessor processor)
        {
            this.processor = processor;
        }

        /// <inheritdoc />
        public ISystem System
        {
            // Each read builds a new System and repeats the lookup, so its cached file name and
            // clusters last only as long as the caller keeps that object.
            get
            {
                return new System(GetVariableDescription());
            }
        }

        private IVariableDescriptionContainerPart GetVariableDescription()
        {
            // Matches only when the processor has a bus configuration parent whose Platform is an
            // IPlatformObject; otherwise the method returns null.
            if (processor.GetParent<IBusConfiguration>() is { Platform: InterfaceDefinitions.PlatformManagement.IPlatformObject platformObject })
            {
                return Helper.VariableDescriptionHelperVf.GetModernForLegacy(
                                                                             Helper.VariableDescriptionHelperVf.GetLegacyVariableDescriptionForPlatformId(
                                                                                                                                                          platformObject.PoExperimentName));
            }

            return null;
        }
    }

    /// <summary>
    /// Provides access to <see cref="IFlexRayVariableDescriptionInfo"/>.
    /// </summary>
    public class VariableDescriptionInfoService : IFlexRayVariableDescriptionInfoService
    {
        /// <inheritdoc />
        public VariableDescriptionInfoService()
        {
            var serviceProvider = new BusNavigatorCommonTypes.BusNavigatorServiceProvider();
            // The constructor registers this instance under the service interface with a new
            // provider, and the returned flag is discarded.
            _ = serviceProvider.TryAddService(this, typeof(IFlexRayVariableDescriptionInfoService));
        }

        /// <inheritdoc />
        public IFlexRayVariableDescriptionInfo GetFlexRayVariableDescriptionInfo(IProcessor processor)
        {
            // A new info is made per call; nothing is looked up until its System property is read.
            return new VariableDescriptionInfo(processor);
        }
    }
}
