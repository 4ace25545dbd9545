/*
 * Tests two service rules. The little-endian converter writes each value lowest byte first and
 * reads it back from any offset. It throws ArgumentException when fewer bytes remain than the type
 * needs, and ArgumentNullException on a null array. The UTC ISO 8601 date service must give the
 * same week numbers and weeks per year as .NET's ISOWeek around every year boundary.
 */
using System.Globalization;
using GALNEREL.BelviDor.Services;
using static GALNEREL.BelviDor.Services.LittleEndianBitConverter;

namespace BackEnd.Tests.BelviDor;

public class ServiceRulesTests
{
    [Fact]
    public void BitConverterIsLittleEndianAndRefusesShortData()
    {
        // 0x01020304 is stored as 04 03 02 01, so the least significant byte sits at index 0.
        Assert.Equal([0x04, 0x03, 0x02, 0x01], GetBytes(0x01020304u));

        // Each value is read back from behind a leading byte, at startIndex 1.
        byte[] At1(byte[] bytes) => [0xEE, .. bytes];
        Assert.Equal((ushort)0xFEDC, ToUInt16(At1(GetBytes((ushort)0xFEDC)), 1));
        Assert.Equal((short)-2, ToInt16(At1(GetBytes((short)-2)), 1));
        Assert.Equal(0xFEDCBA98u, ToUInt32(At1(GetBytes(0xFEDCBA98u)), 1));
        Assert.Equal(-3, ToInt32(At1(GetBytes(-3)), 1));
        Assert.Equal(0xFEDCBA9876543210ul, ToUInt64(At1(GetBytes(0xFEDCBA9876543210ul)), 1));
        Assert.Equal(-4L, ToInt64(At1(GetBytes(-4L)), 1));
        Assert.Equal(-1.5, ToDouble(At1(GetBytes(-1.5)), 1));

        // Each array below holds exactly one byte fewer than the type needs once the start index
        // is taken off. For example, new byte[8] read from index 1 leaves 7 bytes for an 8-byte
        // value.
        Assert.Throws<ArgumentException>(() => ToUInt16(new byte[2], 1));
        Assert.Throws<ArgumentException>(() => ToInt16(new byte[1]));
        Assert.Throws<ArgumentException>(() => ToUInt32(new byte[4], 1));
        Assert.Throws<ArgumentException>(() => ToInt32(new byte[3]));
        Assert.Throws<ArgumentException>(() => ToUInt64(new byte[8], 1));
        Assert.Throws<ArgumentException>(() => ToInt64(new byte[7]));
        Assert.Throws<ArgumentException>(() => ToDouble(new byte[8], 1));
        // Assert.Throws matches the exact type, so a null array must raise ArgumentNullException
        // itself, not its base ArgumentException.
        Assert.Throws<ArgumentNullException>(() => ToUInt32(null));
    }

    [Fact]
    public void WeeksFollowIso8601AcrossYearBoundaries()
    {
        var service = new UtcIso8601DateTimeService();

        // Known boundaries: 2020 and 2026 have 53 weeks; 2024-12-30 is already in week 1.
        Assert.Equal(53, service.GetWeekNumber(new DateTime(2021, 1, 3)));
        // 30 December 2024 is a Monday, and its week holds Thursday 2 January 2025, so ISO counts
        // that week as week 1 of 2025.
        Assert.Equal(1, service.GetWeekNumber(new DateTime(2024, 12, 30)));
        Assert.Equal(53, service.GetWeeksInYear(2026));
        Assert.Equal(52, service.GetWeeksInYear(2025));

        // Compares each year's week count, and each day from 25 December to 7 January, with
        // ISOWeek. This is the span where a date can fall into a week of the neighbouring year.
        for (var year = 1999; year <= 2040; year++)
        {
            Assert.Equal(ISOWeek.GetWeeksInYear(year), service.GetWeeksInYear(year));

            for (var day = new DateTime(year, 12, 25); day < new DateTime(year + 1, 1, 8); day = day.AddDays(1))
            {
                Assert.Equal(ISOWeek.GetWeekOfYear(day), service.GetWeekNumber(day));
            }
        }
    }
}
