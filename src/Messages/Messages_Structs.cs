using System;
using torneTec.Common.MessageHandler;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Messages
{
    /// <summary>
    /// <c>Message for IDS_IDS_ERROR_CLOSING_MONITORING_VIEW</c> (non static information) 
    /// <para>Message Type: torneTec.Common.MessageHandler.Severity.Error</para>
    /// <para>Maint Module Number: 71</para>
    /// <para>Sub Module Number: 510</para>
    /// <para>Message Number: 2</para>
    /// <para>DialogFormat: 1</para>
    /// <para>Text {0}</para>
    /// <para>Parameter</para>
    /// <para>System.Object param1</para>
    /// </summary>
    public class IDS_ERROR_CLOSING_MONITORING_VIEW : torneTec.Common.MessageHandler.BaseMessage
    {
        /// <summary>
        /// Message with code 2 of module 71, sub-module 510, shown in the Old dialog format; the
        /// single argument fills the {0} placeholder of the text.
        /// </summary>
        public IDS_ERROR_CLOSING_MONITORING_VIEW(System.Object param1) : base(torneTec.Common.MessageHandler.Severity.Error)
        {
             
            base.ModuleName = "BusNavigatorConfigurationAdapter";
            base.MainModuleNumber = 71;
            base.SubModuleNumber = 510;
            base.MessageCode = 2;
            // Codes 2 and 4 use the Old dialog format, while code 3 uses MessageLink, so the
            // format is not uniform across this module's messages.
            base.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Old;
            // The parameter is added after all identifying fields are set; it is the only
            // argument, matching the single {0} placeholder.
            base.AddParameter(param1);
        }
   }
    /// <summary>
    /// <c>Message for IDS_IDS_FILE_ACCESS_DENIED</c> (non static information) 
    /// <para>Message Type: torneTec.Common.MessageHandler.Severity.Error</para>
    /// <para>Maint Module Number: 71</para>
    /// <para>Sub Module Number: 510</para>
    /// <para>Message Number: 3</para>
    /// <para>DialogFormat: 3</para>
    /// <para>Text {0}</para>
    /// <para>Parameter</para>
    /// <para>System.String param1</para>
    /// </summary>
    public class IDS_FILE_ACCESS_DENIED : torneTec.Common.MessageHandler.BaseMessage
    {
        /// <summary>
        /// Message with code 3; unlike its neighbours it takes a string argument, not an object.
        /// </summary>
        public IDS_FILE_ACCESS_DENIED(System.String param1) : base(torneTec.Common.MessageHandler.Severity.Error)
        {
             
            base.ModuleName = "BusNavigatorConfigurationAdapter";
            base.MainModuleNumber = 71;
            base.SubModuleNumber = 510;
            // Module 71, sub-module 510 and message code together identify the message, so each
            // class in this module needs a distinct code.
            base.MessageCode = 3;
            base.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.MessageLink;
            base.AddParameter(param1);
        }
   }
    /// <summary>
    /// <c>Message for IDS_IDS_ERROR_INVALID_CANCFG_FILE</c> (non static information) 
    /// <para>Message Type: torneTec.Common.MessageHandler.Severity.Error</para>
    /// <para>Maint Module Number: 71</para>
    /// <para>Sub Module Number: 510</para>
    /// <para>Message Number: 4</para>
    /// <para>DialogFormat: 1</para>
    /// <para>Text {0}</para>
    /// <para>Parameter</para>
    /// <para>System.Object param1</para>
    /// </summary>
    public class IDS_ERROR_INVALID_CANCFG_FILE : torneTec.Common.MessageHandler.BaseMessage
    {
        /// <summary>
        /// Message with code 4, built the same way as code 2 apart from the code itself.
        /// </summary>
        public IDS_ERROR_INVALID_CANCFG_FILE(System.Object param1) : base(torneTec.Common.MessageHandler.Severity.Error)
        {
             
            base.ModuleName = "BusNavigatorConfigurationAdapter";
            base.MainModuleNumber = 71;
            base.SubModuleNumber = 510;
            base.MessageCode = 4;
            base.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Old;
            base.AddParameter(param1);
        }
   }
}
