namespace XdsObjects.ZenmeRen
{
    /// <summary>
    /// How a licence is requested from the licence server; sent to the server with the request
    /// </summary>
    internal enum LicenseActivationMethod
    {
        /// <summary>Requested on line by this machine (the machine details are sent with the request)</summary>
        Online,
        /// <summary>Requested for off-line activation (no machine details are sent)</summary>
        Offline
    }
}
