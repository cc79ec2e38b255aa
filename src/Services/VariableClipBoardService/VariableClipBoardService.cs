/*
 * Builds a Windows Forms clipboard data object that holds variable descriptions for a set of bus
 * signals. FillClipBoardWithSignals asks the bus access manager for an empty clipboard object and
 * flattens every variable list from the signal map. It hands the variables to SetVariables, which
 * resolves each one to an IVaVariableInfo and lets the variable access manager write the
 * collection into the data object. The service registers itself as IVariableClipBoardService on
 * construction.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.VariableClipBoardService;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.Common.VariableAccessLib;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableClipBoardService
{
    public class VariableClipBoardService : IVariableClipBoardService
    {
        private readonly IBusAccessManager busAccessManager;
        private readonly IVaVariableAccessManager variableAccessManager;
      
        public VariableClipBoardService(IBusAccessManager busAccessManager, IVaVariableAccessManager variableAccessManager)
        {
            var busNavigatorServiceProvider = new BusNavigatorServiceProvider();
            busNavigatorServiceProvider.TryAddService(this, typeof(IVariableClipBoardService));

            this.busAccessManager = busAccessManager;
            this.variableAccessManager = variableAccessManager;
        }

        public IDataObject FillClipBoardWithSignals(Dictionary<IBmPhysicalSignal, List<IVariable>> signalAndVariables)
        {
            var physicalSignalAccessors = new List<IItemAccessor>();
            var variables = new List<IVariable>();
            var clipBoard = busAccessManager.CreateClipBoardObject();
            
            // Variables are appended in the dictionary's enumeration order and duplicates are
            // kept. An accessor is also fetched for each signal key.
            foreach (var map in signalAndVariables)
            {
                physicalSignalAccessors.Add(busAccessManager.GetAccessor(map.Key));
                foreach (var variable in map.Value)
                {
                    variables.Add(variable);
                }
            }
            
            SetVariables(clipBoard, variables);

            return clipBoard;
        }

        private void SetVariables(IDataObject clip, IEnumerable<IVariable> variables)
        {
            var newVarInfos = (IVaVariableInfos)variableAccessManager.CreateInstance(typeof(IVaVariableInfos).GUID);
            foreach (var variable in variables)
            {
                var variableInfo = GetVariableInfo(variable);
                if (variableInfo != null)
                {
                    newVarInfos.Add(variableInfo);
                }
            }

            // When no variable resolves, the data object is returned as the bus access manager
            // created it, with no variable data.
            if (newVarInfos.Count > 0)
            {
                variableAccessManager.FillDataObject(newVarInfos, clip);
            }
        }

        private IVaVariableInfo GetVariableInfo(IVariable variable)
        {
            // Returns null, so the variable is skipped, when the manager does not implement
            // IVaDeviceVariableInfoCreation. The lookup passes the device, unique variable and
            // raster names, with an empty fourth argument.
            if (variableAccessManager is IVaDeviceVariableInfoCreation creation)
            {
                return (IVaVariableInfo)creation.GetVariableInfoForDeviceName(variable.DeviceName, variable.UniqueVariableName, variable.RasterName, string.Empty);
            }

            return null;
        }
    }
}
