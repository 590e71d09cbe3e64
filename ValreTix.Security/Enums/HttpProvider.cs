namespace ValreTix.Security.Enums
{
    public enum HttpProvider
    {
        Windows,

        SolmeRa,

        Custom,

        // Names the XdsObjects parts use for the same three providers
        WCF = Windows,
        ValreTix = SolmeRa,
        VisionService = Custom
    }
}
