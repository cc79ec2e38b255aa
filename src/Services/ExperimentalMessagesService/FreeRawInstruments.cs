namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    /// <summary>
    /// TX instrument names of a free raw message that are not taken from the generated names; each
    /// member's name is the last segment of its trace path.
    /// </summary>
    public enum TXFreeRawInstruments
    {
        VP_Cyclic,
        VP_ID,
        VP_IDFormat,
        OneMessage,
    }

    /// <summary>
    /// RX instrument names of a free raw message; each member's name is the last segment of its
    /// trace path.
    /// </summary>
    public enum RXFreeRawInstruments
    {
        CV_ID,
        CV_IDFormat,
    }

    /// <summary>
    /// What a trace path is written for; the writers of DynamicMessageManager take it but do not
    /// read it.
    /// </summary>
    public enum ActivateAction
    {
        Activate,
        DeActivate,
    }

    /// <summary>
    /// The branch of a free raw message a trace path lies in.
    /// </summary>
    public enum Direction
    {
        RX,
        TX,
    }

    internal static class Globals
    {
        /// <summary>
        /// Separates the segments of a trace path, as in "Msg/TX/VP_ID".
        /// </summary>
        public const string TRCPathSeparator = "/";
    }
}
