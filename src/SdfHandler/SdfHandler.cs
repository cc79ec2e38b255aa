/*
 * Parses INI-like text with [section] headers and key=value lines into a System object that holds
 * a master Processor, slave Processors and the system-wide Version, Status and SystemType values.
 * System's constructor collects processor names from RTP lines and finds each name's [section]. It
 * cuts out the section body and hands it to Processor, whose constructor reads type, state,
 * service ID, board name and application file from it. Both constructors flatten the text into
 * alternating key and value tokens by turning line breaks into '=' and splitting on '='. Every
 * property is get-only and is set in the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.SdfHandler
{
    /// <summary>
    /// Holds one processor section; every value is taken from the section text in the constructor
    /// and can't change afterwards.
    /// </summary>
    public class Processor
    {
        public string Name { get; } = string.Empty;

        /// <summary>
        /// Reads the section as a flat token list in which each recognised key is followed by its
        /// value, e.g. "Type=DS1202\nState=Enabled" becomes [Type, DS1202, State, Enabled]. Key
        /// comparisons ignore case, and a key seen again overwrites the earlier value.
        /// </summary>
        public Processor(string name, string sdfContent)
        {
            this.Name = name;
            // CRLF is turned into LF first, so the next replace makes every line break a single
            // '=' and leaves no stray '\r' in the tokens.
            sdfContent = sdfContent.Replace(Environment.NewLine, "\n");
            sdfContent = sdfContent.Replace("\n", "=");
            // Trimming lets entries with spaces around the '=', such as "State = Enabled", still
            // match.
            var items = sdfContent.Split('=').Select(p => p.Trim()).ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                var key = items[i];
                // A value that matches none of the listed names leaves processorTypeInternal at
                // the enum's default value.
                if (key.Equals("Type", StringComparison.InvariantCultureIgnoreCase))
                {
                    var val = items[i + 1];
                    if (val.Equals(ProcessorType.DS1202.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.processorTypeInternal = ProcessorType.DS1202;
                    }
                    else if (val.Equals(ProcessorType.DS1203.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.processorTypeInternal = ProcessorType.DS1203;
                    }
                    else if (val.Equals(ProcessorType.DS1401.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.processorTypeInternal = ProcessorType.DS1401;
                    }
                    else if (val.Equals(ProcessorType.DS1103.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.processorTypeInternal = ProcessorType.DS1103;
                    }
                    else if (val.Equals(ProcessorType.DS2510.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.processorTypeInternal = ProcessorType.DS2510;
                    }
                    else if (val.Equals(ProcessorType.DSRTPC.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.processorTypeInternal = ProcessorType.DSRTPC;
                    }
                    else if (val.Equals(ProcessorType.DS1403.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.processorTypeInternal = ProcessorType.DS1403;
                    }
                    else if (val.Equals(ProcessorType.OFFLINE.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.processorTypeInternal = ProcessorType.OFFLINE;
                    }
                }
                else if (key.Equals("State", StringComparison.InvariantCultureIgnoreCase))
                {
                    var val = items[i + 1];
                    // Same rule for state: an unknown value keeps the default.
                    if (val.Equals(ProcessorState.Disabled.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.processorStateInternal = ProcessorState.Disabled;
                    }
                    else if(val.Equals(ProcessorState.Enabled.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.processorStateInternal = ProcessorState.Enabled;
                    }
                }
                else if (key.Equals("ServiceID", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Convert.ToInt32 throws FormatException when the token isn't a whole number,
                    // and that aborts the whole construction.
                    this.serviceIdInternal = Convert.ToInt32(items[i + 1]);
                }
                else if (key.Equals("BoardName", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.boardNameInternal = items[i + 1];
                }
                else if (key.Equals("File", StringComparison.InvariantCultureIgnoreCase) ||
                    key.Equals("TraceFile", StringComparison.InvariantCultureIgnoreCase))
                {
                    // File and TraceFile share one field, so if both appear the later one in the
                    // section wins, and the configuration file names below are rebuilt each time.
                    this.applicationFileInternal = items[i + 1];
                    // Only the bare file name is kept: "bin\demo.x86" becomes "demo.x86", and
                    // fname below becomes "demo".
                    this.applicationFileInternal = Path.GetFileName(this.applicationFileInternal);
                    string fname = Path.GetFileNameWithoutExtension(this.applicationFileInternal);
                    // The switch reads the type parsed so far, so Type must come before File in
                    // the section; otherwise the default enum value picks the branch.
                    switch (this.processorTypeInternal)
                    {
                        // OFFLINE sets only the expsw name, so the can, lin and flx names stay
                        // empty strings.
                        case ProcessorType.OFFLINE:
                            this.expswConfigurationFileInternal = fname + ".expswcfg";
                            break;

                        // For these four types each name is the base name plus an extension, e.g.
                        // demo.cancfg and demo.expswcfg.
                        case ProcessorType.DS2510:
                        case ProcessorType.DSRTPC:
                        case ProcessorType.DS1403:
                        case ProcessorType.DS1203:
                            this.canConfigurationFileInternal = fname + ".cancfg";
                            this.linConfigurationFileInternal = fname + ".lincfg";
                            this.flxConfigurationFileInternal = fname + ".flxcfg";
                            this.expswConfigurationFileInternal = fname + ".expswcfg";
                            break;

                        // All other types, including one left at the default, get suffixed names
                        // such as demo_RTICANMM.cancfg, and the expsw name is not set here.
                        default:
                            this.canConfigurationFileInternal = fname + "_RTICANMM.cancfg";
                            this.linConfigurationFileInternal = fname + "_RTILINMM.lincfg";
                            this.flxConfigurationFileInternal = fname + "_FRCT.flxcfg";
                            break;
                    }
                }
            }
        }

        private readonly string applicationFileInternal = string.Empty;

        public string ApplicationFile
        {
            get { return this.applicationFileInternal; }
        }

        private readonly string boardNameInternal = string.Empty;

        public string BoardName
        {
            get { return this.boardNameInternal; }
        }

        private readonly string canConfigurationFileInternal = string.Empty;

        public string CanConfigurationFile
        {
            get { return this.canConfigurationFileInternal; }
        }

        private readonly string flxConfigurationFileInternal = string.Empty;

        public string FlxConfigurationFile
        {
            get { return this.flxConfigurationFileInternal; }
        }

        private readonly string linConfigurationFileInternal = string.Empty;

        public string LinConfigurationFile
        {
            get { return this.linConfigurationFileInternal; }
        }

        /// <summary>
        /// Unlike the other string fields this one has no initializer, so ExpSwConfigurationFile
        /// returns null unless one of the constructor's type branches assigned it.
        /// </summary>
        private readonly string expswConfigurationFileInternal;

        public string ExpSwConfigurationFile
        {
            get { return this.expswConfigurationFileInternal; }
        }

        private readonly ProcessorState processorStateInternal;

        public ProcessorState ProcessorState
        {
            get { return this.processorStateInternal; }
        }

        private readonly ProcessorType processorTypeInternal;

        public ProcessorType ProcessorType
        {
            get { return this.processorTypeInternal; }
        }

        private readonly int serviceIdInternal;

        public int ServiceID
        {
            get { return this.serviceIdInternal; }
        }
    }

    /// <summary>
    /// Untyped list of Processor objects; Item casts both ways, so a non-int index or a
    /// non-Processor element throws InvalidCastException.
    /// </summary>
    public class Processors : ArrayList
    {
        public Processor Item(Object index)
        {
            return (Processor)this[(int)index];
        }
    }

    /// <summary>
    /// Whole-system description built from the full file text; the master and slaves are set at
    /// construction, and Slaves returns the list object itself.
    /// </summary>
    public class System
    {
        private readonly Processor masterInternal;

        public Processor Master
        {
            get { return this.masterInternal; }
        }

        private readonly Processors slavesInternal;

        public Processors Slaves
        {
            get { return this.slavesInternal; }
        }

        private readonly string statusInternal;

        public string Status
        {
            get { return this.statusInternal; }
        }

        private readonly SystemType systemTypeInternal;

        public SystemType SystemType
        {
            get
            {
                return this.systemTypeInternal;
            }
        }

        private readonly string versionInternal;

        public string Version
        {
            get
            {
                return this.versionInternal;
            }
        }

        /// <summary>
        /// Makes two passes over the text. The first builds the processor sections, and the second
        /// runs a flat key scan for Version, Status and SystemType.
        /// </summary>
        public System(string sdfContent)
        {
            this.slavesInternal = new Processors();
        
            List<string> rtpList = new List<string>();
            string[] sdfLines = Regex.Split(sdfContent.Replace(Environment.NewLine, "\n"), "\n");
            foreach (string line in sdfLines)
            {
                // A line counts only when it is longer than three characters and its first three
                // characters are RTP in any case. Its value is the text between the first and
                // second '=', e.g. "RTP0=master" gives "master".
                if ((line.Length > 3) && (line.Substring(0, 3).Equals("RTP", StringComparison.InvariantCultureIgnoreCase)))
                {
                    var rtp = line.Split('=')[1];
                    rtpList.Add(rtp);
                }
            }

            // Sorting with the default string comparer decides the roles: the name that sorts
            // first becomes the master, and every later one becomes a slave.
            rtpList.Sort();
            for (int i = 0; i < rtpList.Count; i++)
            {
                // The name goes between escaped brackets, so the pattern matches the literal
                // section header, e.g. [master], ignoring case.
                string pattern = string.Format("\\[{0}\\]", rtpList[i]);
                Match match = Regex.Match(sdfContent, pattern, RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    // The name is taken from the matched header, so its casing follows the header
                    // rather than the RTP line.
                    string processorName = match.Value;
                    processorName = processorName.Replace("[", string.Empty);
                    processorName = processorName.Replace("]", string.Empty);
                    // sdfLines is reused here. Element 1 is the text after the first matching
                    // header, and cutting it at the next '[' leaves only that section's body.
                    sdfLines = Regex.Split(sdfContent, pattern, RegexOptions.IgnoreCase);
                    sdfLines = sdfLines[1].Split('[');
                    Processor processor = new Processor(processorName, sdfLines[0]);
                    // A name whose header isn't found is skipped; if that happens to the first
                    // sorted name, Master stays null while later names still become slaves.
                    if (i == 0)
                    {
                        this.masterInternal = processor;
                    }
                    else
                    {
                        this.slavesInternal.Add(processor);
                    }
                }
            }

            sdfContent = sdfContent.Replace(Environment.NewLine, "\n");
            sdfContent = sdfContent.Replace("\n", "=");
            // Uses the same token layout as Processor, but these tokens are not trimmed, so keys
            // and values must sit directly against the '='.
            sdfLines = sdfContent.Split('=');

            // The whole text is scanned, processor sections included, so the last Version, Status
            // or SystemType key anywhere in the file wins.
            for (int i = 0; i < sdfLines.Length; i++)
            {
                string key = sdfLines[i];

                if (key.Equals("Version", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.versionInternal = sdfLines[i + 1];
                }
                else if (key.Equals("Status", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.statusInternal = sdfLines[i + 1];
                }
                else if (key.Equals("SystemType", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A SystemType value matching neither name leaves the enum's default.
                    if (sdfLines[i + 1].Equals(SystemType.MultiProcessorSystem.ToString(),
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.systemTypeInternal = SystemType.MultiProcessorSystem;
                    }
                    else if (sdfLines[i + 1].Equals(SystemType.SingleProcessorSystem.ToString(),
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.systemTypeInternal = SystemType.SingleProcessorSystem;
                    }
                }
            }
        }
    }
}
