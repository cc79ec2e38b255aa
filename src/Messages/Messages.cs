/*
 * Gives each warning or error condition of the module named "BusNavigatorConfigurationAdapter" its
 * own BaseMessage subclass. Each constructor passes a severity to the base constructor and then
 * assigns ModuleName, MainModuleNumber, SubModuleNumber, MessageCode and DialogFormat. Every class
 * here uses the same module name, 71 and 510, so within this file only MessageCode tells the
 * messages apart, and no two classes share a code. Constructors that take arguments pass them to
 * AddParameter only after the fields are set, in the order of their arguments.
 */
using System;

using torneTec.Common.MessageHandler;


namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Messages
{
  /// <summary>
  /// Takes no arguments, so no values are added to the message. The base constructor runs with
  /// Severity.Warning before this body assigns the identifying fields, as C# always runs the base
  /// initializer first.
  /// </summary>
  public class IDS_NO_TX_MESSAGES_AVAILABLE : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_NO_TX_MESSAGES_AVAILABLE()
      : base( Severity.Warning )
    {
      // Every class in this file assigns this exact string, so a spelling change here would make
      // this one message differ from the other classes that share 71 and 510.
      ModuleName = "BusNavigatorConfigurationAdapter";
      // 71 and 510 are assigned unchanged in every class in this file; changing them in one class
      // only would split it from the rest.
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      // 7 and 8 are the only codes below 1001 in this file. All others lie between 1001 and 1135,
      // with gaps.
      MessageCode = 7;
      // OKOnly is the dialog format of every class in this file, whatever its severity or name.
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// The only class in this file built with Severity.Error; every other class passes
  /// Severity.Warning.
  /// </summary>
  public class IDS_LINKED_FIBEX_FILE_NOT_AVAILABLE : torneTec.Common.MessageHandler.BaseMessage
  {
    /// <summary>
    /// param1 is typed Object, so any value, null included, compiles here and is handed to
    /// AddParameter as it is.
    /// </summary>
    public IDS_LINKED_FIBEX_FILE_NOT_AVAILABLE( Object param1 )
      : base( Severity.Error )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 8;
      DialogFormat = DialogFormat.OKOnly;
      // Runs last, after all identifying fields are assigned, the same order every class with
      // parameters here follows.
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// Opens the run of codes from 1001 to 1023. In that run only IDS_CANTREE_ERROR at 1004 takes an
  /// argument; the rest take none.
  /// </summary>
  public class IDS_ACTIVATEDB_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_ACTIVATEDB_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1001;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Code 1002 is skipped between the previous class and this one; no class in this file uses it.
  /// </summary>
  public class IDS_DOCMGR_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_DOCMGR_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1003;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Takes one argument, unlike its neighbours at 1003 and 1006, so callers must supply a value
  /// when creating it.
  /// </summary>
  public class IDS_CANTREE_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_CANTREE_ERROR( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1004;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// This class and IDS_GETVFSETTINGS_ERROR at 1007 are built the same way and differ only in class
  /// name and code.
  /// </summary>
  public class IDS_APPLYVFSETTINGS_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_APPLYVFSETTINGS_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1006;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  public class IDS_GETVFSETTINGS_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_GETVFSETTINGS_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1007;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// IDS_LOADINGFILTER_ERROR, IDS_DELETEFILTER_ERROR and IDS_UPDATE_FILTERDATA_ERROR all follow
  /// this parameterless Warning pattern, with codes 1008, 1009 and 1013.
  /// </summary>
  public class IDS_LOADINGFILTER_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_LOADINGFILTER_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1008;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  public class IDS_DELETEFILTER_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_DELETEFILTER_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1009;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Parameterless like its neighbours, so the message carries only its code and severity, with no
  /// detail from the caller.
  /// </summary>
  public class IDS_DBLIST_NOTFOUND_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_DBLIST_NOTFOUND_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1010;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Code 1011 sits in the unbroken stretch from 1006 to 1013.
  /// </summary>
  public class IDS_REPLAY_NOTSUPPORTED_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_REPLAY_NOTSUPPORTED_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1011;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Takes no arguments, so no value from the caller is added to this message.
  /// </summary>
  public class IDS_ERROR_INVALID_SHOWSORTING_MODE : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_ERROR_INVALID_SHOWSORTING_MODE()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1012;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// 1013 is the last code before a gap; no class in this file uses 1014.
  /// </summary>
  public class IDS_UPDATE_FILTERDATA_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_UPDATE_FILTERDATA_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1013;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Built with Severity.Warning and OKOnly like the rest.
  /// </summary>
  public class IDS_MSGBOX_DELETEFILTER : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_MSGBOX_DELETEFILTER()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1015;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Shares the same pattern as IDS_MSGBOX_DELETEFILTER one code earlier; only the class name and
  /// 1016 differ.
  /// </summary>
  public class IDS_MSGBOX_DELETEALLFILTERS : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_MSGBOX_DELETEALLFILTERS()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1016;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// This class and IDS_ERROR_READING_DATA_LOGFILE at 1018 are identical apart from name and code,
  /// so callers choose between them only by type.
  /// </summary>
  public class IDS_ERROR_WRITING_DATA_LOGFILE : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_ERROR_WRITING_DATA_LOGFILE()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1017;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  public class IDS_ERROR_READING_DATA_LOGFILE : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_ERROR_READING_DATA_LOGFILE()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1018;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// This class and IDS_XSD_FILEWITHINVALIDCONTENTS at 1020 form a pair with no parameters.
  /// </summary>
  public class IDS_XSD_NOTVALIDSCHEMA : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_XSD_NOTVALIDSCHEMA()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1019;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  public class IDS_XSD_FILEWITHINVALIDCONTENTS : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_XSD_FILEWITHINVALIDCONTENTS()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1020;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Code 1021; no argument, so no value from the caller is added.
  /// </summary>
  public class IDS_UDDB_VARINDEX_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_UDDB_VARINDEX_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1021;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  public class IDS_EXPORT_DATABASE_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_EXPORT_DATABASE_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1022;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Code 1023 ends the run that began at 1001; the next code in this file is 1037.
  /// </summary>
  public class IDS_UDDB_PARSINGDBC_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_UDDB_PARSINGDBC_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1023;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Begins the short run 1037 to 1039, in which only this class takes an argument.
  /// </summary>
  public class IDS_LAYOUT_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_LAYOUT_ERROR( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1037;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// Parameterless counterpart placed one code after IDS_LAYOUT_ERROR.
  /// </summary>
  public class IDS_LAYOUTINFOMISSING_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_LAYOUTINFOMISSING_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1038;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Code 1039 is followed in this file only by 1064, then by the run from 1103.
  /// </summary>
  public class IDS_GATEWAY_CREATION_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_GATEWAY_CREATION_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1039;
      DialogFormat = DialogFormat.OKOnly;
    }
  }


  /// <summary>
  /// 1064 stands alone; no other class here uses a code between 1040 and 1102.
  /// </summary>
  public class IDS_ERROR_INTIALIZING_LOGFILE : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_ERROR_INTIALIZING_LOGFILE()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1064;
      DialogFormat = DialogFormat.OKOnly;
    }
  }


  /// <summary>
  /// Opens the run 1103 to 1135, which has no gaps in this file. It takes one argument, added after
  /// the fields.
  /// </summary>
  public class IDS_LOGGER_START_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_LOGGER_START_ERROR( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1103;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// Takes two arguments. AddParameter gets param1 before param2, so swapping the two calls changes
  /// the order in which the values are added.
  /// </summary>
  public class IDS_LOG_FILE_CONF_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_LOG_FILE_CONF_ERROR( Object param1, Object param2 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1104;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
      AddParameter( param2 );
    }
  }

  /// <summary>
  /// Same two-argument form as IDS_LOG_FILE_CONF_ERROR one code earlier; only the class name and
  /// 1105 differ.
  /// </summary>
  public class IDS_LOG_FILE_CONFBYOTHER_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_LOG_FILE_CONFBYOTHER_ERROR( Object param1, Object param2 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1105;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
      AddParameter( param2 );
    }
  }

  /// <summary>
  /// No argument; the message carries no detail from the caller.
  /// </summary>
  public class IDS_INVALID_LOGFILE : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_INVALID_LOGFILE()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1106;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Parameterless; compare IDS_READONLY_LOGFILE at 1108, which takes one argument.
  /// </summary>
  public class IDS_READONLY_LOGFILEDIR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_READONLY_LOGFILEDIR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1107;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// One argument, added after the fields are set.
  /// </summary>
  public class IDS_READONLY_LOGFILE : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_READONLY_LOGFILE( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1108;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// This class and IDS_REPLAY_DURATION_ERROR at 1110 are the same one-argument Warning form with
  /// adjacent codes.
  /// </summary>
  public class IDS_LOGGING_DURATION_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_LOGGING_DURATION_ERROR( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1109;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  public class IDS_REPLAY_DURATION_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_REPLAY_DURATION_ERROR( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1110;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// Parameterless Warning with OKOnly, like the surrounding classes.
  /// </summary>
  public class IDS_SAVECHANGES_FILTER : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_SAVECHANGES_FILTER()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1111;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// This class and IDS_INVALID_FILTER_RESULT at 1113 take no arguments and differ only in name and
  /// code.
  /// </summary>
  public class IDS_INVALID_NODE_FILTER : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_INVALID_NODE_FILTER()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1112;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  public class IDS_INVALID_FILTER_RESULT : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_INVALID_FILTER_RESULT()
      : base( Severity.Warning)
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1113;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Starts three one-argument classes, 1114 to 1116, all built the same way.
  /// </summary>
  public class IDS_UDDB_UPDATE_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_UDDB_UPDATE_ERROR( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1114;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// One argument, given to AddParameter after the identifying fields.
  /// </summary>
  public class IDS_UDDB_UPDATE_ACTIVE_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_UDDB_UPDATE_ACTIVE_ERROR( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1115;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// Last of the three one-argument classes from 1114.
  /// </summary>
  public class IDS_UDDB_ADD_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_UDDB_ADD_ERROR( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1116;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }
  /// <summary>
  /// Takes no arguments; only the class name and 1117 separate it from its parameterless neighbour
  /// at 1118.
  /// </summary>
  public class IDS_UDDB_CANCEL_WARNING : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_UDDB_CANCEL_WARNING()
      : base( Severity.Warning)
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1117;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Parameterless, code 1118.
  /// </summary>
  public class IDS_UDDB_DBC_MESSAGENOTEXISTS : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_UDDB_DBC_MESSAGENOTEXISTS()
      : base( Severity.Warning)
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1118;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Severity here is Warning, the same as the next class; the two differ only in class name and in
  /// code, 1119 versus 1120.
  /// </summary>
  public class IDS_DBC_PARSING_WARNING : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_DBC_PARSING_WARNING( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1119;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// One argument, added after all fields are assigned.
  /// </summary>
  public class IDS_DBC_PARSING_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_DBC_PARSING_ERROR( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1120;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// Opens the run of one-argument classes from 1121 to 1124.
  /// </summary>
  public class IDS_DATABASE_ALL_MSG_CONFG : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_DATABASE_ALL_MSG_CONFG( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1121;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// One argument; code 1122.
  /// </summary>
  public class IDS_MSG_CONF_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_MSG_CONF_ERROR( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1122;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// One argument; code 1123.
  /// </summary>
  public class IDS_MSG_REMOVE_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_MSG_REMOVE_ERROR( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1123;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// Last of the one-argument run that began at 1121.
  /// </summary>
  public class IDS_DELETE_NODE_INFO : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_DELETE_NODE_INFO( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1124;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// Takes no arguments, unlike the classes just before and after it.
  /// </summary>
  public class IDS_GWLAYOUT_FILTER_EMPTY : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_GWLAYOUT_FILTER_EMPTY()
      : base( Severity.Warning)
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1125;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Two arguments, added as param1 then param2; a caller that swaps them changes which value is
  /// added first.
  /// </summary>
  public class IDS_LAYOUT_MULTIPLEMESSAGE_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_LAYOUT_MULTIPLEMESSAGE_ERROR( Object param1, Object param2 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1126;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
      AddParameter( param2 );
    }
  }

  /// <summary>
  /// Starts three parameterless classes, 1127 to 1129.
  /// </summary>
  public class IDS_REPLAY_LOGFILE_INAVLID : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_REPLAY_LOGFILE_INAVLID()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1127;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// No argument; code 1128.
  /// </summary>
  public class IDS_FILTERNAME_INAVLID : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_FILTERNAME_INAVLID()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1128;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// No argument; ends the parameterless run at 1129.
  /// </summary>
  public class IDS_FILTER_EMPTY : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_FILTER_EMPTY()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1129;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// This class and IDS_REPLAY_LOGGER_ACTIVE_ERROR at 1131 both take two arguments and add them in
  /// argument order.
  /// </summary>
  public class IDS_LOGFILE_INUSE_INFO : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_LOGFILE_INUSE_INFO( Object param1, Object param2 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1130;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
      AddParameter( param2 );
    }
  }

  /// <summary>
  /// Two arguments, added as param1 then param2.
  /// </summary>
  public class IDS_REPLAY_LOGGER_ACTIVE_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_REPLAY_LOGGER_ACTIVE_ERROR( Object param1, Object param2 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1131;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
      AddParameter( param2 );
    }
  }

  /// <summary>
  /// This class and IDS_REPLAY_UPDATE_ERROR at 1133 both take one argument.
  /// </summary>
  public class IDS_REPLAY_ADD_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_REPLAY_ADD_ERROR( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1132;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// One argument; code 1133.
  /// </summary>
  public class IDS_REPLAY_UPDATE_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_REPLAY_UPDATE_ERROR( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1133;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }

  /// <summary>
  /// Parameterless; code 1134 sits between two one-argument classes.
  /// </summary>
  public class IDS_UNEXP_INT_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_UNEXP_INT_ERROR()
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1134;
      DialogFormat = DialogFormat.OKOnly;
    }
  }

  /// <summary>
  /// Highest code in this file; a new class should take a code not yet used under 71 and 510 here,
  /// such as 1136, so codes stay distinct.
  /// </summary>
  public class IDS_REPLAY_DELETEFILE_ERROR : torneTec.Common.MessageHandler.BaseMessage
  {
    public IDS_REPLAY_DELETEFILE_ERROR( Object param1 )
      : base( Severity.Warning )
    {
      ModuleName = "BusNavigatorConfigurationAdapter";
      MainModuleNumber = 71;
      SubModuleNumber = 510;
      MessageCode = 1135;
      DialogFormat = DialogFormat.OKOnly;
      AddParameter( param1 );
    }
  }
}
