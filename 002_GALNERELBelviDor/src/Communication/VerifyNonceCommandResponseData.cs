namespace GALNEREL.BelviDor.Communication
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    ///     Represents a data part of a VerifyNonce-response-packet.
    /// </summary>
    public class VerifyNonceCommandResponseData
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="VerifyNonceCommandResponseData"/> class.
        /// </summary>
        /// <param name="encryptedNonce">The encrypted nonce.</param>
        public VerifyNonceCommandResponseData(IReadOnlyList<byte> encryptedNonce)
        {
            // The nonce is kept encrypted, in the same layout as the RequestNonce reply.
            EncryptedNonce = encryptedNonce;
        }

        /// <summary>
        ///     Gets the encrypted nonce.
        /// </summary>
        public IReadOnlyList<byte> EncryptedNonce { get; }

        /// <summary>
        ///     Parses the response-packet's data to a VerifyNonceCommandResponseData.
        /// </summary>
        /// <param name="responseData">The data to parse.</param>
        public static VerifyNonceCommandResponseData FromResponseData(IReadOnlyList<byte> responseData)
        {
            // Parsing matches the RequestNonce reply: null on short data, leading
            // EncryptedNonceSize bytes otherwise.
            if (responseData == null || responseData.Count < Defines.DataSizes.EncryptedNonceSize)
            {
                return null;
            }

            // Bytes past the nonce are dropped, and the copy makes the nonce independent of the
            // caller's buffer.
            return new VerifyNonceCommandResponseData(Enumerable.ToList(Enumerable.Take(responseData, Defines.DataSizes.EncryptedNonceSize)));
        }
    }
}
