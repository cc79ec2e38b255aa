/*
 * Wraps a bus message looked up by key, repeating the BusAccessManager search on every access, so
 * each property reflects whatever the search returns at that moment and falls back to "unknown"
 * when nothing matches.
 */
using System;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
	public class MessageAccessor : ItemAccessor<IBnMessage>, IMessageAccessor
	{
		public MessageAccessor(string key)
			: base(key)
		{
		}

		/// <summary>
		/// Subscribers are forwarded to the base ItemChanged event rather than kept in a separate
		/// event.
		/// </summary>
		event System.EventHandler IMessageAccessor.MessageChanged
		{
			add { this.ItemChanged += value; }
			remove { this.ItemChanged -= value; }
		}
		protected override IBnMessage ItemInternal
		{
			get { return BusAccessManager.SearchMessage(key); }
		}
		public override string ToString()
		{
			IBnMessage bnMessage = this.ItemInternal;
			if (bnMessage != null)
			{
				return bnMessage.Name;
			}
			return "unknown";
		}
		public string DisplayString
		{
			get
			{
				IBnMessage bnMessage = this.ItemInternal;
				if (bnMessage != null)
				{
					IBnCommunicationMatrix bnComMatrix = Helpers.GetFirstParent<IBnCommunicationMatrix>(bnMessage);
					string busName = bnComMatrix.Name;
					string messageName = bnMessage.Name;
					// Negative IDs drop the hex suffix; an ID of 255 gives "Bus - Msg (0xFF)".
					if (bnMessage.ID >= 0)
					{
						string messageId = "0x" + String.Format("{0:X}", bnMessage.ID);
						return busName + " - " + messageName + " (" + messageId + ")";
					}
					return busName + " - " + messageName;
				}
				return "unknown";
			}
		}
		public IBnMessage Message
		{
			get { return ItemInternal; }
		}
	}
}
