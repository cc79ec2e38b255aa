// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationDocument: the bus configuration document's classes and helpers.
using System.Reflection;
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.BusNavigator.BusConfigurationDocument
{
    /// <summary>A CAN communication matrix of the document: holds what it is given.</summary>
    public partial class CANCommunicationMatrix : IBnCommunicationMatrix, ICommunicationMatrixInternal
    {
        public string Name { get; set; }
        public object Parent { get; set; }
        public DataBaseType DataBaseType { get; set; }
        public string TRCPrefixGlobalPath { get; set; }
    }

    /// <summary>A variable of a bus object, addressed by its trace path.</summary>
    public partial class Variable
    {
        public Variable(string name, object bnObject)
        {
        }

        public string TrcPath { get; set; }
    }

    public static partial class ConfigurationHelper
    {
        /// <summary>The nearest object of type T up the Parent chain (the object itself excluded), or null.</summary>
        public static T GetParent<T>(this object bnObject) where T : class
        {
            object current = ParentOf(bnObject);
            while (current != null && !(current is T))
            {
                current = ParentOf(current);
            }
            return current as T;
        }

        private static object ParentOf(object bnObject) =>
            bnObject?.GetType().GetProperty("Parent", BindingFlags.Public | BindingFlags.Instance)?.GetValue(bnObject);
    }
}
