// Stand-in for the host application's library torneTec.Common.FeatureManager: the licence and feature manager.
using System.Collections.Generic;

namespace torneTec.Common.FeatureManager
{
    public partial interface IDSFeatureManager
    {
        bool IsFeatureEnabled(string featureIdentifier);
    }

    /// <summary>
    /// The host's licence and feature manager. The stand-in holds no licence: it refuses every feature and
    /// records which feature identifiers it was asked about.
    /// </summary>
    public partial class DSFeatureManager : IDSFeatureManager
    {
        public List<string> Asked { get; } = new List<string>();

        public bool IsFeatureEnabled(string featureIdentifier)
        {
            Asked.Add(featureIdentifier);
            return false;
        }
    }
}
