/*
 * Keeps monitoring entries in an untyped list and finds one by whichever key the caller holds: a
 * configuration provider, a window handle, a monitoring client, or the entry's attached object.
 * Contains and Remove both use that lookup, so they match by key instead of by entry, and the
 * first match in list order wins.
 */
using torneTec.BusNavigator.Internal;
using System;
using System.Collections;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper
{
	public class MonitoringContainer : ArrayList
	{
		public MonitoringEntity this[object Item]
		{
			get
			{
				foreach (MonitoringEntity monitoringEntity in this)
				{
					if (Item is IBnMonitoringConfigurationProvider)
					{
						if ((IBnMonitoringConfigurationProvider)Item == monitoringEntity.MonitoringConfigurationProvider)
						{
							return monitoringEntity;
						}
					}
					else if (Item is IntPtr)
					{
						// IntPtr.Zero also matches the first entry whose object is not a window,
						// because Handle falls back to zero.
						if ((IntPtr)Item == monitoringEntity.Handle)
						{
							return monitoringEntity;
						}
					}
					else if (Item is IBnMonitoringClient)
					{
						if ((IBnMonitoringClient)Item == monitoringEntity.MonitoringClient)
						{
							return monitoringEntity;
						}
					}
					else if (Item == monitoringEntity.Object)
					{
						return monitoringEntity;
					}
				}
				return null;
			}
		}

		public override bool Contains(object item)
		{
			MonitoringEntity monitoringEntity = this[item];
			if (monitoringEntity != null)
			{
				return true;
			}
			return false;
		}

		public new MonitoringEntity Remove(object item)
		{
			MonitoringEntity monitoringEntity = this[item];
			if (monitoringEntity != null)
			{
				base.Remove(monitoringEntity);
			}
			return monitoringEntity;
		}
	}
}
