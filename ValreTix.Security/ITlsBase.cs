/*
 * Shared switches for certificate revocation and host-name checking in TLS implementations.
 */
namespace ValreTix.Security
{
    public interface ITlsBase
    {
        bool CheckCRL { get; set; }

        bool CheckHostName { get; set; }
    }
}
