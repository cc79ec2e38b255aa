// Stand-in for the host application's library torneTec.InterfaceDefinitions.PlatformManagement: platform objects and access.
using System;
using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    [Flags]
    public enum ExperimentPlatformAccessScope
    {
        Local = 1,
        Experiment = 2,
    }

    public partial interface IExperimentPlatformAccess
    {
        event EventHandler<ExperimentPlatformAccessEventArgs> PlatformAdded;

        event EventHandler<ExperimentPlatformAccessEventArgs> PlatformRemoving;
    }

    public partial interface IExperimentPlatformAccess
    {
        IEnumerable<IPlatformObject> GetPlatforms(ExperimentPlatformAccessScope scope);
    }

    public partial interface IPlatformObject
    {
        string PoExperimentName { get; }

        object PoInternalInterfaces { get; }
    }

    public partial class ExperimentPlatformAccessEventArgs : EventArgs
    {
        public ExperimentPlatformAccessEventArgs(string platformName, ExperimentPlatformAccessScope scope)
        {
            PlatformName = platformName;
            Scope = scope;
        }

        public string PlatformName { get; }

        public ExperimentPlatformAccessScope Scope { get; }
    }

    /// <summary>
    /// The host's platform access: the host's part raises platform added/removing through the Raise methods.
    /// </summary>
    public partial class ExperimentPlatformAccess : IExperimentPlatformAccess
    {
        public event EventHandler<ExperimentPlatformAccessEventArgs> PlatformAdded;

        public event EventHandler<ExperimentPlatformAccessEventArgs> PlatformRemoving;

        /// <summary>The platforms of the experiment; the host's part fills it.</summary>
        public List<IPlatformObject> Platforms { get; } = new List<IPlatformObject>();

        public IEnumerable<IPlatformObject> GetPlatforms(ExperimentPlatformAccessScope scope)
        {
            return Platforms;
        }

        public void RaisePlatformAdded(string platformName, ExperimentPlatformAccessScope scope)
        {
            PlatformAdded?.Invoke(this, new ExperimentPlatformAccessEventArgs(platformName, scope));
        }

        public void RaisePlatformRemoving(string platformName, ExperimentPlatformAccessScope scope)
        {
            PlatformRemoving?.Invoke(this, new ExperimentPlatformAccessEventArgs(platformName, scope));
        }
    }
}
