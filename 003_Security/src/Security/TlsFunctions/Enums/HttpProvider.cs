namespace ValreTix.Security.Enums
{
    public enum HttpProvider
    {
        Windows,

        SolmeRa,

        Custom,

        // Names the XdsObjects parts use for the same three providers
        WCF = Windows,
        DotNet = Windows,
        MicrosoftHTTP = Windows,
        WindowsWinHTTP = Windows,
        HttpWebRequest = SolmeRa,
        Internal = SolmeRa,
        BouncyCastle = SolmeRa,
        ValreTix = SolmeRa,
        KeepStarted = Custom,
        VisionService = Custom
    }
}
