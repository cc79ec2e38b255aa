/*
 * Imports a COM interface that extends the import and export options with two uint values used for
 * inserting, VXFInsertOptions and VXFVariableStateOptions. The nine inherited members are declared
 * again first so the new pair takes the slots after them. The warning disabled above is the one C#
 * reports when an interface member hides an inherited one.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using torneTec.Common.VDConverterManager;

#pragma warning disable 108

namespace torneTec.Common.VXFConverter
{
    /// <summary>
    /// Defines interface for VDVXFInsertOptions
    /// </summary>
    [ComImport()]
    [Guid("B77B20C7-7ACA-4EF5-8535-5638139A8793")]
    public interface IVDVXFInsertOptions : IVDImportExportOptions
    {
        // A COM interface's vtable holds the base interface's members first, so they are
        // declared again here in the base's order.
        [DispId(1610809344)]
        bool ExportHeader { get; [DispId(1610809344)] [param: In] set; }

        [DispId(1610809346)]
        bool ExportVariableStatesForAbsoluteMode { get; [DispId(1610809346)] [param: In] set; }

        [DispId(1610809348)]
        bool ExportVariableStatesForDifferentialMode { get; [DispId(1610809348)] [param: In] set; }

        [DispId(1610809350)]
        bool ExportRelationsForAbsoluteMode { get; [DispId(1610809350)] [param: In] set; }

        [DispId(1610809352)]
        bool ExportRelationsForDifferentialMode { get; [DispId(1610809352)] [param: In] set; }

        [DispId(1610809354)]
        bool ExportCustomVariableProperties { get; [DispId(1610809354)] [param: In] set; }

        /// <summary>
        /// Read-only here as in the base, so only the COM object sets it.
        /// </summary>
        [DispId(1610809360)]
        bool ScalingReferenceIsAvailable { get; }

        [DispId(1610809356)]
        bool ExportCapturedValues { get; [DispId(1610809356)] [param: In] set; }

        [DispId(1610809358)]
        bool ExportAllCapturedValues { get; [DispId(1610809358)] [param: In] set; }

        /// <summary>
        /// These two slots follow the nine inherited members, so any member added to the base
        /// interface must also be added here at the same position.
        /// </summary>
        uint VXFInsertOptions { [DispId(1610809344)] get; [DispId(1610809344)] [param: In] set; }

        uint VXFVariableStateOptions { [DispId(1610809346)] get; [DispId(1610809346)] [param: In] set; }
    }
}
