using System;

namespace ValreTix.Security.Enums
{
    public enum TlsCipher
    {
        /// <summary>
        /// TLS_RSA_WITH_3DES_EDE_CBC_SHA
        /// </summary>
        TLS_RSA_WITH_3DES_EDE_CBC_SHA = 0x000A,

        /// <summary>
        /// TLS_DHE_DSS_WITH_3DES_EDE_CBC_SHA
        /// </summary>
        TLS_DHE_DSS_WITH_3DES_EDE_CBC_SHA = 0x0013,

        /// <summary>
        /// TLS_DHE_RSA_WITH_3DES_EDE_CBC_SHA
        /// </summary>
        TLS_DHE_RSA_WITH_3DES_EDE_CBC_SHA = 0x0016,

        /// <summary>
        /// TLS_RSA_WITH_AES_128_CBC_SHA
        /// </summary>
        TLS_RSA_WITH_AES_128_CBC_SHA = 0x002F,

        /// <summary>
        /// TLS_DHE_DSS_WITH_AES_128_CBC_SHA
        /// </summary>
        TLS_DHE_DSS_WITH_AES_128_CBC_SHA = 0x0032,

        /// <summary>
        /// TLS_DHE_RSA_WITH_AES_128_CBC_SHA
        /// </summary>
        TLS_DHE_RSA_WITH_AES_128_CBC_SHA = 0x0033,

        /// <summary>
        /// TLS_RSA_WITH_AES_256_CBC_SHA
        /// </summary>
        TLS_RSA_WITH_AES_256_CBC_SHA = 0x0035,

        /// <summary>
        /// TLS_DHE_DSS_WITH_AES_256_CBC_SHA
        /// </summary>
        TLS_DHE_DSS_WITH_AES_256_CBC_SHA = 0x0038,

        /// <summary>
        /// TLS_DHE_RSA_WITH_AES_256_CBC_SHA
        /// </summary>
        TLS_DHE_RSA_WITH_AES_256_CBC_SHA = 0x0039,

        /// <summary>
        /// TLS_SRP_SHA_WITH_3DES_EDE_CBC_SHA 
        /// </summary>
        TLS_SRP_SHA_WITH_3DES_EDE_CBC_SHA = 0xC01A,

        /// <summary>
        /// TLS_SRP_SHA_RSA_WITH_3DES_EDE_CBC_SHA
        /// </summary>
        TLS_SRP_SHA_RSA_WITH_3DES_EDE_CBC_SHA = 0xC01B,

        /// <summary>
        /// TLS_SRP_SHA_DSS_WITH_3DES_EDE_CBC_SHA
        /// </summary>
        TLS_SRP_SHA_DSS_WITH_3DES_EDE_CBC_SHA = 0xC01C,

        /// <summary>
        /// TLS_SRP_SHA_WITH_AES_128_CBC_SHA
        /// </summary>
        TLS_SRP_SHA_WITH_AES_128_CBC_SHA = 0xC01D,

        /// <summary>
        /// TLS_SRP_SHA_RSA_WITH_AES_128_CBC_SHA
        /// </summary>
        TLS_SRP_SHA_RSA_WITH_AES_128_CBC_SHA = 0xC01E,

        /// <summary>
        /// TLS_SRP_SHA_DSS_WITH_AES_128_CBC_SHA
        /// </summary>
        TLS_SRP_SHA_DSS_WITH_AES_128_CBC_SHA = 0xC01F,

        /// <summary>
        /// TLS_SRP_SHA_WITH_AES_256_CBC_SHA
        /// </summary>
        TLS_SRP_SHA_WITH_AES_256_CBC_SHA = 0xC020,
        
        /// <summary>
        /// TLS_SRP_SHA_RSA_WITH_AES_256_CBC_SHA
        /// </summary>
        TLS_SRP_SHA_RSA_WITH_AES_256_CBC_SHA = 0xC021,

        /// <summary>
        /// TLS_SRP_SHA_DSS_WITH_AES_256_CBC_SHA
        /// </summary>
        TLS_SRP_SHA_DSS_WITH_AES_256_CBC_SHA = 0xC022
    }

    public enum HttpProvider
    {
        /// <summary>
        /// Use the .Net Version of Http
        /// </summary>
        Windows,
        /// <summary>
        /// Use the library's own Http implementation
        /// </summary>
        SolmeRa
    }
}
