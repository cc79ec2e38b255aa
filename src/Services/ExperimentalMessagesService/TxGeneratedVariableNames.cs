/*
 * Lists names as enum members with no explicit values, so each member's number is its position:
 * CV_DelayTime is 0 and SIGNALS is 36.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    public enum txGeneratedVariableNames
    {
        /// <summary>
        /// Inserting or reordering members shifts the number of every later member, which matters
        /// wherever the numeric value is stored or compared.
        /// </summary>
        CV_DelayTime,
        CV_Trans_VP_CycleTime,
        CV_Trans_VP_Cyclic,
        CV_Trans_VP_Enable,
        CV_Trans_VP_ID,
        VP_CheckEnable,
        CV_Trans_CheckEnable,
        CV_Trans_VP_IDFormat,
        CV_Trans_VP_Kickout,
        CV_Trans_VP_Length,
        VP_CycleTime,
        VP_Cyclic,
        VP_Enable,
        VP_ID,
        VP_IDFormat,
        VP_Kickout,
        VP_Length,
        /// <summary>
        /// The raw byte members run 1 to 8 in order, first the CV_ set, then the VP_ set.
        /// </summary>
        CV_VP_RAW_Byte_1,
        CV_VP_RAW_Byte_2,
        CV_VP_RAW_Byte_3,
        CV_VP_RAW_Byte_4,
        CV_VP_RAW_Byte_5,
        CV_VP_RAW_Byte_6,
        CV_VP_RAW_Byte_7,
        CV_VP_RAW_Byte_8,
        VP_RAW_Byte_1,
        VP_RAW_Byte_2,
        VP_RAW_Byte_3,
        VP_RAW_Byte_4,
        VP_RAW_Byte_5,
        VP_RAW_Byte_6,
        VP_RAW_Byte_7,
        VP_RAW_Byte_8,
        VP_RawSwitch,
        CV_Merged,
        SIGNALS64,
        SIGNALS
    }
}
