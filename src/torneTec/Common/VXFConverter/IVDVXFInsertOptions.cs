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
        uint VXFInsertOptions { [DispId(1610809344)] get; [DispId(1610809344)] [param: In] set; }

        uint VXFVariableStateOptions { [DispId(1610809346)] get; [DispId(1610809346)] [param: In] set; }
    }
}
