/*
 * Reads and writes one flag in a sectioned serialization stream, marking whether the data was
 * created as a standalone BusNavigator experiment. Each section opened successfully is closed in a
 * finally block, so it is paired with one CloseSection even when reading throws.
 */
using torneTec.Common.Serialization;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
    internal class CreationInformationHandling
    {
        private static readonly string ComponentName = "BusNavigator";
        private static readonly string CreationInfoSection = "CreationInfo";
        private static readonly string CreationInfoSectionKey = "BusNavigatorStandaloneExperiment";

        /// <summary>
        /// Looks for the key inside the CreationInfo section nested under the BusNavigator
        /// component section; a status of 0 from OpenSection or ReadData means success. If the
        /// stream is null or any section or the key is missing, it returns false and sets the flag
        /// to false.
        /// </summary>
        internal static bool TryReadCreationInfos(IDSSerialize stream, out bool isBusNavigatorStandaloneExperiment)
        {
            if (stream != null)
            {
                string componentName = CreationInformationHandling.ComponentName;
                string sectionName = CreationInformationHandling.CreationInfoSection;
                string sectionKey = CreationInformationHandling.CreationInfoSectionKey;
                if (stream.OpenSection(ref componentName) == 0)
                {
                    try
                    {
                        if (stream.OpenSection(ref sectionName) == 0)
                        {
                            try
                            {
                                object value;
                                if (stream.ReadData(ref sectionKey, out value) == 0)
                                {
                                    // The stored value is converted to an integer first, so any
                                    // nonzero value reads as true and 0 reads as false.
                                    isBusNavigatorStandaloneExperiment = System.Convert.ToBoolean(System.Convert.ToInt32(value));
                                    return true;
                                }
                            }
                            finally
                            {
                                stream.CloseSection();
                            }
                        }
                    }
                    finally
                    {
                        stream.CloseSection();
                    }
                }
            }
            isBusNavigatorStandaloneExperiment = false;
            return false;
        }

        /// <summary>
        /// Deletes any existing CreationInfo section before reopening it, so the key is written
        /// fresh, and its value is always true. Nothing is written if the section cannot be opened.
        /// </summary>
        internal static void SaveCreationInfos(IDSSerialize stream)
        {
            if (stream == null)
                return;
            stream.DeleteSection(CreationInformationHandling.CreationInfoSection);
            string sectionName = CreationInformationHandling.CreationInfoSection;
            if (stream.OpenSection(ref sectionName) != 0)
                return;
            try
            {
                stream.WriteData(CreationInformationHandling.CreationInfoSectionKey, true);
            }
            finally
            {
                stream.CloseSection();
            }
        }
    }
}
