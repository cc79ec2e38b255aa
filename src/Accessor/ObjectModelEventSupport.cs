/*
 * Exposes four object-model events and raises each one through an internal method that code in the
 * same assembly calls when objects are added, deleted, restructured or have a property changed.
 */
using torneTec.BusNavigator.Accessor;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
	public class ObjectModelEventSupport : IObjectModelEventSupport
	{
		public event ObjectModelEventHandler ObjectAdded;
		public event ObjectModelEventHandler ObjectDeleted;
		public event ObjectModelEventHandler ObjectStructureChanged;
		public event ObjectModelEventHandler ObjectPropertyChanged;

		internal void OnObjectAdded(object sender, ObjectModelEventHandlerArgs args)
		{
			// The handler is copied to a local first, so an unsubscribe on another thread between
			// the null check and the call cannot cause a null reference. The other three raisers
			// use the same pattern.
			var handler = ObjectAdded;
			if (handler != null)
			{
				handler.Invoke(sender, args);
			}
		}

		internal void OnObjectDeleted(object sender, ObjectModelEventHandlerArgs args)
		{
			var handler = ObjectDeleted;
			if (handler != null)
			{
				handler.Invoke(sender, args);
			}
		}

		internal void OnObjectStructureChanged(object sender, ObjectModelEventHandlerArgs args)
		{
			var handler = ObjectStructureChanged;
			if (handler != null)
			{
				handler.Invoke(sender, args);
			}
		}

		internal void OnObjectPropertyChanged(object sender, ObjectModelEventHandlerArgs args)
		{
			var handler = ObjectPropertyChanged;
			if (handler != null)
			{
				handler.Invoke(sender, args);
			}
		}
	}
}
