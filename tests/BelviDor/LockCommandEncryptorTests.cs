/*
 * Tests LockCommandEncryptor's three packet encryptions (install, offline and online) by
 * decrypting the packets with CryptoService, and its key derivations by recomputing them with
 * Derive. Inputs come from Seq in the sizes the factory takes: key 16, contractor 8, user 4,
 * device 6 and pin 8 bytes. Each test also checks that an already-encrypted packet or a wrong-size
 * key or id makes the call return false.
 */
using System.Security.Cryptography;
using GALNEREL.BelviDor.Communication;
using GALNEREL.BelviDor.Services;
using static BackEnd.Tests.BelviDor.LockCommandPacketFactoryTests;

namespace BackEnd.Tests.BelviDor;

public class LockCommandEncryptorTests
{
    private static readonly byte[] Key = Seq(16, 1), ZeroIv = new byte[16];
    private static readonly byte[] Contractor = Seq(8, 11), User = Seq(4, 21), Device = Seq(6, 31), Pin = Seq(8, 41);
    private readonly LockCommandEncryptor encryptor = new();
    private readonly CryptoService crypto = new();

    private static ILockCommandPacket Packet() => new LockCommandPacketFactory().CreateSetOfflineParametersCommand(Contractor, User, Device);

    /// <summary>
    /// Pads with zero bytes up to the next multiple of 16. For 18 bytes, (16 - 2) % 16 = 14 are
    /// added, giving 32. For 16 bytes the outer % 16 turns 16 into 0, so nothing is added.
    /// </summary>
    private static byte[] Padded(byte[] data) => data.Concat(new byte[(16 - data.Length % 16) % 16]).ToArray();

    [Fact]
    public void InstallEncryptionEncryptsTheDataWithTheInstallationKey()
    {
        var packet = Packet();
        var plain = packet.Data.ToArray();

        // Install encryption changes only the flags and the data: the command byte stays 0x0B, and
        // the 18 data bytes decrypt to their 32-byte padded form.
        Assert.True(encryptor.InstallEncryptPacket(packet, Key));

        Assert.Equal(0x0B, packet.Command);
        Assert.Equal((byte)LockCommandFlags.InstallEncrypted, packet.Flags);
        Assert.True(packet.IsEncrypted);
        Assert.Equal(Padded(plain), crypto.Decrypt(Key, ZeroIv, packet.Data));
        // A packet that is already encrypted is refused, and so is a 15-byte key.
        Assert.False(encryptor.InstallEncryptPacket(packet, Key));
        Assert.False(encryptor.InstallEncryptPacket(Packet(), Seq(15)));
    }

    [Fact]
    public void OfflineEncryptionEncryptsCommandAndDataWithTheDerivedKey()
    {
        var packet = Packet();
        // Offline encryption covers the command byte as well as the data: 1 + 18 = 19 bytes,
        // padded to the 32 checked below.
        var plain = new byte[] { packet.Command }.Concat(packet.Data).ToArray();
        Assert.True(encryptor.ComputeDerivedOfflineKey(Key, Contractor, User, Device, 7, 2025, out var derivedKey));

        // The packet's own method takes the raw ids, week 7 and year 2025. Its result must match
        // the key derived above, which is used to decrypt.
        Assert.True(packet.OfflineEncryptPacket(Key, Contractor, User, Device, 7, 2025));

        Assert.Equal((byte)LockCommandFlags.OfflineEncrypted, packet.Flags);
        var sent = new[] { packet.Command }.Concat(packet.Data).ToArray();
        Assert.Equal(32, sent.Length);
        Assert.Equal(Padded(plain), crypto.Decrypt(derivedKey, ZeroIv, sent));
        // The encryptor refuses the already-encrypted packet and a 17-byte key.
        Assert.False(encryptor.OfflineEncryptPacket(packet, derivedKey));
        Assert.False(encryptor.OfflineEncryptPacket(Packet(), Seq(17)));
    }

