/*
 * Converts expense diary domain objects into service DTOs and maps the persistence-layer status
 * enums onto the service contract's enums. The entry converter uses both enum converters, for the
 * entry's own status and for its diary's status, so an unmapped value in either stops the whole
 * entry conversion with an exception. The converters read directly through the references they
 * need, such as an entry's Diary, so those references must be non-null.
 */
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using Dalnetix.ExpenseDiary.Service.Contract.ET;
using System;
using Spring.Objects;

namespace Dalnetix.ExpenseDiary.Service.Dto.Helper
{
  public static class ExpenseDiaryExt
  {
    /// <summary>
    /// Maps each member to the one of the same name. The default branch catches any value without a
    /// case, such as an integer cast to the enum, and throws FatalObjectException naming it.
    /// </summary>
    public static Contract.ET.EntryState CreateEt(this Dao.Contract.ET.EdEntryStatus obj)
    {
      switch (obj)
      {
        case Dao.Contract.ET.EdEntryStatus.Ok:
          return EntryState.Ok;

        case Dao.Contract.ET.EdEntryStatus.Modified:
          return EntryState.Modified;

        case Dao.Contract.ET.EdEntryStatus.Moved:
          return EntryState.Moved;

        case Dao.Contract.ET.EdEntryStatus.Deleted:
          return EntryState.Deleted;

        case Dao.Contract.ET.EdEntryStatus.Added:
          return EntryState.Added;

        case Dao.Contract.ET.EdEntryStatus.Unknown:
          return EntryState.Unknown;

        case Dao.Contract.ET.EdEntryStatus.Hold:
          return EntryState.Hold;

        default:
          throw new FatalObjectException(
            $"Can't convert {obj.ToString()} to entry state.");
      }
    }

    /// <summary>
    /// Same pattern for diary status: Completed, Reviewed, Open and Undefined map across, and any
    /// other value throws.
    /// </summary>
    public static Contract.ET.DiaryStatus CreateEt(this Dao.Contract.ET.EdStatusTypes obj)
    {
      switch (obj)
      {
        case Dao.Contract.ET.EdStatusTypes.Completed:
          return DiaryStatus.Completed;

        case Dao.Contract.ET.EdStatusTypes.Reviewed:
          return DiaryStatus.Reviewed;

        case Dao.Contract.ET.EdStatusTypes.Open:
          return DiaryStatus.Open;

        case Dao.Contract.ET.EdStatusTypes.Undefined:
          return DiaryStatus.Undefined;

        default:
          throw new FatalObjectException(
            $"Can't convert {obj.ToString()} to diary state.");
      }
    }
    public static EdPeriodDto CreateDto(this EdPeriod obj)
    {
      return new EdPeriodDto()
      {
        Id = obj.Id,
        Title = obj.Title, 
        DateClose = obj.DateClose, 
        DateEnd = obj.DateEnd,
        DateStart = obj.DateStart, 
        DateWarn = obj.DateWarn
      };
    }
    public static EdEntryDto CreateDto(this EdEntry obj)
    {
      // EdEntryType, PaymentType, ReviewBy and ApprovedBy may be null, and then the matching field
      // is null. Currency is replaced by its table Code. Approved counts as empty when it is null,
      // blank or made only of NUL characters: "\0\0" becomes "" after Replace and gives null,
      // while " ok\0" keeps its original text, NUL included.
      return new EdEntryDto()
      {
        Id = obj.Id,
        Type = obj.EdEntryType == null ? null : obj.EdEntryType.CreateDto(),
        Date = obj.Date,
        Status = obj.Status.CreateEt(),
        No = obj.No,
        Amount = obj.Amount,
        Currency = CurrencyTypes.ET[obj.Currency].Code,
        Description = obj.Description,
        RevisionNote = obj.RevisionNote,

        Vat = obj.Vat,
        AmountNet = obj.AmountNet,
        AmountGross = obj.AmountGross,
        UseGrossAmt = obj.UseGrossAmt,
  
        InVoiceNo = obj.InVoiceNo,
        InVoiceDate = obj.InVoiceDate,
        SupplNo = obj.SupplNo,
        AmountVat = obj.AmountVat,
        ReviewByName = obj.ReviewBy == null ? null : obj.ReviewBy.Name,
        ReviewDate = obj.ReviewDate,
        SapAccount = obj.SapAccount,
        Approved = string.IsNullOrWhiteSpace((obj.Approved ?? "").Replace("\0", String.Empty)) ? null : obj.Approved,
        ApprovedByName = obj.ApprovedBy == null ? null : obj.ApprovedBy.Name,
        ApprovedDate = obj.ApprovedDate,
        PaidVisa = obj.PaidVisa,
        PaymentType = obj.PaymentType == null	  ? null : obj.PaymentType.CreateDto(),
        Supplier = obj.Supplier,
        DiaryId = obj.Diary.Id,
        DiaryState = obj.Diary.Status.CreateEt(),
      };
    }

    /// <summary>
    /// Target and TargetType pass through unchanged as TargetId and Type.
    /// </summary>
    public static EdEntryTargetDto CreateDto(this EdEntryTarget obj)
    {
      return new EdEntryTargetDto()
      {
        Id = obj.Id,
        Name = obj.Name,
        Ico = obj.Ico,
        TargetId = obj.Target,
        Type = obj.TargetType
      };
    }

    /// <summary>
    /// Car and EdEntry are read for their ids, so both must be loaded and non-null.
    /// </summary>
    public static EdEntryTrackingEntryDto CreateDto(this EdEntryTrackingEntry obj)
    {
      return new EdEntryTrackingEntryDto()
      {
        Id = obj.Id,
        CarId = obj.Car.Id,
        EdEntryId = obj.EdEntry.Id,
        Value = obj.Value,
      };
    }
  }
}
