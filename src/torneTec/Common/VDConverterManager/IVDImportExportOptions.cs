/*
 * Declares, for COM interop, a dual interface of switches that choose what an import or export
 * includes: the header, variable states and relations for each mode, custom properties and
 * captured values. With ComImport the calls go to a COM object, so this declaration describes only
 * its layout.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 108

namespace torneTec.Common.VDConverterManager
{
    /// <summary>
    /// Defines members that are important for import an export
    /// </summary>
    [ComImport()]
    [Guid("FF5D8785-25F8-46B7-9B47-AE0B7B5514BC")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(4160)]
    [DefaultMember("ExportImportOptions")]
    public interface IVDImportExportOptions
    {
        /// <summary>
        /// A property's get and set share one DispId, as IDispatch tells them apart by invoke kind.
        /// </summary>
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
        /// Members sit in vtable order rather than DispId order, so this read-only flag stays here,
        /// and moving it would shift every later slot.
        /// </summary>
        [DispId(1610809360)]
        bool ScalingReferenceIsAvailable { get; }

        [DispId(1610809356)]
        bool ExportCapturedValues { get; [DispId(1610809356)] [param: In] set; }

        [DispId(1610809358)]
        bool ExportAllCapturedValues { get; [DispId(1610809358)] [param: In] set; }
    }
}
