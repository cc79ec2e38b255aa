/*
 * Builds, once at construction, a dictionary of bus clusters taken from a variable description,
 * keyed by each cluster's ID, and records the name of the description's first related file. Init
 * does all the work, so FileName and FxClusters show the state at construction time and do not
 * follow later changes to the description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using torneTec.Common.BasicVarDesc;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
    public class System : ISystem
    {
        private readonly IVDVariableDescription _variableDescription;
        private Dictionary<string, IFxCluster> _fxClusters;

        public System(IVDVariableDescription variableDescription)
        {
            _variableDescription = variableDescription;
            Init();
        }

        private void Init()
        {
            _fxClusters = new Dictionary<string, IFxCluster>();

            // With a null description, FxClusters stays an empty dictionary and FileName stays
            // null.
            if (_variableDescription != null)
            {
                if (_variableDescription.RelatedFiles != null)
                {
                    // Only the related file at index 0 is used, and Path.GetFileName drops its
                    // directory part, so a path such as "cfg/bus.xml" gives "bus.xml".
                    IVDRelatedFile relatedFile = ((IVDRelatedFiles)_variableDescription.RelatedFiles).Item(0);

                    if (relatedFile != null)
                    {
                        FileName = Path.GetFileName(relatedFile.FilePathName);
                    }
                }

                // Only objects of the bus type pass this filter, which is what lets the loop below
                // cast each one to IVDBusCluster.
                var busClusters = from t in ((IVDFSDataObjects)_variableDescription.FormatSpecificObjects).Enumerate()
                                  where t.Type == VDFSDataObjectTypeConstants.VDFSDataObjectTypeBus
                                  select t;

                foreach (IVDBusCluster t in busClusters)
                {
                    // Dictionary.Add throws an ArgumentException if two bus clusters share an ID,
                    // which aborts construction; each cluster is created with a null first
                    // argument and the description's root node.
                    _fxClusters.Add(t.ID, new FxCluster(null, _variableDescription.RootNode, t));
                }
            }
        }

        public string FileName
        {
            get;
            set;
        }

        public Dictionary<string, IFxCluster> FxClusters
        {
            get { return _fxClusters; }
        }
    }
}
