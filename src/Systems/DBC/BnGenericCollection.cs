/*
 * Keeps named items in an ArrayList whose names stay unique ignoring case: Add hands back an
 * existing item with the same name instead of inserting a second one, Remove unlinks and deletes
 * an item by name, and Save forwards to the items that can save themselves.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.DBC
{
    public class BnGenericCollection<T> : ArrayList where T : class, Interfaces.IDeleteable, Interfaces.INameable
    {
        public void Save()
        {
            foreach (T obj in this)
                if (obj is Interfaces.ISaveable)
                ((Interfaces.ISaveable)obj).Save();
        }
        public T Remove(string Name)
        {
            T obj = null;
            obj = Item(Name);
            if (obj != null)
            {
                base.Remove(obj);
                obj.Delete();
            }
            return obj;
        }
        public new T Add(T t)
        {
            T obj = null;
            obj = Item(t.Name);
            if (obj == null)
            {
                int index = base.Add(t);
                return (T)this[index];
            }
            return obj;
        }

        /// <summary>
        /// Scans the list in order and returns the first item whose name matches ignoring case, or
        /// null; Name itself must not be null because Equals is called on it.
        /// </summary>
        public T Item(string Name)
        {
            T obj = null;
            foreach (T tobj in this)
                if (Name.Equals(tobj.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    obj = tobj;
                    break;
                }
            return obj;
        }


    }
}
