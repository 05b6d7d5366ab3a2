/*
 * Turns a date into its calendar quarter, keeping the first and last day and a label built from
 * the quarter number and year. Equality compares only the label, and the hash code is built from
 * the label alone, so the two agree. RamcovaSmlouva below is a separate plain property bag.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto;

public readonly struct QuarterDto : IEquatable<QuarterDto>
{
    #region Properties

    public DateTime FirstDayOfQuarter { get; }
    public DateTime LastDayOfQuarter { get; }

    // ReSharper disable once InconsistentNaming
    public string Quater { get; }

    #endregion
    #region Ctor

    /// <summary>
    /// The calendar quarter holding date, e.g. 2024-05-17 gives "Q2 2024", 1 April to 30 June.
    /// </summary>
    public QuarterDto(DateTime date)
    {
        // Months 1-3 map to 1, 4-6 to 2 and so on; November gives (11 - 1) / 3 + 1 = 4, first
        // month (4 - 1) * 3 + 1 = 10, and the last day falls one day before the following January
        // starts.
        var quarter = (date.Month - 1) / 3 + 1;
        FirstDayOfQuarter = new DateTime(date.Year, (quarter - 1) * 3 + 1, 1);
        LastDayOfQuarter = FirstDayOfQuarter.AddMonths(3).AddDays(-1);
        Quater = $"Q{quarter} {date.Year}";
    }

    #endregion
    #region Interface Members

    /// <summary>
    /// default(QuarterDto) has a null label, so two default values compare equal to each other.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is QuarterDto quaterDto))
        {
            return false;
        }

        return Quater == quaterDto.Quater;
    }

    public bool Equals(QuarterDto other)
    {
        return Equals((object) other);
    }

    public override int GetHashCode()
    {
        var hashCode = -352845495;
        hashCode = (hashCode * -1521134295) + EqualityComparer<string>.Default.GetHashCode(Quater);
        return hashCode;
    }

    #endregion

    #region Operators

    public static bool operator ==(QuarterDto dto1, QuarterDto dto2)
    {
        return dto1.Equals(dto2);
    }

    public static bool operator !=(QuarterDto dto1, QuarterDto dto2)
    {
        return !(dto1 == dto2);
    }

    #endregion
}

public class RamcovaSmlouva
{
    #region Properties

    public Guid RamcovaSmlouvaOZ_Id { get; set; }
    public Guid OZ_Id { get; set; }
    public string OZ_Name { get; set; }
    public decimal Vyroci { get; set; }
    public decimal Vklad { get; set; }
    public decimal PerformanceFee { get; set; }
    public decimal CurrentCommission { get; set; }
    /// <summary>
    /// Non-zero marks an entry that UpdateCommissions leaves out.
    /// </summary>
    public decimal SYTEVIA { get; set; }

    #endregion
}
