/*
 * Checks that the clipboard service registered with the host turns the variables of one
 * bus-manager signal into a clipboard data object, and that the model's variable access manager
 * reads the same variables back from it. Copy adds a signal to the model, maps it to variables
 * built from the given names, and passes that map to the service. The round trip runs on its own
 * STA thread because Windows Forms clipboard calls need a single-threaded apartment.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Tests.BusModel;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.VariableClipBoardService;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.Common.VariableAccessLib;
using Xunit;

namespace BusNavigatorConfigurationAdapter.Tests
{
    [Collection("Host")]
    public class VariableClipBoardTests
    {
        /// <summary>
        /// Every variable built here gets the same device Platform1 and raster 10ms, so only the
        /// name tells copied variables apart.
        /// </summary>
        private static IVariable Variable(string name) =>
            HostObject.Of<IVariable>(new { DeviceName = "Platform1", UniqueVariableName = name, RasterName = "10ms" });

        /// <summary>Copies the variables of a bus-manager signal of the model with the service Adapter.Init creates.</summary>
        private static IDataObject Copy(Model m, params string[] names)
        {
            var signal = m.AddSignal(new BmSignal { Name = "Sig2" });
            var selection = new Dictionary<IBmPhysicalSignal, List<IVariable>> { { signal, names.Select(Variable).ToList() } };
            return BusNavigatorServiceProvider.GetService<IVariableClipBoardService>().FillClipBoardWithSignals(selection);
        }

        [Fact]
        public void CopiedVariablesArePastedBackFromTheClipboard()
        {
            using (var m = new Model())
            {
                m.Variables.AddVariable("Platform1", "Speed", 0.0);
                m.Variables.AddVariable("Platform1", "Torque", 0.0);

                IList<IVaVariableInfo> pasted = null;
                var thread = new Thread(() =>
                {
                    // Passing true keeps the data on the clipboard after this thread ends, and
                    // GetDataObject then reads it back for pasting.
                    Clipboard.SetDataObject(Copy(m, "Speed", "Torque"), true);
                    pasted = m.Variables.GetVariableInfos(Clipboard.GetDataObject());
                });
                // Without STA, the Windows Forms clipboard calls throw ThreadStateException inside
                // the thread, and pasted stays null.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                // Join waits for the thread to finish, so pasted is set before the assert reads
                // it.
                thread.Join();

                Assert.Equal(new[] { "Speed", "Torque" }, pasted.Cast<VaVariableAccessManager.VariableInfo>().Select(info => info.VariableName));
            }
        }

        [Fact]
        public void UnknownVariablesLeaveTheDataObjectEmpty()
        {
            using (var m = new Model())
            {
                // "Missing" was never added to m.Variables, so the service writes no format at all
                // into the data object.
                Assert.Empty(Copy(m, "Missing").GetFormats());
            }
        }
    }
}
