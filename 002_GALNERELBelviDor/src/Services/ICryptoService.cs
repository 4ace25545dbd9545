/*
 * Crypto operations on byte sequences: encryption, decryption and key derivation from a key and an
 * IV, plus random byte generation and scrambling.
 */
using System.Collections.Generic;



namespace GALNEREL.BelviDor.Services
{
  public interface ICryptoService
  {
    IReadOnlyList<byte> Encrypt(IEnumerable<byte> key, IEnumerable<byte> iv, IEnumerable<byte> data);
    /// <summary>
    /// Also hands back an IV through nextIv, like the out nextIv of
    /// ILockCommandPacket.OnlineEncryptPacket.
    /// </summary>
    IReadOnlyList<byte> Encrypt(IEnumerable<byte> key, IEnumerable<byte> iv, IEnumerable<byte> data, out IEnumerable<byte> nextIv);

    IReadOnlyList<byte> Decrypt(IEnumerable<byte> key, IEnumerable<byte> iv, IEnumerable<byte> data);

    IReadOnlyList<byte> DeriveKey(IEnumerable<byte> key, IEnumerable<byte> iv, IEnumerable<byte> data);
    /// <summary>
    /// Takes any number of data sequences through params after the primary key and IV.
    /// </summary>
    IReadOnlyList<byte> DeriveKeyChain(IEnumerable<byte> primaryKey, IEnumerable<byte> iv, params IEnumerable<byte>[] data);

    IReadOnlyList<byte> GetRandomBytes(int length);
    IReadOnlyList<byte> ScrambleBytes(IEnumerable<byte> data);
  }
}
