using System;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Ethernet;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.NameResolutionProviderService
{
    public class NameResolutionProviderService : INameResolutionProviderService
    {
        public NameResolutionProviderService()
        {
            BusNavigatorServiceProvider serviceProvider = new BusNavigatorServiceProvider();
            serviceProvider.TryAddService(this, typeof(INameResolutionProviderService));
        }

        /// <summary>
        /// gets the mapping of mac to IP addresses from the given IPRouting file in the busmaster
        /// </summary>
        /// <param name="file">Full name of the IPRouting file. Can be ordinary text file, csv or arxml</param>
        public Dictionary<string, string> GetMappings(string file)
        {
            var nameResolutionProvider = new MacIpNameResolver();
            // The handler is attached to a fresh resolver on each call, so handlers do not pile up
            // on a shared instance.
            nameResolutionProvider.OnErrorOccurred += NameResolverOnOnErrorOccurred;
            // Warnings are reset on each call, so they only describe the most recent file read.
            this.warnings.Clear();
            nameResolutionProvider.ReadFile(file);
            return nameResolutionProvider.NameResolutionDictionary;
        }

        private void NameResolverOnOnErrorOccurred(string error)
        {
            // Keeps only the first MAXERRRORS (10) errors; any later ones are dropped without
            // notice.
            if (warnings.Count < MAXERRRORS)
            {
                warnings.Add(error);
            }
        }

        /// <summary>
        /// Error that occurred through the last GetMappings call
        /// </summary>
        public IEnumerable<string> Warnings => this.warnings;

        private const int MAXERRRORS = 10;

        private readonly  List<string> warnings = new List<string>();
    }
}
