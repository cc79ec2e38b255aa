// Stand-in for the host application's library torneTec.Common.MeasurementConfiguration: the measurement signal list.
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Common.MeasurementConfiguration
{
    public partial interface ISignal
    {
    }

    public partial interface ISignalModification
    {
        void Remove();
    }

    public partial interface IMeasurementSignalAccess
    {
        ISignal FindSignal(string platformName, string deviceName, string signalName);
        ISignal GetSignal(string platformName, string deviceName, string signalName);
    }

    /// <summary>The measurement signal list: GetSignal puts a signal on it, Remove takes it off.</summary>
    public partial class MeasurementSignalAccess : IMeasurementSignalAccess
    {
        public List<Signal> Signals { get; } = new List<Signal>();

        public ISignal FindSignal(string platformName, string deviceName, string signalName) =>
            Signals.FirstOrDefault(s => s.PlatformName == platformName && s.DeviceName == deviceName && s.Name == signalName);

        public ISignal GetSignal(string platformName, string deviceName, string signalName)
        {
            var signal = FindSignal(platformName, deviceName, signalName);
            if (signal == null)
            {
                signal = new Signal(this, platformName, deviceName, signalName);
                Signals.Add((Signal)signal);
            }
            return signal;
        }

        public partial class Signal : ISignal, ISignalModification
        {
            private readonly MeasurementSignalAccess owner;

            public Signal(MeasurementSignalAccess owner, string platformName, string deviceName, string name)
            {
                this.owner = owner;
                PlatformName = platformName;
                DeviceName = deviceName;
                Name = name;
            }

            public string PlatformName { get; }
            public string DeviceName { get; }
            public string Name { get; }

            public void Remove() => owner.Signals.Remove(this);
        }
    }
}
