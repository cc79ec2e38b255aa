/*
 * Holds the data of one bus error as an IBnError: message code, severity, dialog format, message
 * parameters, a parent error, and a module name and numbers. Every property is an explicit
 * interface implementation, so the values can only be read or written through an IBnError
 * reference, not through a BusError-typed one.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ErrorMessageService
{
	using torneTec.BusNavigator.Internal;
	using torneTec.BusNavigator.Services.ErrorService;

	public class BusError : IBnError
	{
		#region Member variables
		/// <summary>
		/// Starts at -1 until a caller assigns a code. The severity and dialog format start as
		/// Error and DialogFormatOk.
		/// </summary>
		private int m_MessageCode = -1;
		private Severity m_Severity = Severity.Error;
		private DialogFormat m_DialogFormat = DialogFormat.DialogFormatOk;
		/// <summary>
		/// No default value is given, so this stays null until a caller assigns an array.
		/// </summary>
		private string[] m_MessageParameter;
		/// <summary>
		/// Links this error to another IBnError; it is null until set.
		/// </summary>
		private IBnError m_Parent;
		private string m_ModuleName = string.Empty;
		private int m_MainModuleNumber = 0;
		private int m_SubModuleNumber = 0;
		#endregion

		#region IBnError
		int IBnError.MessageCode
		{
			get { return m_MessageCode; }
			set { m_MessageCode = value; }
		}

		Severity IBnError.Severity
		{
			get { return m_Severity; }
			// The setter only assigns when the value differs, which gives the same result as a
			// plain assignment.
			set { if (value != m_Severity) { m_Severity = value; } }
		}

		DialogFormat IBnError.DialogInfo
		{
			get { return m_DialogFormat; }
			set { if (value != m_DialogFormat) { m_DialogFormat = value; } }
		}

		string[] IBnError.MessageParameter
		{
			get { return m_MessageParameter; }
			set { m_MessageParameter = value; }
		}

		IBnError IBnError.Parent
		{
			get { return m_Parent; }
			set { m_Parent = value; }
		}

		string IBnError.ModulName
		{
			get { return m_ModuleName; }
			set { m_ModuleName = value;	}
		}

		int IBnError.MainModulNumber
		{
			get { return m_MainModuleNumber; }
			set { m_MainModuleNumber = value; }

		}

		int IBnError.SubModulNumber
		{
			get { return m_SubModuleNumber; }
			set { m_SubModuleNumber = value; }
		}
		#endregion
	}
}
