/// <summary>
/// Where an installed licence comes from; the source each licence class reports from its
/// GetLicenseDetails, and by which XdsLicense re-creates the licence behind it.
/// </summary>
internal enum n
{
    /// <summary>Activation token (TokenLicense), stored in the registry or in licence files</summary>
    a,
    /// <summary>Strong-name partner licence (StrongNameLicence, am): the calling assembly is signed with a partner key</summary>
    b,
    /// <summary>Signature licence file (SignatureFileLicence, XdsObjectsLic): a signed .lic file beside the calling assembly</summary>
    c
}
