/*
 * Keeps BnExperiment objects in an untyped ArrayList and adds typed lookup, add, remove and a bulk
 * Save that calls Save on each stored experiment in list order. Lookup by name returns the first
 * match under a case-insensitive, current-culture comparison, or null.
 */
using System;
using System.Collections;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter
{
	internal class BnExperiments : ArrayList
	{
		#region private fields
		private BnProject projectManager;
		#endregion

		#region constructor
		public BnExperiments() : base()
		{
		}
		#endregion

		#region public methods

		public BnExperiment RemoveExperiment(string ExperimentName)
		{
			// When no name matches, Item returns null and so does this method.
			BnExperiment removed_item = this.Item(ExperimentName);
			this.Remove(removed_item);
			return removed_item;
		}

		public BnExperiment AddExperiment(BnExperiment bnExperiment)
		{
			int index = this.Add(bnExperiment);
			return (BnExperiment)(this[index]);
		}

		public void Save()
		{
			foreach (BnExperiment experiment in this)
			{
				experiment.Save();
			}
		}

		#endregion

		#region public properties
		public BnExperiment Item(int index)
		{
			return (BnExperiment)(this[index]);
		}

		public BnExperiment Item(string name)
		{
			BnExperiment result = null;
			foreach (BnExperiment t in this)
			{
				if (t.Name.Equals(name, System.StringComparison.CurrentCultureIgnoreCase))
				{
					result = t;
					break;
				}
			}
			return result;
		}

		#endregion
	}

}
