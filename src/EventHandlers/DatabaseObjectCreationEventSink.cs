using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;

using torneTec.Common.BasicVarDesc;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
    // Event handler class for conversion events -> for internal purposes only
    // Adds CanCfg, LinCfg and FlxCfg to the a2l file
    public class DatabaseObjectCreationEventSink : _IVDDatabaseConversionEvents
    {
        // Internal variable used to remember the established connection
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;

        // Cookie identifying the connection
        private int cookie = -1;

        /// <summary>
        /// Subscribes this sink to the database's conversion events. Returns false when the object
        /// exposes no connection points or any COM call throws; true only after Advise succeeded.
        /// </summary>
        public bool Connect(Database pDatabase)
        {
            bool ret = false;

            // Establish a connection to a connection- (respectively event source-) point
            // The variable connectionPointContainer holds a reference to all available connection points
            System.Runtime.InteropServices.ComTypes.IConnectionPointContainer connectionPointContainer = pDatabase as System.Runtime.InteropServices.ComTypes.IConnectionPointContainer;

            if (connectionPointContainer != null)
            {
                // Determine the GUID of the requested connection point
                Guid connectionPointId = typeof(_IVDDatabaseConversionEvents).GUID;

                try
                {
                    // Enumerate all requested connection points
                    System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints enumerator;

                    // The enumerator is requested but never read; FindConnectionPoint below is
                    // what selects the point by the event interface GUID.
                    connectionPointContainer.EnumConnectionPoints(out enumerator);

                    // Determine the IConnectionPoint of the requested connection point
                    // The IConnectionPoint will be stored in the internal variable connectionPoint
                    connectionPointContainer.FindConnectionPoint(ref connectionPointId, out connectionPoint);

                    // Establish a connection -> The connection will be identified by the returned cookie 
                    // The cookie can be used to remove the connection, later on
                    connectionPoint.Advise(this, out cookie);

                    ret = true;
                }
                catch (Exception)
                {
                    // A failure after FindConnectionPoint can leave connectionPoint set without a
                    // valid cookie, so Disconnect may still run Unadvise with the cookie of -1.
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Safe to call repeatedly: clearing connectionPoint makes the second call do nothing. The
        /// cookie is not reset.
        /// </summary>
        public void Disconnect()
        {
            if (connectionPoint != null)
            {
                // Remove the connection identified by the cookie to the connection point
                connectionPoint.Unadvise(cookie);
                connectionPoint = null;
            }
        }


        /// <summary>
        /// Only imports created by the "SDF" converter are handled; every other creator or
        /// operation is ignored. A group is walked one level deep, so nested groups only see their
        /// direct children.
        /// </summary>
        public void OnEndConversion(VDOperationEventsConstants eOperation, VariableDescription piVariableDescription, string bstrFileName, object piOptions)
        {
            if (piVariableDescription != null)
            {
                // Test if event is raised from SDF converter
                if (piVariableDescription.Information.CreatorName.Equals("SDF") && (eOperation == VDOperationEventsConstants.VD_OPERATION_IMPORT))
                {
                    // check if this is a varibale group and handle each seperate
                    if (piVariableDescription is IVDVariableDescriptionGroup)
                    {
                        foreach (IVDVariableDescription subVarDesc in ((IVDVariableDescriptionGroup)piVariableDescription).VariableDescriptions)
                        {
                            CheckForBusNavigatorFiles(subVarDesc.RelatedFiles);
                        }
                    }
                    else
                    {
                        // normal single var description
                        CheckForBusNavigatorFiles(piVariableDescription.RelatedFiles);
                    }
                }
            }
        }

        public void OnBeginConversion(VDOperationEventsConstants eOperation, VariableDescription piVariableDescription, string bstrFileName, object piOptions)
        {
            // No action needed
        }

        /// <summary>
        /// For every related file of type "trc" (case-insensitive), looks beside it for bus
        /// configuration files with the same base name and attaches each one that exists. Example:
        /// C:\x\app.trc checks C:\x\app_RTICANMM.cancfg, C:\x\app.cancfg, the two .lincfg and the
        /// two .flxcfg variants.
        /// </summary>
        private void CheckForBusNavigatorFiles(RelatedFiles relatedFiles)
        {
            foreach (IVDRelatedFile curFile in relatedFiles)
            {
                // Adding to RelatedFiles while enumerating the same collection could disturb the
                // loop; the new files go to curFile.VariableDescription, which may be this very
                // collection.
                if (curFile.FileType.Equals("trc", StringComparison.InvariantCultureIgnoreCase))
                {
                    List<string> filenameList = new List<string>();
                    // Built with a hard-coded backslash. For a bare file name the directory is
                    // empty, giving "\app", a root-relative path.
                    string filename = Path.GetDirectoryName(curFile.FilePathName) + "\\" + Path.GetFileNameWithoutExtension(curFile.FilePathName);

                    string newFilename = filename + "_RTICANMM.cancfg";
                    if (File.Exists(newFilename))
                    {
                        filenameList.Add(newFilename);
                    }
                    newFilename = filename + ".cancfg";
                    if (File.Exists(newFilename))
                    {
                        filenameList.Add(newFilename);
                    }

                    newFilename = filename + "_RTILINMM.lincfg";
                    if (File.Exists(newFilename))
                    {
                        filenameList.Add(newFilename);
                    }
                    newFilename = filename + ".lincfg";
                    if (File.Exists(newFilename))
                    {
                        filenameList.Add(newFilename);
                    }

                    newFilename = filename + "_FRCT.flxcfg";
                    if (File.Exists(newFilename))
                    {
                        filenameList.Add(newFilename);
                    }
                    newFilename = filename + ".flxcfg";
                    if (File.Exists(newFilename))
                    {
                        filenameList.Add(newFilename);
                    }


                    IVDVariableDescription varDesc = curFile.VariableDescription;
                    foreach (string bnConfigFile in filenameList)
                    {
                        IVDRelatedFile file = new RelatedFileClass();
                        file.FilePathName = bnConfigFile;
                        file.CreatedBy = "BusNavigator";
                        // Every attached file gets this description, LIN and FlexRay ones
                        // included.
                        file.Description = "CanMMConfigFile";
                        // Uses the creation time, not the write time, with the time of day
                        // dropped.
                        file.FileDate = File.GetCreationTime(bnConfigFile).Date;

                        string extension = System.IO.Path.GetExtension(bnConfigFile);
                        // The extension without its leading dot, e.g. ".cancfg" becomes "cancfg".
                        file.FileType = extension != null ? extension.Substring(1) : string.Empty;

                        varDesc.RelatedFiles.Add(file);
                    }
                }
            }
        }
    }

}
