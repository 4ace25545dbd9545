/*
 * Tests the byte layout of each command made by LockCommandPacketFactory, and that a parameter of
 * the wrong size is refused. AssertPacket checks the command byte, zero flags, no encryption, and
 * data equal to the given parts joined in order. Distinct Seq start values keep the parts apart
 * when a layout is wrong.
 */
using GALNEREL.BelviDor.Communication;
using GALNEREL.BelviDor.Services;

namespace BackEnd.Tests.BelviDor;

public class LockCommandPacketFactoryTests
{
    private static readonly LockCommandPacketFactory Factory = new();

    /// <summary>
    /// Consecutive byte values starting at start, for example Seq(4, 21) gives 21, 22, 23, 24. The
    /// byte cast wraps values above 255. Other test classes use it through using static.
    /// </summary>
    internal static byte[] Seq(int length, int start = 1) => Enumerable.Range(start, length).Select(i => (byte)i).ToArray();

    private static void AssertPacket(ILockCommandPacket packet, byte command, params byte[][] parts)
    {
        Assert.Equal(command, packet.Command);
        Assert.Equal(0, packet.Flags);
        Assert.False(packet.IsEncrypted);
        // Null data counts as empty, so commands without data pass with no parts.
        Assert.Equal(parts.SelectMany(p => p), packet.Data ?? []);
    }

    [Fact]
    public void EachCommandHasItsLayout()
    {
        byte[] key = Seq(16), key2 = Seq(16, 101), chip = Seq(8, 51), mac = Seq(6, 71), sig = Seq(16, 201);
        byte[] contractor = Seq(8, 11), user = Seq(4, 21), device = Seq(6, 31), pin = Seq(8, 41);

        AssertPacket(Factory.CreateGetStateCommand(), 0x0A);
        AssertPacket(Factory.CreateGetExtendedStateCommand(), 0x2C);
        AssertPacket(Factory.CreateRequestNonceCommand(), 0x04);
        AssertPacket(Factory.CreateResetCommand(), 0x0F, new byte[8]);
        AssertPacket(Factory.CreateGetModuleInfoCommand(7), 0x27, [7]);
        AssertPacket(Factory.CreateUpdateModuleCommand(9), 0x28, [9]);
        // The MAC address goes into the packet in reverse byte order after the key.
        AssertPacket(Factory.CreateProduceCommand(key, mac), 0x01, key, mac.Reverse().ToArray());
        AssertPacket(Factory.CreateConfigureCommand(chip, key, key2), 0x02, key, key2, chip, new byte[8]);
        AssertPacket(Factory.CreateDisposeCommand(key, chip), 0x03, key, chip, new byte[7]);
        AssertPacket(Factory.CreateSetOfflineParametersCommand(contractor, user, device), 0x0B, contractor, user, device);
        // The sub-element index 0x01020304 follows the pin in little-endian order, 4 3 2 1.
        AssertPacket(Factory.CreateSetOfflineParametersCommand(contractor, user, device, 0x01020304, pin), 0x0B, contractor, user, device, pin, [4, 3, 2, 1]);
        // Without a pin, eight zero bytes take its place before the index 5, written as 5 0 0 0.
        AssertPacket(Factory.CreateSetOfflineParametersCommand(contractor, user, device, 5), 0x0B, contractor, user, device, new byte[8], [5, 0, 0, 0]);

        // usage is 300 = 0x012C as four little-endian bytes. time is 0x0102030405060708
        // little-endian.
        byte[] usage = [0x2C, 0x01, 0, 0], time = [8, 7, 6, 5, 4, 3, 2, 1];
        AssertPacket(Factory.CreateUnlockCommand(chip, 0x0102030405060708, sig, 300), 0x06, usage, chip, sig, time);
        // The sub-element unlock uses command 0x26 and appends the index little-endian after the
        // time.
        AssertPacket(Factory.CreateUnlockCommand(chip, 0x0A0B0C0Du, 0x0102030405060708, sig, 300), 0x26, usage, chip, sig, time, [0x0D, 0x0C, 0x0B, 0x0A]);

        // Without a timestamp the lock gets the current time less one minute, without a signature zeros.
        var before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 60000;
        var unlock = Factory.CreateUnlockCommand(chip).Data.ToArray();
        var after = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 60000;
        Assert.Equal(new byte[16], unlock.Skip(12).Take(16));
        Assert.InRange(LittleEndianBitConverter.ToInt64(unlock, 28), before, after);

        // The address 0x00012345 is written little-endian after eight zero bytes. The 25 data
        // bytes are padded with 0xFF to 35, while 35 bytes get no padding.
        var update = Factory.CreateWriteUpdateDataCommand(0x00012345, Seq(25));
        AssertPacket(update, 0x0D, new byte[8], [0x45, 0x23, 0x01, 0x00], Seq(25), Enumerable.Repeat((byte)0xFF, 10).ToArray());
        AssertPacket(Factory.CreateWriteUpdateDataCommand(1, Seq(35)), 0x0D, new byte[8], [1, 0, 0, 0], Seq(35));

        var guid = Guid.NewGuid();
        // The port 0x1F90 is written little-endian, followed by the host as UTF-8. A null host
        // adds nothing after the port.
        AssertPacket(Factory.CreateSetOnlineParametersCommand(guid, "lock.example", 0x1F90), 0x29, guid.ToByteArray(), [0x90, 0x1F], "lock.example"u8.ToArray());
        AssertPacket(Factory.CreateSetOnlineParametersCommand(guid, null, 1), 0x29, guid.ToByteArray(), [1, 0]);

        // VerifyNonce carries the scrambled (reversed) lock nonce and the own nonce, encrypted with the online key.
        byte[] ownNonce = Seq(16, 121), lockNonce = Seq(16, 141);
        var verify = Factory.CreateVerifyNonceCommand(ownNonce, lockNonce, key);
        Assert.Equal(0x05, verify.Command);
        Assert.Equal(lockNonce.Reverse().Concat(ownNonce), new CryptoService().Decrypt(key, new byte[16], verify.Data));
    }

