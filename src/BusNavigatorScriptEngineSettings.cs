/*
 * Holds a board name and a sampling rate for the script engine as read-only values fixed at
 * construction.
 */
using torneTec.BusNavigator.BusNavigatorScriptEngine.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter
{
    public class BusNavigatorScriptEngineSettings : IBusNavigatorScriptEngineSettings
    {
        private readonly string boardName;
        private readonly double samplingRate = 0.01;

        public BusNavigatorScriptEngineSettings(string boardName)
        {
            this.boardName = boardName;
            // Replaces the 0.01 field initializer, so SamplingRate always returns 0.001.
            this.samplingRate = 0.001;
        }

        public string BoardName
        {
            get { return this.boardName; }
        }

        public double SamplingRate
        {
            get { return this.samplingRate; }
        }
    }
}
