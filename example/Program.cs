/*
 * Drives the bus configuration adapter from the console through one whole session as a host would.
 * It checks the two arguments, registers host services, then raises the sequence steps for project
 * load, experiment load, platform add and variable description add in that order. It then prints
 * what the bus configuration managers were asked to load or update, the variable descriptions the
 * adapter registered and the monitoring settings, and after each later step (save, close
 * experiment, close project, deinitialize) it reports any new manager calls. Interfaces without a
 * concrete class here are answered by Host, a RealProxy that serves members from an anonymous
 * object, so lambdas in Run can share state such as the vmPlatforms dictionary. Exit codes are 0
 * on success, 1 for an unreadable file, 2 for bad usage and 3 for any exception during the
 * session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using torneTec.BusNavigator.BusConfigurationManager;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter;
using torneTec.BusNavigator.Internal.Options;
using torneTec.BusNavigator.Services.ConfigurationService;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.FrameComponent;
using torneTec.Common.Help;
using torneTec.Common.PlatformServices;
using torneTec.Common.InterfaceDefinitions;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.ControlDesk.ProgressBar;
using torneTec.ControlDesk.VariablesManagementInterfaces;
using torneTec.ControlDesk.VariablesManagementInterfaces.Model;
using torneTec.ControlDeskSequenceController;
using torneTec.ControlDeskSequenceController.Enums;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.GlobalStateManagerInternalLib5;
using torneTec.ProjectExperimentInternalLib5;
using BusType = torneTec.ToolAutomation.ControlDeskNG.BusType;
using HostServices = torneTec.Common.ServiceProvider.ServiceProvider;

namespace HostExample
{
    /// <summary>
    /// Plays the host's part: starts the adapter through AdaptersManager, opens a project and an experiment, adds one
    /// platform with one bus description file, prints what the adapter did, then saves, closes and shuts down.
    /// Usage: HostExample KIND FILE (KIND: dbc, ldf, ethernet, sp, scalexio; sp and scalexio take an .sdf).
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Maps the lower-cased KIND argument to two things: the platform type the added platform
        /// reports, and the bus type whose monitoring settings are printed. Only these five keys
        /// are accepted, and sp and scalexio both print CAN monitoring settings.
        /// </summary>
        private static readonly Dictionary<string, (PfmPlatformType Platform, BusType Bus)> Kinds = new Dictionary<string, (PfmPlatformType, BusType)>
        {
            ["dbc"] = (PfmPlatformType.BusTools4dbcEsy, BusType.CAN),
            ["ldf"] = (PfmPlatformType.BusTools4fiberopticLinEsy, BusType.LIN),
            ["ethernet"] = (PfmPlatformType.BusTools4ethernetEthEsy, BusType.ETH),
            ["sp"] = (PfmPlatformType.SimulatorPro, BusType.CAN),
            ["scalexio"] = (PfmPlatformType.Scalexio, BusType.CAN),
        };

        private static int Main(string[] args)
        {
            // The length test short-circuits, so args[0] is read only when there are exactly two
            // arguments. The kind is lowered first, so "DBC" is accepted as "dbc".
            if (args.Length != 2 || !Kinds.ContainsKey(args[0].ToLowerInvariant()))
            {
                Console.Error.WriteLine("usage: HostExample dbc|ldf|ethernet|sp|scalexio FILE" + (args.Length > 0 ? " (unknown kind '" + args[0] + "')" : string.Empty));
                return 2;
            }

            string file;
            try
            {
                file = Path.GetFullPath(args[1]);
                // Reads the whole file only to prove that the path resolves and is readable, and
                // the bytes are discarded. A missing file or denied access therefore exits with 1
                // before any host object is built.
                File.ReadAllBytes(file);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("cannot read '" + args[1] + "': " + e.Message);
                return 1;
            }

            try
            {
                // The kind is lowered again because the Kinds keys are lower case. Any exception
                // from the whole session, cleanup included, becomes exit code 3 and is printed as
                // its type name and message only.
                Run(args[0].ToLowerInvariant(), file);
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("failed: " + e.GetType().Name + ": " + e.Message);
                return 3;
            }
        }

        private static void Run(string kind, string file)
        {
            var (platformType, busType) = Kinds[kind];
            // The platform name is the upper-cased kind plus "1", e.g. "ldf" gives "LDF1".
            string platformName = kind.ToUpperInvariant() + "1";
            // The description takes the file name without its folder, e.g. "/data/body.dbc" gives
            // "body.dbc".
            string descriptionName = Path.GetFileName(file);

            // The host's objects the adapter looks up.
            var controller = new SequenceController();
            var platformAccess = new ExperimentPlatformAccess();
            var projectManager = new ProjectManager();
            // Each run gets its own storage folder under the temp path, named with a hyphen-free
            // GUID; Run deletes it as its last step.
            var experiment = new Experiment { Name = "Exp1", DisplayName = "Exp1", StoragePath = Path.Combine(Path.GetTempPath(), "HostExample-" + Guid.NewGuid().ToString("N")) };
            // Shared by the two lambdas of the active experiment below and filled only once the
            // description is built. Because the lambdas read it at call time, the platform added
            // later is still found.
            var vmPlatforms = new Dictionary<string, IVmPlatform>();
            var host = new HostServices();
            host.AddService(typeof(IHelpDesk), new HelpDesk());
            host.AddService(typeof(IApplication), Host.Of<IApplication>(new { Name = "HostExample", Version = "1.0" }));
            // The active experiment answers two lookups from vmPlatforms. The first returns the id
            // of the platform that has a description whose VarDescWrapper is the same reference as
            // the argument, or null if none does. The second returns the first description's
            // wrapper for a known platform id, or null for an unknown one.
            host.AddService(typeof(IVariablesManagement), Host.Of<IVariablesManagement>(new { ActiveExperiment = Host.Of<IVmExperiment>(new
            {
                Platforms = vmPlatforms,
                GetPlatformIdOfVariableDescription = (Func<object[], object>)(a => vmPlatforms.Values.FirstOrDefault(p => p.VariableDescriptions.Values.Any(d => d.VarDescWrapper == a[0]))?.Id),
                GetActiveLegacyVariableDescriptionOfPlatform = (Func<object[], object>)(a => vmPlatforms.TryGetValue((string)a[0], out var p) ? p.VariableDescriptions.Values.First().VarDescWrapper : null),
            }) }));
            host.AddService(typeof(ISequenceController), controller);
            host.AddService(typeof(IExperimentPlatformAccess), platformAccess);
            host.AddService(typeof(IDSProjectManager), projectManager);
            // One GlobalStateManager instance is registered under both the notify and the state
            // interface, so both lookups reach the same object.
            var globalStateManager = new GlobalStateManager();
            host.AddService(typeof(IGlobalNotifyCCPoint), globalStateManager);
            host.AddService(typeof(IGlobalStateCCPoint), globalStateManager);
            host.AddService(typeof(IDSLocalExperimentSettings), Host.Of<IDSLocalExperimentSettings>(new { }));
            // GetPlatformDisplayName returns its first argument, so display names equal platform
            // names. The proxy also accepts casts to IPlatformNameProviderEvents.
            host.AddService(typeof(IPlatformNameProvider), Host.Of<IPlatformNameProvider>(new { GetPlatformDisplayName = (Func<object[], object>)(a => a[0]) }, typeof(IPlatformNameProviderEvents)));
            host.AddService(typeof(IProgressWindowFactory), new ProgressWindowFactory());
            Console.WriteLine("host: stand-ins registered");

            // Initialize, InitializationCompleted and StartupCompleted are called in this order,
            // and the layout, display and monitor options are set only afterwards.
            var manager = new AdaptersManager();
            manager.Initialize(Host.Of<IBusNavigatorOptionsUpdater>(new { }));
            Console.WriteLine("adapter: Initialize");
            manager.InitializationCompleted();
            Console.WriteLine("adapter: InitializationCompleted");
            manager.StartupCompleted();
            Console.WriteLine("adapter: StartupCompleted");
            manager.TxLayoutMacro = "%BUS%_Tx";
            manager.RxLayoutMacro = "%BUS%_Rx";
            manager.MinimumInstrumentWidth = 100;
            manager.MinimumInstrumentHeight = 20;
            manager.IdFormatHex = true;
            manager.DataByteFormatHex = true;
            manager.LoadBnvConfigurations = true;
            // The host's stored monitor defaults: one empty signal column set per protocol.
            manager.DefaultMonitoringSettings = "<MonitoringViewDefaultSetting>" + string.Concat(new[] { "Can", "Lin", "Eth" }.Select(p =>
                "<MonitoringViewSettings ProtocolType=\"" + p + "\" GuidOfActiveColumnSet=\"" + p + "-signals\"><ColumnSet Guid=\"" + p + "-signals\" Name=\"Signals\" Semantic=\"SymbolicSignals\" /></MonitoringViewSettings>")) + "</MonitoringViewDefaultSetting>";
            Console.WriteLine("host: layout, display and monitor default options set, BNV configurations on");

            // PreLoadProject is raised before ActiveProject is set and LoadProject after it, so
            // only handlers of the second step see the project.
            controller.RaiseStep(SequenceTypes.LoadProject, "PreLoadProject", new CSCContext());
            projectManager.ActiveProject = new Project();
            controller.RaiseStep(SequenceTypes.LoadProject, "LoadProject", new CSCContext());
            Console.WriteLine("host: project added");
            // The experiment is added and made active before its three load steps are raised, and
            // each step carries the experiment in its context.
            projectManager.ActiveProject.Experiments.Add(experiment);
            projectManager.ActiveProject.ActiveExperiment = experiment;
            controller.RaiseStep(SequenceTypes.LoadExperiment, "LoadExperimentPreparation", new CSCContext { Experiment = experiment });
            controller.RaiseStep(SequenceTypes.LoadExperiment, "LoadExperiment", new CSCContext { Experiment = experiment });
            controller.RaiseStep(SequenceTypes.LoadExperiment, "PostLoadExperiment", new CSCContext { Experiment = experiment });
            Console.WriteLine("host: experiment '" + experiment.Name + "' to be loaded, loaded");

            // The platform joins the experiment, then its variable description (the file) is added.
            platformAccess.Platforms.Add(Host.Of<IPlatformObject>(new
            {
                PoExperimentName = platformName,
                PoDisplayName = platformName,
                ProvidedPlatformType = platformType,
                GetPlatformState = (Func<object[], object>)(a => (PlatformStates)a[0] == PlatformStates.ConnectionState ? (object)PfmConnectionState.Disconnected : 0),
            }, typeof(IConnectionEvents), typeof(ICalibrationEvents), typeof(IBasePlatform)));
            // The platform object is put into Platforms before the event is raised, so handlers
            // can find it by name. Asked for its connection state, it answers Disconnected; any
            // other state query answers 0.
            platformAccess.RaisePlatformAdded(platformName, ExperimentPlatformAccessScope.Local | ExperimentPlatformAccessScope.Experiment);
            Console.WriteLine("host: platform '" + platformName + "' (" + platformType + ") added to the experiment");

            var description = HostDescription(descriptionName, file);
            // Registered under the platform name before the add steps are raised, so the active
            // experiment's lookups can resolve the new description while those steps run.
            vmPlatforms[platformName] = Host.Of<IVmPlatform>(new { Id = platformName, VariableDescriptions = new Dictionary<string, IVariableDescription> { [descriptionName] = description } });
            // Lists the file as an item of the experiment, with its file name as Name and its
            // folder as StoragePath.
            experiment.Add(new NavigatorItem { Type = 7, DisplayName = descriptionName, Name = Path.GetFileName(file), StoragePath = Path.GetDirectoryName(file) });
            // One context object is passed to both add steps.
            var addContext = new CSCContext { PlatformId = platformName, NewVariableDescription = description };
            controller.RaiseStep(SequenceTypes.AddVariableDescription, "PrepareAddVariableDescription", addContext);
            controller.RaiseStep(SequenceTypes.AddVariableDescription, "VariableDescriptionAdded", addContext);
            Console.WriteLine("host: variable description '" + descriptionName + "' added to '" + platformName + "'");

            Console.WriteLine();
            Console.WriteLine("== bus configuration handed to the bus configuration manager");
            // Takes every configuration under the configuration service's root and casts it to
            // BusConfigurationManager; a failed cast throws, and Main returns 3. The result is
            // keyed by manager with its platform name as the value.
            var managers = BusNavigatorServiceProvider.GetService<IConfigurationService>().Root.Configurations.Cast<BusConfigurationManager>().ToDictionary(m => m, m => m.PlatformName);
            foreach (var configuration in managers.Keys)
            {
                // Only recorded calls whose key starts with Load or Update are printed, each
                // followed by its recorded value.
                foreach (var call in configuration.ConfigurationCalls.Where(c => c.Key.StartsWith("Load") || c.Key.StartsWith("Update")))
                {
                    Console.WriteLine("-- " + managers[configuration] + " " + call.Key + ":");
                    Console.WriteLine(call.Value);
                }
            }

            Console.WriteLine("== variable descriptions registered");
            foreach (var line in RegisteredDescriptions())
            {
                Console.WriteLine(line);
            }

            Console.WriteLine("== monitoring settings for " + busType);
            Console.WriteLine(manager.GetMonitoringSettingsAsXml(busType));
            Console.WriteLine();

            // seen holds the number of calls recorded so far, so each NewCalls below reports only
            // the calls made by the step just raised.
            int seen = managers.Keys.Sum(m => m.ConfigurationCalls.Count);
            controller.RaiseStep(SequenceTypes.SaveExperiment, "SaveExperiment", new CSCContext { Experiment = experiment });
            Console.WriteLine("host: experiment saved" + NewCalls(managers, ref seen));
            controller.RaiseStep(SequenceTypes.CloseExperiment, "CloseExperimentPreparation", new CSCContext { Experiment = experiment });
            controller.RaiseStep(SequenceTypes.CloseExperiment, "CloseExperiment", new CSCContext { Experiment = experiment });
            // The configuration count is read from the service anew after the close steps, not
            // from the managers collected earlier.
            Console.WriteLine("host: experiment closed" + NewCalls(managers, ref seen) + ", bus configurations left: " + BusNavigatorServiceProvider.GetService<IConfigurationService>().Root.Configurations.Count);
            controller.RaiseStep(SequenceTypes.CloseProject, "PreCloseProject", new CSCContext());
            controller.RaiseStep(SequenceTypes.CloseProject, "CloseProject", new CSCContext());
            Console.WriteLine("host: project closed");
            manager.DeInitialize();
            Console.WriteLine("adapter: DeInitialize");
            // Removes the experiment folder and everything in it; if the folder does not exist,
            // Directory.Delete throws and Main returns 3.
            Directory.Delete(experiment.StoragePath, true);
        }

        /// <summary>What the adapter asked of the bus configuration managers since the last look.</summary>
        private static string NewCalls(Dictionary<BusConfigurationManager, string> managers, ref int seen)
        {
            // Lists every manager's calls as "platform.key", walking managers in dictionary order,
            // so new calls are the ones past the old count. For example, with seen 4 and six calls
            // now, the last two are listed and seen becomes 6.
            var calls = managers.SelectMany(m => m.Key.ConfigurationCalls.Select(c => m.Value + "." + c.Key)).ToList();
            // If the count did not grow, no text is added to the host's line.
            string text = calls.Count > seen ? " (adapter: " + string.Join(", ", calls.Skip(seen)) + ")" : string.Empty;
            seen = calls.Count;
            return text;
        }

        /// <summary>The host's variable description of the file; an SDF gets one container part per processor.</summary>
        private static IVariableDescription HostDescription(string name, string file)
        {
            // The legacy description carries the file's name, and its Information is cast to
            // InformationClass to set the creator.
            var legacy = new VariableDescriptionClass(name);
            ((InformationClass)legacy.Information).CreatorName = "HostExample";
            IVariableDescriptionContainer container = null;
            // Only a file with the .sdf extension, in any letter case, gets a container; every
            // other file gets a null Container.
            if (Path.GetExtension(file).Equals(".sdf", StringComparison.OrdinalIgnoreCase))
            {
                // The host's reading of the SDF: one part per processor (<application>.trc) whose BusSystems group has a
                // subgroup per bus configuration file found next to the SDF.
                var system = new torneTec.BusNavigator.BusNavigatorConfigurationAdapter.SdfHandler.System(File.ReadAllText(file));
                // The master comes first, then the slaves in their order, and null entries, an
                // absent master included, are dropped.
                var processors = new[] { system.Master }.Concat(system.Slaves.Cast<torneTec.BusNavigator.BusNavigatorConfigurationAdapter.SdfHandler.Processor>()).Where(p => p != null);
                // Each processor becomes one container part, and bus file names are resolved
                // against the SDF's folder.
                container = Host.Of<IVariableDescriptionContainer>(new { VariableDescriptions = processors.Select(p => ContainerPart(Path.GetDirectoryName(file), p)).ToList() });
            }
            return Host.Of<IVariableDescription>(new { Name = name, VarDescWrapper = (IVDVariableDescription)legacy, SourceFilePath = file, Container = container });
        }

        private static IVariableDescriptionContainerPart ContainerPart(string folder, torneTec.BusNavigator.BusNavigatorConfigurationAdapter.SdfHandler.Processor processor)
        {
            // Keeps a file name only when it is non-empty and exists in the folder; otherwise it
            // gives null.
            Func<string, string> present = f => !string.IsNullOrEmpty(f) && File.Exists(Path.Combine(folder, f)) ? f : null;
            var busFiles = new Dictionary<string, string> { ["CAN"] = present(processor.CanConfigurationFile), ["LIN"] = present(processor.LinConfigurationFile), ["FlexRay"] = present(processor.FlxConfigurationFile) };
            // part starts as null so that the ParentContainerPart lambda captures the variable.
            // The lambda then returns the part assigned further down, which links the group back
            // to its own part.
            IVariableDescriptionContainerPart part = null;
            var sdfData = Host.Of<ISdfVariableDescriptionContainerPartData>(new { CanFileName = busFiles["CAN"], LinFileName = busFiles["LIN"], FlexRayFileName = busFiles["FlexRay"] });
            var model = Host.Of<IGroup>(new { Name = Path.GetFileNameWithoutExtension(processor.ApplicationFile) });
            var busSystems = Host.Of<IGroup>(new
            {
                Name = "BusSystems",
                ParentGroup = model,
                ParentContainerPart = (Func<object[], object>)(a => part),
                SubGroups = Groups(busFiles.Where(b => b.Value != null).Select(b => Host.Of<IGroup>(new { Name = b.Key }))),
            });
            // The root group has an empty name and holds only BusSystems.
            var root = Host.Of<IGroup>(new { Name = string.Empty, SubGroups = Groups(new[] { busSystems }) });
            // The part is named after the application file, e.g. "engine.x" gives "engine.trc".
            part = Host.Of<IVariableDescriptionContainerPart>(new
            {
                Name = Path.GetFileNameWithoutExtension(processor.ApplicationFile) + ".trc",
                RootGroup = root,
                FormatSpecificData = Host.Of<IContainerPartFormatSpecificData>(new { SdfData = sdfData }),
            });
            return part;
        }

        private static IGroupCollection Groups(IEnumerable<IGroup> groups)
        {
            // Materialized once, so enumeration and lookups all see the same groups.
            var list = groups.ToList();
            // Lookups match the exact group name, and the first match wins among duplicates.
            // TryGetValue stores the group in a[1], its out argument, which reaches the caller
            // through the ReturnMessage built in Host.Invoke.
            return Host.Of<IGroupCollection>(new
            {
                GetEnumerator = (Func<object[], object>)(a => list.GetEnumerator()),
                Contains = (Func<object[], object>)(a => list.Any(g => g.Name == (string)a[0])),
                TryGetValue = (Func<object[], object>)(a => (a[1] = list.FirstOrDefault(g => g.Name == (string)a[0])) != null),
            });
        }

        /// <summary>
        /// The adapter keeps its registry to itself (no host accessor), so it is read here by reflection:
        /// Adapter.Instance.Project, its active experiment, and that experiment's VariableDescriptions.
        /// </summary>
        private static IEnumerable<string> RegisteredDescriptions()
        {
            // Covers public and non-public, instance and static members, so members of any of
            // these kinds are found.
            const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            // GetType gives null for an unknown type name, and the GetProperty call below then
            // throws.
            var adapterType = typeof(AdaptersManager).Assembly.GetType("torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Adapter");
            // Instance is read as a static property, hence the null target.
            object adapter = adapterType.GetProperty("Instance", any).GetValue(null);
            object project = adapterType.GetProperty("Project", any).GetValue(adapter);
            // A null project gives a null experiment, and the method then yields nothing.
            var experiment = (BnExperiment)project?.GetType().GetField("activeExperiment", any).GetValue(project);
            if (experiment == null)
            {
                yield break;
            }
            // Each line pairs the registry key with an entry key, with " (generic)" appended for
            // generic entries.
            foreach (var registry in experiment.VariableDescriptions)
            {
                foreach (var entry in registry.Value)
                {
                    yield return registry.Key + ": " + entry.Key + (entry.Value.IsGeneric ? " (generic)" : string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// A host object for an interface the stubs give no class for: properties and methods answer from the values
    /// object (a Func&lt;object[], object&gt; value is called with the arguments), events and other members do nothing.
    /// </summary>
    internal class Host : RealProxy, IRemotingTypeInfo
    {
        /// <summary>
        /// The anonymous object whose properties answer the proxied calls.
        /// </summary>
        private readonly object values;
        /// <summary>
        /// Extra interfaces the proxy accepts casts to, besides its proxied type.
        /// </summary>
        private readonly Type[] alsoImplements;

        /// <summary>
        /// base(type) makes the transparent proxy present the given interface.
        /// </summary>
        private Host(Type type, object values, Type[] alsoImplements) : base(type)
        {
            this.values = values;
            this.alsoImplements = alsoImplements;
        }

        /// <summary>
        /// alsoImplements is an empty array when none are passed, so CanCastTo can test it without
        /// a null check.
        /// </summary>
        public static T Of<T>(object values, params Type[] alsoImplements)
        {
            return (T)new Host(typeof(T), values, alsoImplements).GetTransparentProxy();
        }

        /// <summary>
        /// Part of IRemotingTypeInfo; it keeps what is set and is not read by Host.
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// Consulted on casts of the transparent proxy, which is what lets an object also pass as
        /// the extra interfaces, e.g. IConnectionEvents for the platform.
        /// </summary>
        public bool CanCastTo(Type fromType, object o) => fromType.IsAssignableFrom(GetProxiedType()) || alsoImplements.Any(fromType.IsAssignableFrom);

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            // A getter such as "get_Name" is looked up as "Name"; any other method is looked up by
            // its own name, e.g. "TryGetValue".
            string name = method.Name.StartsWith("get_") ? method.Name.Substring(4) : method.Name;
            // A member with no matching property gives null, which is how events and setters end
            // up doing nothing.
            object value = values.GetType().GetProperty(name)?.GetValue(values);
            // A Func value is called with the call's arguments, and any other value is returned as
            // it is.
            object result = value is Func<object[], object> answer ? answer(call.Args) : value;
            if (method.Name == "GetHashCode" || method.Name == "Equals")
            {
                // Equals compares the argument with this proxy by reference, and GetHashCode comes
                // from the values object.
                result = method.Name == "Equals" ? (object)ReferenceEquals(GetTransparentProxy(), call.Args[0]) : values.GetHashCode();
            }
            // A null answer for a value-type return becomes that type's default, e.g. false for
            // bool or 0 for int, so the caller never receives null where a value type is due.
            if (result == null && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
            {
                result = Activator.CreateInstance(method.ReturnType);
            }
            // call.Args goes back to the caller, so out arguments written by a Func, as
            // TryGetValue does, reach the caller.
            return new ReturnMessage(result, call.Args, call.ArgCount, call.LogicalCallContext, call);
        }
    }
}