    [Theory]
    [InlineData("Produce", "installationKey")]
    [InlineData("Produce", "macAddress")]
    [InlineData("Configure", "chipId")]
    [InlineData("Configure", "onlineKey")]
    [InlineData("Configure", "offlineKey")]
    [InlineData("Dispose", "installationKey")]
    [InlineData("Dispose", "chipId")]
    [InlineData("SetOfflineParameters", "contractorId")]
    [InlineData("SetOfflineParameters", "userId")]
    [InlineData("SetOfflineParameters", "deviceId")]
    [InlineData("SetOfflineParametersSubElement", "contractorId")]
    [InlineData("SetOfflineParametersSubElement", "userId")]
    [InlineData("SetOfflineParametersSubElement", "deviceId")]
    [InlineData("SetOfflineParametersSubElement", "pin")]
    [InlineData("Unlock", "chipId")]
    [InlineData("Unlock", "signature")]
    [InlineData("UnlockSubElement", "chipId")]
    [InlineData("UnlockSubElement", "signature")]
    [InlineData("VerifyNonce", "ownNonce")]
    [InlineData("VerifyNonce", "lockNonce")]
    [InlineData("VerifyNonce", "onlineKey")]
    [InlineData("WriteUpdateData", "data")]
    public void ParameterOfWrongSizeIsRefused(string command, string parameter)
    {
        // Every parameter gets its right size except the named one, which is one byte too long.
        byte[] Arg(string name, int size) => new byte[name == parameter ? size + 1 : size];

        // The default arm covers WriteUpdateData, where 35 data bytes are allowed and 36 are
        // refused.
        Action create = command switch
        {
            "Produce" => () => Factory.CreateProduceCommand(Arg("installationKey", 16), Arg("macAddress", 6)),
            "Configure" => () => Factory.CreateConfigureCommand(Arg("chipId", 8), Arg("onlineKey", 16), Arg("offlineKey", 16)),
            "Dispose" => () => Factory.CreateDisposeCommand(Arg("installationKey", 16), Arg("chipId", 8)),
            "SetOfflineParameters" => () => Factory.CreateSetOfflineParametersCommand(Arg("contractorId", 8), Arg("userId", 4), Arg("deviceId", 6)),
            "SetOfflineParametersSubElement" => () => Factory.CreateSetOfflineParametersCommand(Arg("contractorId", 8), Arg("userId", 4), Arg("deviceId", 6), 1, Arg("pin", 8)),
            "Unlock" => () => Factory.CreateUnlockCommand(Arg("chipId", 8), 1L, Arg("signature", 16)),
            "UnlockSubElement" => () => Factory.CreateUnlockCommand(Arg("chipId", 8), 1u, 1L, Arg("signature", 16)),
            "VerifyNonce" => () => Factory.CreateVerifyNonceCommand(Arg("ownNonce", 16), Arg("lockNonce", 16), Arg("onlineKey", 16)),
            _ => () => Factory.CreateWriteUpdateDataCommand(0, Arg("data", 35)),
        };

        // ParamName must name the oversized argument, so each size check has to report its own
        // parameter.
        Assert.Equal(parameter, Assert.Throws<ArgumentException>(create).ParamName);
    }
}
