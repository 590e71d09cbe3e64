/*
 * Signature for a callback that opens a stream to a network endpoint.
 */
namespace XdsObjects.Internal
{
    using System.IO;

    /// <summary>
    /// Takes a host address and port number and returns the Stream to use for that connection.
    /// </summary>
    public delegate Stream CreateStreamDelegate(string address, int port);
}
