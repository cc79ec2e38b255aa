/*
 * Describes one processor, through read-only properties, by its board label, configuration file
 * path and master flag.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter
{
    public class ProcessorInfo
    {
        private bool isMaster = false;
        private string boardName = string.Empty;
        private string configurationFilePath = string.Empty;
        private string processorName = string.Empty;

        /// <summary>
        /// BoardName and ProcessorName both get the composite label. For example, ("B1", "a.cfg",
        /// true, "P1") yields "B1 [P1] " with a trailing space, and the raw processorName argument
        /// is not kept on its own.
        /// </summary>
        public ProcessorInfo(string boardName, string configurationFilePath, bool isMaster, string processorName)
        {
            this.boardName = boardName + " [" + processorName + "] ";
            this.configurationFilePath = configurationFilePath;
            this.isMaster = isMaster;
            this.processorName = this.boardName;
        }

        /// <summary>
        /// Returns the full path passed in as configurationFilePath.
        /// </summary>
        public string ConfigurationFileName
        {
            get { return configurationFilePath; }
        }

        public bool IsMaster
        {
            get { return isMaster; }
        }

        public string BoardName
        {
            get { return boardName; }
        }

        public string ProcessorName
        {
            get { return processorName; }
        }
    }
}