    [Fact]
    public void OnlineEncryptionChainsTheIvFromPacketToPacket()
    {
        var iv = Seq(16, 90);
        var first = Packet();
        var firstPlain = new byte[] { first.Command }.Concat(first.Data).ToArray();
        var second = new LockCommandPacketFactory().CreateGetStateCommand();

        // The IV returned by the first call is the one passed to the second, so the packets must
        // be encrypted in the order they are sent.
        Assert.True(encryptor.OnlineEncryptPacket(first, Key, iv, out var nextIv));
        Assert.True(encryptor.OnlineEncryptPacket(second, Key, nextIv, out _));

        Assert.Equal(0x0B, first.Command);
        Assert.Equal((byte)LockCommandFlags.OnlineEncrypted, first.Flags);
        Assert.Equal(Padded(firstPlain), crypto.Decrypt(Key, iv, first.Data));
        // The next IV is the last 16-byte block of the first packet's ciphertext, as in CBC
        // chaining.
        Assert.Equal(first.Data.TakeLast(16), nextIv);
        // GetState has no data, so only its command byte 0x0A is encrypted, padded to one block.
        Assert.Equal(Padded([0x0A]), crypto.Decrypt(Key, nextIv, second.Data));
        Assert.False(encryptor.OnlineEncryptPacket(first, Key, iv, out _));
    }

    // The derivation step written out: SHA-256 of the data folded to 16 bytes, AES-CBC encrypted with the key and a zero IV.
    private static byte[] Derive(byte[] key, params byte[][] chain)
    {
        foreach (var data in chain)
        {
            var hash = SHA256.HashData(data);
            using var aes = Aes.Create();
            aes.Key = key;
            // Each element's output becomes the key for the next element, so the order of the
            // chain matters.
            key = aes.EncryptCbc(hash.Take(16).Zip(hash.Skip(16), (a, b) => (byte)(a ^ b)).ToArray(), ZeroIv, PaddingMode.None);
        }

        return key;
    }

    [Fact]
    public void KeysAreDerivedFromIdsWeekAndYear()
    {
        // 2025 is 0x07E9, written little-endian as E9 07. The sub-element index 3 is four
        // little-endian bytes.
        byte[] year = [0xE9, 0x07], week = [7], index = [3, 0, 0, 0];
        byte[] ownNonce = Seq(16, 121), lockNonce = Seq(16, 141);

        Assert.True(encryptor.ComputeDerivedOfflineKey(Key, Contractor, User, Device, 7, 2025, out var offline));
        // With a null pin the pin is left out of the chain, as the expected value below shows.
        Assert.True(encryptor.ComputeDerivedOfflineKey(Key, Contractor, User, null, Device, 3, 7, 2025, out var subElement));
        Assert.True(encryptor.ComputeDerivedOfflineKey(Key, Contractor, User, Pin, Device, 3, 7, 2025, out var withPin));
        Assert.True(encryptor.ComputeOnlineSessionKey(Key, ownNonce, lockNonce, out var session));

        Assert.Equal(Derive(Key, Contractor, User, Device, year, week), offline);
        Assert.Equal(Derive(Key, Contractor, User, Device, index, year, week), subElement);
        Assert.Equal(Derive(Key, Contractor, User, Pin, Device, index, year, week), withPin);
        // The session key chain has a single element: the lock nonce followed by the own nonce.
        Assert.Equal(Derive(Key, lockNonce.Concat(ownNonce).ToArray()), session);
        // A 5-byte user id, a 7-byte pin and a 15-byte lock nonce are each refused.
        Assert.False(encryptor.ComputeDerivedOfflineKey(Key, Contractor, Seq(5), Device, 7, 2025, out _));
        Assert.False(encryptor.ComputeDerivedOfflineKey(Key, Contractor, User, Seq(7), Device, 3, 7, 2025, out _));
        Assert.False(encryptor.ComputeOnlineSessionKey(Key, ownNonce, Seq(15), out _));
    }
}
