namespace GALNEREL.BelviDor.Defines
{
    /// <summary>
    /// Contains size of basic structures used in protocol.
    /// </summary>
    public static class DataSizes
    {
        /// <summary>
        /// Key size in bytes.
        /// </summary>
        public static readonly int KeySize = 16;

        /// <summary>
        /// Crypto AES block size in bytes.
        /// </summary>
        public static readonly int CryptoBlockSize = 16;

        /// <summary>
        /// MAC address size in bytes.
        /// </summary>
        public static readonly int MacAddressSize = 6; // octets

        /// <summary>
        /// Chip identifier size in bytes.
        /// </summary>
        public static readonly int ChipIdSize = 8;

        /// <summary>
        /// Contractor identifier size in bytes.
        /// </summary>
        public static readonly int ContractorIdSize = 8;

        /// <summary>
        /// User identifier size in bytes.
        /// </summary>
        public static readonly int UserIdSize = 4;

        /// <summary>
        /// Device identifier size in bytes.
        /// </summary>
        public static readonly int DeviceIdSize = 6;

        /// <summary>
        /// Open lock signature size in bytes.
        /// </summary>
        public static readonly int OpenLockSignatureSize = 16;

        /// <summary>
        /// Nonce size in bytes.
        /// </summary>
        public static readonly int NonceSize = 16;

        /// <summary>
        /// Encrypted nonce size in bytes.
        /// </summary>
        public static readonly int EncryptedNonceSize = 16;

        /// <summary>
        /// Update data size in bytes.
        /// </summary>
        public static readonly int UpdateDataSize = 35;

        /// <summary>
        /// Pin size in bytes.
        /// </summary>
        public static readonly int PinSize = 8;
    }
}
