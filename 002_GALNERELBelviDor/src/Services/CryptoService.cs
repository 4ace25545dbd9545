/*
 * Provides the crypto primitives used by the lock protocol: AES in CBC mode without padding,
 * SHA-256, and the platform random generator. Encrypt and Decrypt take key, IV and data as byte
 * sequences, and Encrypt can also return the last ciphertext block as the next IV. DeriveKey
 * hashes data, folds the hash to 16 bytes and encrypts it. DeriveKeyChain repeats that step, with
 * each result becoming the key for the next. No state is kept between calls.
 */
namespace GALNEREL.BelviDor.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using GALNEREL.BelviDor.Defines;

    /// <summary>
    /// Cryptographic service.
    /// </summary>
    public class CryptoService : ICryptoService
    {
        /// <summary>
        /// Skip keeps only the last DataSizes.CryptoBlockSize bytes of the ciphertext. An IV size
        /// of 0 yields an empty sequence, while a negative size or a ciphertext shorter than the IV
        /// size throws. A null ciphertext counts as length -1, so it also throws unless the IV size
        /// is 0.
        /// </summary>
        private static IEnumerable<byte> GetNextIv(IEnumerable<byte> encryptedData, int ivSize)
        {
            var encryptedDataLength = encryptedData?.Count() ?? -1;

            switch (ivSize)
            {
                default:
                    if (ivSize < 0)
                        throw new ArgumentException(nameof(ivSize));
                    if (encryptedDataLength < ivSize)
                        throw new ArgumentException(nameof(encryptedData));
                    return encryptedData.Skip(encryptedDataLength - DataSizes.CryptoBlockSize);

                case 0:
                    return new byte[0];
            }
        }

        /// <inheritdoc/>
        public IReadOnlyList<byte> Encrypt(IEnumerable<byte> key, IEnumerable<byte> iv, IEnumerable<byte> data)
        {
            // Calls the other overload and discards the next IV it produces.
            IEnumerable<byte> _;
            return Encrypt(key, iv, data, out _);
        }

        /// <inheritdoc/>
        public IReadOnlyList<byte> Encrypt(IEnumerable<byte> key, IEnumerable<byte> iv, IEnumerable<byte> data, out IEnumerable<byte> nextIv)
        {
            nextIv = null;

            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            if (iv == null)
            {
                throw new ArgumentNullException(nameof(iv));
            }

            byte[] encrypted;

            using (var aes = Aes.Create())
            {
                // With PaddingMode.None the data length must be a multiple of 16 bytes, or
                // FlushFinalBlock throws. The key must also be a valid AES key length.
                aes.Mode = CipherMode.CBC;
                aes.Key = key.ToArray();
                aes.IV = iv.ToArray();
                aes.Padding = PaddingMode.None;

                using (var enc = aes.CreateEncryptor(aes.Key, aes.IV))
                {
                    using (var ms = new MemoryStream())
                    {
                        using (var cs = new CryptoStream(ms, enc, CryptoStreamMode.Write))
                        {
                            cs.Write(data.ToArray(), 0, data.Count());
                            cs.FlushFinalBlock();
                            // Read after FlushFinalBlock so that the final block is already in the
                            // stream.
                            encrypted = ms.ToArray();
                        }
                    }
                }
            }

            // Taken from the output, so a following call can continue the CBC chain with this
            // value as its IV.
            nextIv = GetNextIv(encrypted, iv.Count());

            return encrypted;
        }

        /// <inheritdoc/>
        public IReadOnlyList<byte> Decrypt(IEnumerable<byte> key, IEnumerable<byte> iv, IEnumerable<byte> data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            if (iv == null)
            {
                throw new ArgumentNullException(nameof(iv));
            }

            byte[] plaintext;

            using (var aes = Aes.Create())
            {
                // Uses the same settings as Encrypt, so the ciphertext must be whole blocks and no
                // padding is removed from the plaintext.
                aes.Mode = CipherMode.CBC;
                aes.Key = key.ToArray();
                aes.IV = iv.ToArray();
                aes.Padding = PaddingMode.None;

                using (var dec = aes.CreateDecryptor())
                {
                    using (var ms = new MemoryStream(data.ToArray()))
                    {
                        using (var cs = new CryptoStream(ms, dec, CryptoStreamMode.Read))
                        {
                            using (var ms2 = new MemoryStream())
                            {
                                cs.CopyTo(ms2);
                                plaintext = ms2.ToArray();
                            }
                        }
                    }
                }
            }

            return plaintext;
        }

        /// <inheritdoc/>
        public IReadOnlyList<byte> DeriveKey(IEnumerable<byte> key, IEnumerable<byte> iv, IEnumerable<byte> data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            if (iv == null)
            {
                throw new ArgumentNullException(nameof(iv));
            }

            byte[] dataHash;
            using (var sha256 = SHA256.Create())
            {
                dataHash = sha256.ComputeHash(data.ToArray());
            }

            // SHA-256 gives 32 bytes. Each of the first 16 is XORed with the byte 16 positions
            // later, so 0x12 and 0x34 give 0x26. The 16-byte result is exactly one AES block and
            // needs no padding before Encrypt.
            var folded = new byte[16];

            for (int i = 0; i < 16; ++i)
            {
                folded[i] = (byte)(dataHash[i] ^ dataHash[i + 16]);
            }

            return Encrypt(key, iv, folded);
        }

        /// <inheritdoc/>
        public IReadOnlyList<byte> DeriveKeyChain(IEnumerable<byte> primaryKey, IEnumerable<byte> iv, params IEnumerable<byte>[] data)
        {
            // With no data elements, the primary key is returned unchanged as a list. Otherwise
            // each element replaces the key with DeriveKey(key, iv, element), so the result
            // depends on element order.
            IReadOnlyList<byte> derivedKey = primaryKey.ToList();

            for (int i = 0; i < data.Length; ++i)
            {
                var id = data[i];
                derivedKey = DeriveKey(derivedKey, iv, id);
            }

            return derivedKey;
        }

        /// <inheritdoc/>
        public IReadOnlyList<byte> GetRandomBytes(int length)
        {
            // Fills a new array of the requested length from the cryptographic generator. A length
            // of 0 gives an empty array.
            using var rng = RandomNumberGenerator.Create();
            var randomBytes = new byte[length];
            rng.GetBytes(randomBytes);
            return randomBytes;
        }

        /// <inheritdoc/>
        public IReadOnlyList<byte> ScrambleBytes(IEnumerable<byte> data)
        {
            // Only reverses the byte order, so {1, 2, 3} becomes {3, 2, 1}. Applying it twice
            // restores the input.
            return (data == null)
                ? throw new ArgumentNullException(nameof(data))
                : (IReadOnlyList<byte>)data.Reverse().ToList();
        }
    }
}
