/*
 * Parses a plain-text system description into a DSSystem that holds a master Processor, slave
 * Processors and the system-wide Version, Status and SystemType. DSSystem collects processor names
 * from lines that begin with "RTP", sorts them, cuts out each processor's "[name]" section and
 * passes it to the Processor constructor; the first name in sorted order becomes the master. Both
 * constructors then read key=value pairs by turning line breaks into "=" and scanning the
 * resulting flat token array. Processor derives CAN, LIN and FlexRay configuration file names from
 * its application file, using the same suffixes the conversion event handler looks for next to a
 * trc file.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.IO;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter
{
    class SDFParser
    {
        public SDFConfiguration Parse(string sdfFilename)
        {
            return null;
        }
    }

    class SDFConfiguration
    {

    }
    /// <summary>
    /// Class representing a DS target system
    /// </summary>
    class DSSystem
    {
        /// <summary>
        /// Constructs and initializes the DSSystem object from the system description string
        /// </summary>
        /// <param name="sdfContent">the system description as string</param>
        public DSSystem(string sdfContent)
        {
            // Created up front, so Slaves is empty rather than null for a description with a
            // single processor.
            this.SlavesInternal = new Processors();

            System.Collections.Generic.List<string> processorNames = new System.Collections.Generic.List<string>();
            // Expects CR LF line breaks; with any other line ending the text stays one element,
            // and only its very start is checked for "RTP".
            string[] values = System.Text.RegularExpressions.Regex.Split(sdfContent, "\r\n");
            foreach (string x in values)
            {
                // A processor line is any line longer than three characters that starts with
                // "RTP"; the name is the text between the first and second "=", e.g. "RTP1=Alpha"
                // gives "Alpha". A matching line without "=" throws IndexOutOfRangeException.
                if ((x.Length > 3) && (x.Substring(0, 3).CompareTo("RTP") == 0))
                {
                    string pName = x.Split('=')[1];
                    processorNames.Add(pName);
                }
            }
            // Sorting decides the master: with names "Beta" and "Alpha", "Alpha" comes first and
            // becomes the master. The default string comparer is used, so the order follows the
            // current culture.
            processorNames.Sort();

            for (int i = 0; i < processorNames.Count; i++)
            {
                string pName = processorNames[i] as string;
                string executionFlag = "[" + pName + "]";

                // Splitting on "[name]" and taking element 1 yields the text after the first
                // occurrence of the header; if the header is missing there is only one element and
                // this throws IndexOutOfRangeException.
                string[] executionFlags = sdfContent.Split(new string[] { executionFlag }, StringSplitOptions.None);
                string str = executionFlags[1] as string;
                // The section ends at the next "[", which is either the next header or any bracket
                // inside a value.
                executionFlags = str.Split(new char[] { '[' }, StringSplitOptions.None);

                Processor processor = new Processor(pName, executionFlags[0]);

                // Index 0 of the sorted list is the master and every other processor goes to
                // Slaves in sorted order; with no processor lines, Master stays null.
                if (i == 0)
                {
                    this.MasterInternal = processor;
                }
                else
                {
                    this.SlavesInternal.Add(processor);
                }
            }

            // Turning each line break into "=" makes keys and values alternate, e.g.
            // "Version=1\r\nStatus=ok" becomes the tokens "Version", "1", "Status", "ok", so each
            // value is the token after its key. The scan covers the whole text, processor sections
            // included, so a later "Version" or "Status" overwrites an earlier one, and a key as
            // the last token throws IndexOutOfRangeException.
            sdfContent = sdfContent.Replace(Environment.NewLine, "=");
            values = System.Text.RegularExpressions.Regex.Split(sdfContent, "=");
            for (int i = 0; i < values.Length; i++)
            {
                string x = values[i];
                if (x.CompareTo("Version") == 0)
                {
                    this.VersionInternal = values[i + 1];
                }
                else if (x.CompareTo("Status") == 0)
                {
                    this.StatusInternal = values[i + 1];
                }
                else if (x.CompareTo("SystemType") == 0)
                {
                    // Compared case-insensitively with the enum member names; an unmatched value
                    // leaves SystemTypeInternal unchanged.
                    if (values[i + 1].Equals(DSSystemType.MultiProcessorSystem.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        this.SystemTypeInternal = DSSystemType.MultiProcessorSystem;
                    else if (values[i + 1].Equals(DSSystemType.SingleProcessorSystem.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        this.SystemTypeInternal = DSSystemType.SingleProcessorSystem;
                }
            }
        }

        /// <summary>
        /// returns the master processor.
        /// </summary>
        public Processor Master
        {
            get
            {
                return this.MasterInternal;
            }
        }

        /// <summary>
        /// returns the collection of slave processors.
        /// </summary>
        public Processors Slaves
        {
            get
            {
                return this.SlavesInternal;
            }
        }

        ArrayList ProcNames;
        /// <summary>
        /// Set only by the constructor; stays null when no processor lines were found.
        /// </summary>
        Processor MasterInternal;
        Processors SlavesInternal;
        string VersionInternal;
        string StatusInternal;
        DSSystemType SystemTypeInternal;

        /// <summary>
        /// returns the Version of the system.
        /// </summary>
        public string Version
        {
            get
            {
                return this.VersionInternal;
            }
        }

        /// <summary>
        /// returns the status of the system.
        /// </summary>
        public string Status
        {
            get
            {
                return this.StatusInternal;
            }
        }

        /// <summary>
        /// returns the system type of the system.
        /// </summary>
        public DSSystemType SystemType
        {
            get
            {
                return this.SystemTypeInternal;
            }
        }
    }

    /// <summary>
    /// Collection class for processors.
    /// </summary>
    class Processors : System.Collections.ArrayList
    {
        public Processor Item(object index)
        {
            // index must be a boxed int, so any other boxed type, such as a long, throws
            // InvalidCastException; an element that is not a Processor throws on the cast.
            return (Processor)base[(int)index];
        }
    }

    /// <summary>
    /// Class representing a processor
    /// </summary>
    class Processor
    {
        string NameInternal = System.String.Empty;
        DSProcessorType ProcessorTypeInternal;
        int ServiceIDInternal;
        string BoardNameInternal = System.String.Empty;
        string ApplicationFileInternal = System.String.Empty;
        /// <summary>
        /// These stay empty unless the section has a File or TraceFile key; they then hold bare
        /// file names with no directory.
        /// </summary>
        string CANConfigurationFileInternal = System.String.Empty;
        string LINConfigurationFileInternal = System.String.Empty;
        string FLXConfigurationFileInternal = System.String.Empty;
        DSProcessorState ProcessorStateInternal;

        /// <summary>
        /// Constructs and initializes the processor object from the processor name and it's description.
        /// </summary>
        public Processor(string name, string sdfContent)
        {
            this.NameInternal = name;

            // The same flattening as in DSSystem: the section text becomes alternating key and
            // value tokens, and a key that appears twice keeps its last value.
            sdfContent = sdfContent.Replace(Environment.NewLine, "=");
            string[] values = sdfContent.Split('=');
            for (int i = 0; i < values.Length; i++)
            {
                string x = values[i];
                if (x.CompareTo("Type") == 0)
                {
                    // Compared case-insensitively with the DSProcessorType member names; an
                    // unknown value leaves the type as it was.
                    if (values[i + 1].Equals(DSProcessorType.DS1005.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        this.ProcessorTypeInternal = DSProcessorType.DS1005;
                    else if (values[i + 1].Equals(DSProcessorType.DS1006.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        this.ProcessorTypeInternal = DSProcessorType.DS1006;
                    else if (values[i + 1].Equals(DSProcessorType.DS1401.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        this.ProcessorTypeInternal = DSProcessorType.DS1401;
                    else if (values[i + 1].Equals(DSProcessorType.DS1103.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        this.ProcessorTypeInternal = DSProcessorType.DS1103;
                    else if (values[i + 1].Equals(DSProcessorType.DS2510.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        this.ProcessorTypeInternal = DSProcessorType.DS2510;
                    else if (values[i + 1].Equals(DSProcessorType.DSRTPC.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        this.ProcessorTypeInternal = DSProcessorType.DSRTPC;
                }
                else if (x.CompareTo("State") == 0)
                {
                    if (values[i + 1].Equals(DSProcessorState.Disabled.ToString(),StringComparison.InvariantCultureIgnoreCase))
                        this.ProcessorStateInternal = DSProcessorState.Disabled;
                    else if (values[i + 1].Equals(DSProcessorState.Enabled.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        this.ProcessorStateInternal = DSProcessorState.Enabled;
                }
                else if (x.CompareTo("ServiceID") == 0)
                {
                    // A non-numeric value makes Convert.ToInt32 throw FormatException, which
                    // aborts the whole DSSystem construction.
                    this.ServiceIDInternal = Convert.ToInt32(values[i + 1]);
                }
                else if (x.CompareTo("BoardName") == 0)
                {
                    this.BoardNameInternal = values[i + 1];
                }
                else if ((x.CompareTo("File") == 0)||(x.CompareTo("TraceFile") == 0))
                {
                    // Both "File" and "TraceFile" set the application file, and if both appear the
                    // later one wins; only the file name without its directory is kept.
                    this.ApplicationFileInternal = values[i + 1];
                    this.ApplicationFileInternal = Path.GetFileName(this.ApplicationFileInternal);
                    // The type is read at this point, so Type must come before File or TraceFile
                    // in the section; otherwise the suffix choice uses whatever type was set
                    // before.
                    if (DSProcessorType.DSRTPC == this.ProcessorTypeInternal || DSProcessorType.DS2510 == this.ProcessorTypeInternal)
                    {
                        // The base name is the text before the first ".", e.g. "my.app.x86" gives
                        // "my", so the names become "my.cancfg", "my.lincfg" and "my.flxcfg".
                        this.CANConfigurationFileInternal = this.ApplicationFileInternal.Split('.')[0] + ".cancfg";
                        this.LINConfigurationFileInternal = this.ApplicationFileInternal.Split('.')[0] + ".lincfg";
                        this.FLXConfigurationFileInternal = this.ApplicationFileInternal.Split('.')[0] + ".flxcfg";
                    }
                    else // in case of ds1006, ds1005
                    {
                        // For every other type the suffixes are appended, e.g. "app.x86" gives
                        // "app_RTICANMM.cancfg", "app_RTILINMM.lincfg" and "app_FRCT.flxcfg".
                        this.CANConfigurationFileInternal = this.ApplicationFileInternal.Split('.')[0] + "_RTICANMM.cancfg";
                        this.LINConfigurationFileInternal = this.ApplicationFileInternal.Split('.')[0] + "_RTILINMM.lincfg";
                        this.FLXConfigurationFileInternal = this.ApplicationFileInternal.Split('.')[0] + "_FRCT.flxcfg";
                    }
                    
                }
            }
        }
        /// <summary>
        /// returns the processor type.
        /// </summary>
        public DSProcessorType ProcessorType
        {
            get
            {
                return this.ProcessorTypeInternal;
            }
        }
        /// <summary>
        /// returns the ServiceID.
        /// </summary>
        public int ServiceID
        {
            get
            {
                return this.ServiceIDInternal;
            }
        }
        /// <summary>
        /// returns the processor name.
        /// </summary>
        public string Name
        {
            get
            {
                return this.NameInternal;
            }
        }
        /// <summary>
        /// returns the BoardName.
        /// </summary>
        public string BoardName
        {
            get
            {
                return this.BoardNameInternal;
            }
        }
        /// <summary>
        /// returns the application executable file.
        /// </summary>
        public string ApplicationFile
        {
            get
            {
                return this.ApplicationFileInternal;
            }
        }
        /// <summary>
        /// returns the CAN Configuration File.
        /// </summary>
        public string CANConfigurationFile
        {
            get
            {
                return this.CANConfigurationFileInternal;
            }
        }
        /// <summary>
        /// returns the LIN Configuration File.
        /// </summary>
        public string LINConfigurationFile
        {
            get
            {
                return this.LINConfigurationFileInternal;
            }
        }
        /// <summary>
        /// returns the FLX Configuration File.
        /// </summary>
        public string FLXConfigurationFile
        {
            get
            {
                return this.FLXConfigurationFileInternal;
            }
        }
        /// <summary>
        /// returns the processor state.
        /// </summary>
        public DSProcessorState ProcessorState
        {
            get
            {
                return this.ProcessorStateInternal;
            }
        }
    }
}
