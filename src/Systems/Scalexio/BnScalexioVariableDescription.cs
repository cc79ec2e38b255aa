/*
 * Scalexio variable description that adds ExpSw entries to the base class's SDF-based bus XML. The
 * file-check override lets a processor count when only its ExpSw file exists, and the hook appends
 * ExpSw after any CAN, LIN or FlexRay entries.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Scalexio;

using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.BusNavigator.BusConfigurationDocument;
using System.IO;

public class BnScalexioVariableDescription : BnVariableDescriptionBase
{
    public BnScalexioVariableDescription(IVDVariableDescription variableDescription) : base(variableDescription)
    {
    }

    protected override bool AnyBusSpecificConfigurationFileExists(string path, SdfHandler.Processor processor)
    {
        // With only an ExpSw file present, the base CAN/LIN/FlexRay step is skipped, but the
        // processor entry is still created and the hook below still runs.
        return base.AnyBusSpecificConfigurationFileExists(path, processor) || File.Exists(path + "//" + processor.ExpSwConfigurationFile);
    }

    /// <summary>
    /// containerPart is null when no .trc part matched; the processor then gets no ExpSw entry.
    /// </summary>
    protected override void OnAppendProcessorConfigurations(IVariableDescriptionContainerPart containerPart, string path, SdfHandler.Processor processor, Processor bcprocessor)
    {
        // If the AUTOSAR file name is empty, the processor keeps only what the base added, which
        // can be no entries at all.
        if (containerPart != null && !string.IsNullOrEmpty(containerPart.FormatSpecificData.SdfData.AutosarFileName) && File.Exists(path + "//" + processor.ExpSwConfigurationFile))
        {
            // The validation path here is a fixed text, not an XSD path from Adapter.Instance as
            // the other bus types use.
            var config = new Configuration
            {
                BusType = ConfigurationBusType.ExpSw,
                SourcePath = path,
                SourceFileName = processor.ExpSwConfigurationFile,
                ValidationFilePath = "No Validation" // no validation
            };

            bcprocessor.Configuration.Add(config);
        }
    }
}
