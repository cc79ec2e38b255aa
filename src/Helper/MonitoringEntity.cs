/*
 * Holds a monitoring configuration provider, a monitoring client and an attached object as one
 * read-only record, the entry type that MonitoringContainer searches by any of these.
 */
using torneTec.BusNavigator.Internal;
using System;
using System.Windows.Forms;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper
{
	public class MonitoringEntity
	{
		private IBnMonitoringConfigurationProvider monitoringConfigurationProvider;

		private IBnMonitoringClient monitoringClient;

		private object obj;

		public MonitoringEntity(IBnMonitoringConfigurationProvider item, IBnMonitoringClient monitoringClient, object obj)
		{
			this.monitoringClient = monitoringClient;
			monitoringConfigurationProvider = item;
			this.obj = obj;
		}

		public IBnMonitoringConfigurationProvider MonitoringConfigurationProvider
		{
			get
			{
				return monitoringConfigurationProvider;
			}
		}

		public IBnMonitoringClient MonitoringClient
		{
			get
			{
				return monitoringClient;
			}
		}

		public object Object
		{
			get
			{
				return obj;
			}
		}

		/// <summary>
		/// Worked out on each read: the window handle when the object implements IWin32Window,
		/// otherwise IntPtr.Zero, including when the object is null.
		/// </summary>
		public IntPtr Handle
		{
			get
			{
				if (obj is IWin32Window)
				{
					return ((IWin32Window)obj).Handle;
				}
				return IntPtr.Zero;
			}
		}
	}
}
