/*
 * Tests LockResponseDataParser, which reads each lock response from fixed offsets. Each parser is
 * also checked to return null for input that is null or too short, and the module-info parser for
 * a name length the data cannot hold.
 */
using GALNEREL.BelviDor.Communication;
using GALNEREL.BelviDor.Services;
using static BackEnd.Tests.BelviDor.LockCommandPacketFactoryTests;

namespace BackEnd.Tests.BelviDor;

public class LockResponseDataParserTests
{
    private readonly LockResponseDataParser parser = new();

    // The state byte: bits 0 to 2 tell of the lock, bit 3 is unread, bits 4 to 7 tell which keys are set.
    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 1)]
    [InlineData(2, 2)]
    [InlineData(3, -1)]
    [InlineData(4, 3)]
    [InlineData(5, 4)]
    [InlineData(6, 5)]
    [InlineData(7, 6)]
    public void StateBitsChipIdAndHandlesAreRead(int bit, int flag)
    {
        var chip = Seq(8, 51);
        // One state byte with just the given bit set, the 8-byte chip id, then two handle bytes.
        byte[] data = [(byte)(1 << bit), .. chip, 0b1000_0011, 0b0111_1100];
        // Only the flag at the given index is expected true. Bit 3 maps to -1, so all seven are
        // false.
        var expected = Enumerable.Range(0, 7).Select(i => i == flag);

        var state = parser.ParseGetStateCommandResponse(data);
        var extended = parser.ParseGetExtendedStateCommandResponse(data);

        Assert.Equal(expected, [state.IsOpen, state.CanOpen, state.WasOpen, state.InstallKeyIsSet, state.HardwareKeyIsSet, state.OnlineKeyIsSet, state.OfflineKeyIsSet]);
        Assert.Equal(expected, [extended.IsOpen, extended.CanOpen, extended.WasOpen, extended.InstallKeyIsSet, extended.HardwareKeyIsSet, extended.OnlineKeyIsSet, extended.OfflineKeyIsSet]);
        Assert.Equal(chip, state.ChipId);
        Assert.Equal(chip, extended.ChipId);
        // The first handle byte sets bits 0, 1 and 7 and reads all three true. The second sets
        // bits 2 to 6 and reads all false.
        Assert.Equal([(true, true, true), (false, false, false)], extended.Handles.Select(h => (h.IsOpen, h.CanOpen, h.IsOrphaned)));
        // Nine bytes, the state byte and chip id, still parse, with an empty handle list.
        Assert.Empty(parser.ParseGetExtendedStateCommandResponse(data.Take(9).ToArray()).Handles);
        Assert.Null(parser.ParseGetStateCommandResponse(data.Take(8).ToArray()));
        Assert.Null(parser.ParseGetStateCommandResponse(null));
    }

    [Fact]
    public void ProduceResponseIsTheChipId()
    {
        // The chip id is the first 8 bytes of the response. Seven bytes are too few.
        Assert.Equal(Seq(8), parser.ParseProduceCommandResponse(Seq(10)).ChipId);
        Assert.Null(parser.ParseProduceCommandResponse(Seq(7)));
        Assert.Null(parser.ParseProduceCommandResponse(null));
    }

    [Fact]
    public void NonceResponsesHoldTheEncryptedNonce()
    {
        // The request-nonce response keeps only the first 16 of its 20 bytes.
        Assert.Equal(Seq(16), parser.ParseRequestNonceCommandResponse(Seq(20)).EncryptedNonce);
        Assert.Equal(Seq(16, 9), parser.ParseVerifyNonceCommandResponse(Seq(16, 9)).EncryptedNonce);
        Assert.Null(parser.ParseRequestNonceCommandResponse(Seq(15)));
        Assert.Null(parser.ParseVerifyNonceCommandResponse(null));
    }

    [Fact]
    public void ModuleInfoHoldsFlagsVersionNameAndData()
    {
        // Little-endian layout: 4 bytes of flags, 4 of version, 4 of name length, then the name
        // and the remaining data.
        static byte[] Info(uint nameLength, byte[] rest) =>
            [.. LittleEndianBitConverter.GetBytes(0b1010u), .. LittleEndianBitConverter.GetBytes(0x01020304u), .. LittleEndianBitConverter.GetBytes(nameLength), .. rest];

        var info = parser.ParseGetModuleInfoCommandResponse(Info(4, [.. "BD-7"u8, 9, 8]));
        // The value 0b1010 sets two bits, which must read as exactly these two flags.
        Assert.Equal(ModuleInfoFlags.RequiresUpdateCommandAfterTransfer | ModuleInfoFlags.CannotBeUpdated, info.Flags);
        Assert.Equal(0x01020304u, info.Version);
        Assert.Equal("BD-7", info.ModuleTypeName);
        Assert.Equal([9, 8], info.Data);

        var bare = parser.ParseGetModuleInfoCommandResponse(Info(0, []));
        Assert.Equal("", bare.ModuleTypeName);
        Assert.Empty(bare.Data);

        // Eleven bytes fall short of the 12-byte header.
        Assert.Null(parser.ParseGetModuleInfoCommandResponse(Info(0, []).Take(11).ToArray()));
        // A name length of 5 with only 4 name bytes is refused.
        Assert.Null(parser.ParseGetModuleInfoCommandResponse(Info(5, [.. "BD-7"u8])));
        // A name length of uint.MaxValue must give null rather than throw.
        Assert.Null(parser.ParseGetModuleInfoCommandResponse(Info(uint.MaxValue, [1])));
        Assert.Null(parser.ParseGetModuleInfoCommandResponse(null));
    }
}
