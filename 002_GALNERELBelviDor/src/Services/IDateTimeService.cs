/*
 * Current time as a DateTime, a Unix timestamp, a week number and a year, plus week and year
 * helpers for any date. ILockCommandPacket.OfflineEncryptPacket takes a week and year as ints.
 */
using System;



namespace GALNEREL.BelviDor.Services
{
  public interface IDateTimeService
  {
    DateTime CurrentDateTime { get; }

    long CurrentUnixTimestamp { get; }

    int CurrentWeekNumber { get; }
    int CurrentYear { get; }

    string DateTimeFormatName { get; }
    string TimeZoneName { get; }

    int GetYear(DateTime dateTime);
    int GetWeekNumber(DateTime dateTime);
    int GetWeeksInYear(int year);
  }
}
