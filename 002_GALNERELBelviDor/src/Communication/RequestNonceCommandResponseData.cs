namespace GALNEREL.BelviDor.Communication
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    ///     Represents the data part of a RequestNonce-response-packet.
    /// </summary>
    public class RequestNonceCommandResponseData
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="RequestNonceCommandResponseData"/> class.
        /// </summary>
        /// <param name="encryptedNonce">The encrypted nonce.</param>
        public RequestNonceCommandResponseData(IReadOnlyList<byte> encryptedNonce)
        {
            // The nonce stays encrypted here; decrypting it is left to the caller.
            EncryptedNonce = encryptedNonce;
        }

        /// <summary>
        ///     Gets the encrypted nonce.
        /// </summary>
        public IReadOnlyList<byte> EncryptedNonce { get; }

        /// <summary>
        ///     Parses the response-packet's data to a RequestNonceCommandResponseData.
        /// </summary>
        /// <param name="responseData">The data to parse.</param>
        public static RequestNonceCommandResponseData FromResponseData(IReadOnlyList<byte> responseData)
        {
            // Shorter replies give null; longer ones are cut to EncryptedNonceSize bytes starting
            // at offset 0.
            if (responseData == null || responseData.Count < Defines.DataSizes.EncryptedNonceSize)
            {
                return null;
            }

            // Copying the leading bytes detaches the nonce from the caller's buffer.
            return new RequestNonceCommandResponseData(Enumerable.ToList(Enumerable.Take(responseData, Defines.DataSizes.EncryptedNonceSize)));
        }
    }
}
