using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.VariableClipBoardService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableClipBoardService;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.Common.VariableAccessLib;
using Xunit;

namespace BusNavigatorConfigurationAdapter.Tests
{
    [Collection("Host")]
    public class VariableClipBoardTests
    {
        private static IVariable Variable(string name) =>
            HostObject.Of<IVariable>(new { DeviceName = "Platform1", UniqueVariableName = name, RasterName = "10ms" });

        private static IDataObject Copy(VaVariableAccessManager variables, Dictionary<IBmPhysicalSignal, List<IVariable>> selection)
        {
            // The adapter's bus access manager makes a plain Windows Forms data object.
            var busAccessManager = HostObject.Of<IBusAccessManager>(new { CreateClipBoardObject = (System.Func<IDataObject>)(() => new DataObject()) });
            var service = new VariableClipBoardService(busAccessManager, variables);
            try
            {
                return service.FillClipBoardWithSignals(selection);
            }
            finally
            {
                new BusNavigatorServiceProvider().TryRemoveService(typeof(IVariableClipBoardService));
            }
        }

        [Fact]
        public void CopiedVariablesArePastedBackFromTheClipboard()
        {
            var variables = new VaVariableAccessManager();
            variables.AddVariable("Platform1", "Speed", 0.0);
            variables.AddVariable("Platform1", "Torque", 0.0);
            var selection = new Dictionary<IBmPhysicalSignal, List<IVariable>>
            {
                { HostObject.Of<IBmPhysicalSignal>(), new List<IVariable> { Variable("Speed"), Variable("Torque") } },
            };

            IList<IVaVariableInfo> pasted = null;
            var thread = new Thread(() =>
            {
                Clipboard.SetDataObject(Copy(variables, selection), true);
                pasted = variables.GetVariableInfos(Clipboard.GetDataObject());
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();

            Assert.Equal(new[] { "Speed", "Torque" }, pasted.Cast<VaVariableAccessManager.VariableInfo>().Select(info => info.VariableName));
        }

        [Fact]
        public void UnknownVariablesLeaveTheDataObjectEmpty()
        {
            var selection = new Dictionary<IBmPhysicalSignal, List<IVariable>>
            {
                { HostObject.Of<IBmPhysicalSignal>(), new List<IVariable> { Variable("Missing") } },
            };

            var data = Copy(new VaVariableAccessManager(), selection);

            Assert.Empty(data.GetFormats());
        }
    }
}
