/*
 * Declares a catalogue of warning messages for the BusNavigatorConfigurationAdapter module, with
 * one BaseMessage subclass per condition. Each constructor passes Severity.Warning to the base
 * constructor. It then sets the same module name, main module number 71, submodule number 510 and
 * MessageBox dialog format as every other class here, differing only in its MessageCode and in the
 * arguments it forwards. Arguments go to AddParameter in the order the constructor declares them,
 * so swapping two arguments changes which value is recorded first. Codes fall in 1136 to 1166 and
 * 2000 to 2021, and no two classes share one.
 */
using System;
using System.Xml.Serialization;
using torneTec.Common.MessageHandler;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Messages
{
    /// <summary>
    /// Warning with code 1136 and no parameters; for every parameterless class below, the only
    /// thing a caller chooses is which class to create.
    /// </summary>
    public class IDS_REPLAY_INIT_ERROR : BaseMessage
    {
        /// <summary>
        /// Severity.Warning is handed to the BaseMessage constructor, which runs before this body,
        /// so the identity fields below are assigned after the base part of the object has been
        /// built.
        /// </summary>
        public IDS_REPLAY_INIT_ERROR() : base(Severity.Warning)
        {
            // The module name, 71 and 510 are written out literally in every constructor of this
            // file; changing one of them means editing each class, because no shared constant or
            // helper sets them.
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            // 1136 is the lowest code here; with module 71 and submodule 510 identical everywhere,
            // this value alone tells this warning apart from its siblings.
            MessageCode = 1136;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    /// <summary>
    /// Code 1137 with one parameter typed object, so any value can be passed without conversion at
    /// the call site.
    /// </summary>
    public class IDS_REPLAY_PARSE_ERROR : BaseMessage
    {
        public IDS_REPLAY_PARSE_ERROR(object param1) : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1137;
            DialogFormat = DialogFormat.MessageBox;
            // Traced: new IDS_REPLAY_PARSE_ERROR(x) sets code 1137 and then adds x as its single
            // parameter.
            AddParameter(param1);
        }
    }
    public class IDS_REPLAY_REMOVE_RUNNING_ERROR : BaseMessage
    {
        /// <summary>
        /// The base call sits on its own line here, but it is the same call as the single-line form
        /// used by IDS_REPLAY_INIT_ERROR.
        /// </summary>
        public IDS_REPLAY_REMOVE_RUNNING_ERROR()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            // Code 1138; the next class uses 1140, so no class in this file takes 1139.
            MessageCode = 1138;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    /// <summary>
    /// Code 1140, parameterless; because the codes are not strictly consecutive, a new message
    /// needs its code checked against every existing one, not just the last.
    /// </summary>
    public class IDS_REPLAY_REMOVE_UNEXP_ERROR : BaseMessage
    {
        public IDS_REPLAY_REMOVE_UNEXP_ERROR()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1140;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    /// <summary>
    /// Code 1141, parameterless.
    /// </summary>
    public class IDS_REPLAY_UNEXP_ERROR : BaseMessage
    {
        public IDS_REPLAY_UNEXP_ERROR()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1141;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    /// <summary>
    /// Code 1142, parameterless.
    /// </summary>
    public class IDS_MONITORFILTER_EDIT_WARNING : BaseMessage
    {
        public IDS_MONITORFILTER_EDIT_WARNING()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1142;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    /// <summary>
    /// Takes two object parameters and adds them in declared order: new IDS_MESSSAGEID_ERROR(a, b)
    /// yields code 1143 with a first and b second. Reordering either the constructor arguments or
    /// the AddParameter calls changes what each position holds.
    /// </summary>
    public class IDS_MESSSAGEID_ERROR : BaseMessage
    {
        public IDS_MESSSAGEID_ERROR(object param1, object param2) : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1143;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(param1);
            AddParameter(param2);
        }
    }
    /// <summary>
    /// Code 1144 with one parameter typed string rather than object, so a caller holding a
    /// non-string value must convert it before constructing this message.
    /// </summary>
    public class IDS_FILTER_REMOVE_ERROR : BaseMessage
    {
        public IDS_FILTER_REMOVE_ERROR(string param1) : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1144;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(param1);
        }
    }
    /// <summary>
    /// Code 1145, parameterless.
    /// </summary>
    public class IDS_ACTIVATION_MESSAGE_NOT_SUPPORTED_ERROR : BaseMessage
    {
        public IDS_ACTIVATION_MESSAGE_NOT_SUPPORTED_ERROR()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1145;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    /// <summary>
    /// This and the next seven classes, codes 1146 through 1153, are all parameterless and differ
    /// from one another only in MessageCode.
    /// </summary>
    public class IDS_UDDB_NAME_ERROR : BaseMessage
    {
        public IDS_UDDB_NAME_ERROR()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1146;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    public class IDS_CANMON_SYNCWITHANIMATION_WARN : BaseMessage
    {
        public IDS_CANMON_SYNCWITHANIMATION_WARN()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1147;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    /// <summary>
    /// Code 1148; it sets the same five identity fields, in the same order, as
    /// IDS_REPLAY_INIT_ERROR.
    /// </summary>
    public class IDS_MONITOR_NAME_ERROR : BaseMessage
    {
        public IDS_MONITOR_NAME_ERROR()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1148;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    public class IDS_LOGGER_NAME_ERROR : BaseMessage
    {
        public IDS_LOGGER_NAME_ERROR()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1149;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    public class IDS_REPLAY_NAME_ERROR : BaseMessage
    {
        public IDS_REPLAY_NAME_ERROR()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1150;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    /// <summary>
    /// Code 1151, parameterless.
    /// </summary>
    public class IDS_OPEN_MULTIPLE_LAYOUTS_WARN : BaseMessage
    {
        public IDS_OPEN_MULTIPLE_LAYOUTS_WARN()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1151;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    /// <summary>
    /// Code 1152, parameterless.
    /// </summary>
    public class IDS_REPLAY_CSVEMPTY : BaseMessage
    {
        public IDS_REPLAY_CSVEMPTY()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1152;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    public class IDS_REPLAY_CSVMULTISESSION : BaseMessage
    {
        public IDS_REPLAY_CSVMULTISESSION()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1153;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    /// <summary>
    /// Code 1154 with a single string parameter, added after the identity fields.
    /// </summary>
    public class IDS_REPLAY_PYTHONEXP : BaseMessage
    {
        public IDS_REPLAY_PYTHONEXP(string param1) : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1154;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(param1);
        }
    }
    /// <summary>
    /// Two string parameters stored in declared order under code 1155: new
    /// IDS_REPLAY_ACTIVATE_ERROR("p", "q") leaves "p" first and "q" second.
    /// </summary>
    public class IDS_REPLAY_ACTIVATE_ERROR : BaseMessage
    {
        public IDS_REPLAY_ACTIVATE_ERROR(string param1, string param2) : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1155;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(param1);
            AddParameter(param2);
        }
    }
    /// <summary>
    /// Code 1156; its one parameter is a string, so any numeric value must be formatted by the
    /// caller before it is passed.
    /// </summary>
    public class IDS_SAMPLESTEPSIZE : BaseMessage
    {
        public IDS_SAMPLESTEPSIZE(string param1) : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1156;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(param1);
        }
    }
    /// <summary>
    /// Code 1157 with two string parameters in declared order, the same shape as
    /// IDS_REPLAY_ACTIVATE_ERROR.
    /// </summary>
    public class IDS_CANCFGPARSE_ERROR : BaseMessage
    {
        public IDS_CANCFGPARSE_ERROR(string param1, string param2) : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1157;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(param1);
            AddParameter(param2);
        }
    }
    /// <summary>
    /// This and the next three classes, codes 1158 to 1161, each take exactly one parameter; 1158,
    /// 1159 and 1161 accept object, while 1160 requires a string.
    /// </summary>
    public class IDS_REPLAY_MATTXTFILENOTFOUND : BaseMessage
    {
        public IDS_REPLAY_MATTXTFILENOTFOUND(object param1)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1158;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(param1);
        }
    }
    public class IDS_REPLAY_MATTXTFILEINVALID : BaseMessage
    {
        public IDS_REPLAY_MATTXTFILEINVALID(object param1)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1159;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(param1);
        }
    }
    /// <summary>
    /// Code 1160, the only one of the four single-parameter classes in this run whose argument is
    /// typed string.
    /// </summary>
    public class IDS_REPLAY_ASCINVALIDFORMAT : BaseMessage
    {
        public IDS_REPLAY_ASCINVALIDFORMAT(string param1)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1160;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(param1);
        }
    }
    public class IDS_REPLAY_INVALIDRTTVERSION : BaseMessage
    {
        public IDS_REPLAY_INVALIDRTTVERSION(object param1)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1161;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(param1);
        }
    }
    /// <summary>
    /// Code 1162 with one object parameter.
    /// </summary>
    public class IDS_UDDB_REMOVE_ACTIVE_ERROR : BaseMessage
    {
        public IDS_UDDB_REMOVE_ACTIVE_ERROR(object param1)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1162;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(param1);
        }
    }
    /// <summary>
    /// This class and the next two, codes 1163 to 1165, are parameterless.
    /// </summary>
    public class IDS_UDDB_MODIFICATIONS_NOT_ALLOWED : BaseMessage
    {
        public IDS_UDDB_MODIFICATIONS_NOT_ALLOWED()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1163;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    public class IDS_UDDB_NO_UNUSED_FREERAWMESSAGES : BaseMessage
    {
        public IDS_UDDB_NO_UNUSED_FREERAWMESSAGES()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1164;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    public class IDS_MODIFICATIONS_NOT_ALLOWED_DUE_ONLINE : BaseMessage
    {
        public IDS_MODIFICATIONS_NOT_ALLOWED_DUE_ONLINE()
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1165;
            DialogFormat = DialogFormat.MessageBox;
        }
    }
    /// <summary>
    /// Code 1166, the last of the 11xx codes, with one string parameter that is forwarded unchanged
    /// to AddParameter.
    /// </summary>
    public class IDS_ERROR_DURING_FIBEX_IMPORT : BaseMessage
    {

        public IDS_ERROR_DURING_FIBEX_IMPORT(string ValidationError) : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 1166;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(ValidationError);
        }
    }
    /// <summary>
    /// This and the next five classes, codes 2000 to 2005, each take one object parameter named
    /// LoggerName and add it as their only parameter.
    /// </summary>
    public class IDS_LOGGER_START_UNRECOGNIZED_LOGFILEFORMAT : BaseMessage
    {
        public IDS_LOGGER_START_UNRECOGNIZED_LOGFILEFORMAT(object LoggerName)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            // 2000 follows 1166 directly in this file, so a new message needs a code checked
            // against both ranges in use.
            MessageCode = 2000;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(LoggerName);
        }
    }
    public class IDS_LOGGER_START_LOGFILE_BUSSYSTEM_MISMATCH : BaseMessage
    {
        public IDS_LOGGER_START_LOGFILE_BUSSYSTEM_MISMATCH(object LoggerName)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2001;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(LoggerName);
        }
    }
    public class IDS_LOGGER_START_LOGFILE_APPEND_VERSION_20_REQUIRED : BaseMessage
    {
        public IDS_LOGGER_START_LOGFILE_APPEND_VERSION_20_REQUIRED(object LoggerName)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2002;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(LoggerName);
        }
    }
    public class IDS_LOGGER_START_LOGFILE_IS_READONLY : BaseMessage
    {
        public IDS_LOGGER_START_LOGFILE_IS_READONLY(object LoggerName)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2003;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(LoggerName);
        }
    }
    public class IDS_LOGGER_START_CANNOT_OPEN_WRITE_STREAM : BaseMessage
    {
        public IDS_LOGGER_START_CANNOT_OPEN_WRITE_STREAM(object LoggerName)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2004;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(LoggerName);
        }
    }
    /// <summary>
    /// Code 2005, the last of the LoggerName classes; the next class continues at 2010.
    /// </summary>
    public class IDS_LOGGER_START_INTERNAL_ERROR : BaseMessage
    {
        public IDS_LOGGER_START_INTERNAL_ERROR(object LoggerName)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2005;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(LoggerName);
        }
    }
    /// <summary>
    /// This and the next five classes, codes 2010 to 2015, each take one object parameter named
    /// LogFileFullPath and add it as their only parameter.
    /// </summary>
    public class IDS_LOGFILE_LOAD_NO_CONTROLLER : BaseMessage
    {
        public IDS_LOGFILE_LOAD_NO_CONTROLLER(object LogFileFullPath)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2010;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(LogFileFullPath);
        }
    }
    public class IDS_LOGFILE_LOAD_FILE_NOT_FOUND : BaseMessage
    {
        public IDS_LOGFILE_LOAD_FILE_NOT_FOUND(object LogFileFullPath)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2011;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(LogFileFullPath);
        }
    }
    public class IDS_LOGFILE_LOAD_UNRECOGNIZED_LOGFILEFORMAT : BaseMessage
    {
        public IDS_LOGFILE_LOAD_UNRECOGNIZED_LOGFILEFORMAT(object LogFileFullPath)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2012;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(LogFileFullPath);
        }
    }
    public class IDS_LOGFILE_LOAD_BUSSYSTEM_MISMATCH : BaseMessage
    {
        public IDS_LOGFILE_LOAD_BUSSYSTEM_MISMATCH(object LogFileFullPath)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2013;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(LogFileFullPath);
        }
    }
    public class IDS_LOGFILE_LOAD_EMPTY_LOGFILE : BaseMessage
    {
        public IDS_LOGFILE_LOAD_EMPTY_LOGFILE(object LogFileFullPath)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2014;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(LogFileFullPath);
        }
    }
    /// <summary>
    /// Code 2015, the last of the LogFileFullPath classes.
    /// </summary>
    public class IDS_LOGFILE_LOAD_INTERNAL_ERROR : BaseMessage
    {
        public IDS_LOGFILE_LOAD_INTERNAL_ERROR(object LogFileFullPath)
            : base(Severity.Warning)
        {
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2015;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(LogFileFullPath);
        }
    }
    /// <summary>
    /// Message for serialization error. Reason is delivered as parameter.
    /// </summary>
    public class IDS_ERROR_CANCFG_DESERIALIZATION : BaseMessage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filename">Name of xml file, in which error occured.</param>
        /// <param name="Reason">Extended message with, reason of error.</param>
        public IDS_ERROR_CANCFG_DESERIALIZATION(string filename,  string Reason)
            : base(Severity.Warning)
        {

            // Code 2016 carries two parameters, filename first and Reason second; the CANCFG,
            // LINCFG and FLXCFG classes share this exact layout with codes 2016, 2017 and 2018.
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2016;
            DialogFormat = DialogFormat.MessageBox;
            // Traced: new IDS_ERROR_CANCFG_DESERIALIZATION("a.xml", "r") adds "a.xml" and then
            // "r", so the file name precedes the reason.
            AddParameter(filename);
            AddParameter(Reason);
        }
    }
    /// <summary>
    /// Message for serialization error. Reason is delivered as parameter.
    /// </summary>
    public class IDS_ERROR_LINCFG_DESERIALIZATION : BaseMessage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filename">Name of xml file, in which error occured.</param>
        /// <param name="Reason">Extended message with, reason of error.</param>
        public IDS_ERROR_LINCFG_DESERIALIZATION(string filename, string Reason)
            : base(Severity.Warning)
        {

            // Same body as the CANCFG class apart from MessageCode 2017.
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2017;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(filename);
            AddParameter(Reason);
        }
    }
    /// <summary>
    /// Message for serialization error. Reason is delivered as parameter.
    /// </summary>
    public class IDS_ERROR_FLXCFG_DESERIALIZATION : BaseMessage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filename">Name of xml file, in which error occured.</param>
        /// <param name="Reason">Extended message with, reason of error.</param>
        public IDS_ERROR_FLXCFG_DESERIALIZATION(string filename, string Reason)
            : base(Severity.Warning)
        {

            // Same body as the CANCFG class apart from MessageCode 2018.
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2018;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(filename);
            AddParameter(Reason);
        }
    }
    /// <summary>
    /// Message for serialization error. Reason is delivered as parameter.
    /// </summary>
    public class IDS_ERROR_BNVSETTINGS_DESERIALIZATION : BaseMessage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ItemName">Name of the bnvsettings item, on which error occured.</param>
        /// <param name="Reason">Extended message with, reason of error.</param>
        public IDS_ERROR_BNVSETTINGS_DESERIALIZATION(string ItemName, string Reason)
            : base(Severity.Warning)
        {

            // Code 2019; the first parameter is an item name rather than a file name, but it takes
            // the same first position that filename holds in the three classes above.
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2019;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(ItemName);
            AddParameter(Reason);
        }
    }
    /// <summary>
    /// Message for serialization error. Reason is delivered as parameter.
    /// </summary>
    public class IDS_ERROR_BNVSETTINGS_SERIALIZATION : BaseMessage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="itemType">Type of item, e.g. CANMonitor.</param>
        /// <param name="itemName">Name of the bnvsettings item, on which error occured.</param>
        public IDS_ERROR_BNVSETTINGS_SERIALIZATION(string itemType, string itemName)
            : base(Severity.Warning)
        {

            // Code 2020; unlike the deserialization messages above, neither parameter is a reason
            // text.
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2020;
            DialogFormat = DialogFormat.MessageBox;
            // The item type is added before the item name, so the name lands in second position,
            // whereas in IDS_ERROR_BNVSETTINGS_DESERIALIZATION the name is added first.
            AddParameter(itemType);
            AddParameter(itemName);
            
        }
    }
    /// <summary>
    /// Message for serialization error of the common section in the bnvsettings-file. Reason is delivered as parameter.
    /// </summary>
    public class IDS_ERROR_COMMON_BNVSETTINGS_SERIALIZATION : BaseMessage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="reason">Extended message with, reason of error.</param>
        public IDS_ERROR_COMMON_BNVSETTINGS_SERIALIZATION(string reason) : base(Severity.Warning)
        {
            // Code 2021 is the highest in this file, and this is the only class from 2016 to 2021
            // that takes a single parameter.
            ModuleName = "BusNavigatorConfigurationAdapter";
            MainModuleNumber = 71;
            SubModuleNumber = 510;
            MessageCode = 2021;
            DialogFormat = DialogFormat.MessageBox;
            AddParameter(reason);
        }
    }

}
