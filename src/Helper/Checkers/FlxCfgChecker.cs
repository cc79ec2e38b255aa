/*
 * Reads an XML configuration file in a fixed namespace and collects, for each BUS-SYSTEM ID, the
 * FIBEX file path built from its VARIATION-INFO entries. The constructor only stores the file
 * name; nothing is read until IsFlxCfgFile runs initModel, which fills the dictionary that
 * FibexFiles returns. Call it once per instance: a repeat call re-adds keys that are already
 * present, Dictionary.Add throws, and the result becomes false.
 */
#region using
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
#endregion

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper.Checkers
{
    public class FlxCfgChecker
    {
        #region private

        string _filename;

        /// <summary>
        /// Dictionary with <busname, full path fibexfile>
        /// </summary>
        Dictionary<string, string> _fibexFiles;

        #endregion

        #region ctor
        public FlxCfgChecker(string filename)
        {
            _filename = filename;

            // Filled only by initModel; the key is the BUS-SYSTEM ID attribute value and the value
            // is the path and file name joined with a backslash.
            _fibexFiles = new Dictionary<string, string>();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Validates whether specified file is a *FlxConfig file with a BusSystem
        /// </summary>
        /// <returns></returns>
        public bool IsFlxCfgFile()
        {
            return initModel();
        }

        #endregion

        #region Accessor
        /// <summary>
        /// Dictionary with <busname, full path fibexfile>
        /// </summary>
        public Dictionary<string, string> FibexFiles
        {
            get
            {
                return _fibexFiles;
            }
        }
        #endregion

        #region Helper
        /// <summary>
        /// initializes DOM
        /// </summary>
        /// <returns></returns>
        bool initModel()
        {
            // Returns true only when the whole file was read and processed and holds a BUS-SYSTEM;
            // any exception yields false, though entries added before it stay in FibexFiles.
            bool retVal = false;

            try
            {
                XNamespace ns = "http://www.tornetec.de/ExpSWCfgFile";
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // DTDs are skipped and the resolver is null, so loading fetches no external
                // entities.
                readerSettings.DtdProcessing = DtdProcessing.Ignore;
                readerSettings.XmlResolver = null;
                XDocument doc;
                using (XmlReader reader = XmlReader.Create(_filename, readerSettings))
                {
                    doc = XDocument.Load(reader);
                }
                var FibexBusNameElements = from FibexBusNameElement in doc.Descendants(ns + "BUS-SYSTEM")
                                   select FibexBusNameElement;

                foreach (var FibexBusNameElement in FibexBusNameElements)
                {
                    // If a BUS-SYSTEM has no ID attribute, attName is null, and adding a file
                    // entry for it throws, which turns the result false.
                    var attName = FibexBusNameElement.Attribute("ID");

                    var FibexVariationInfoElements = from FibexVariationInfoElement in FibexBusNameElement.Descendants(ns + "VARIATION-INFO")
                                                     select FibexVariationInfoElement;
                    foreach (var FibexVariationInfoElement in FibexVariationInfoElements)
                    {
                        var FibexFilePathElements = from FibexFilePathElement in FibexVariationInfoElement.Descendants(ns + "ABSOLUTE-FILE-PATH")
                                                    select FibexFilePathElement;

                        var FibexFileNameElements = from FibexFileNameElement in FibexVariationInfoElement.Descendants(ns + "COM-MATRIX-FILE-NAME")
                                                    select FibexFileNameElement;

                        // Only a VARIATION-INFO with exactly one path and exactly one file name
                        // contributes; zero or several of either are skipped without error. For
                        // example, path "C:\cfg" and name "bus.xml" give "C:\cfg\bus.xml".
                        if (FibexFilePathElements.Count() == 1 && FibexFileNameElements.Count() == 1)
                        {
                            string fullPathFile = FibexFilePathElements.First().Value + "\\" + FibexFileNameElements.First().Value;
                            // Keys must be unique: a second usable VARIATION-INFO under one
                            // BUS-SYSTEM, or two BUS-SYSTEMs with equal IDs, makes Add throw and
                            // the result false.
                            _fibexFiles.Add(attName.Value, fullPathFile);
                        }
                    }
                }

                // True when at least one BUS-SYSTEM exists, even if no file entry was found.
                retVal = FibexBusNameElements.Any();
            }
            catch (Exception)
            {

            }

            return retVal;
        }
        #endregion
    }
}
