using System.Runtime.InteropServices;

namespace torneTec.Common.VDConverterManager
{
    /// <summary>
    /// Defines the kinds of parser operations
    /// </summary>
    [Guid("FF5D8785-25F8-46B7-9B47-AE0B7B5514BC")]
    public enum CMParserTypeConstants
    {
        /// <summary>
        /// Numeric values cross the COM boundary, so they must stay fixed; zero means no operation.
        /// </summary>
        cmptcNone = 0,
        cmptcExport = 1,
        cmptcImport = 2,
        cmptcInsert = 3
    }
}
