/*
 * Copies expense diary entry, entry target and person DTOs into the mobile client's view models,
 * building a new model on each call. Related objects that may be absent are read with null checks
 * and fall back to null or Guid.Empty, while the entry's Type is read directly and must be set.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;

using System.Linq;

using WebClient.Mobile.Models.BrandPromoter;
using WebClient.Mobile.Models.Consulting;
using WebClient.Mobile.Models.EDiary;

namespace WebClient.Mobile.Helper;

public static class ModelExt
{
	public static EdEntryListItemModel CreateModel(this EdEntryDto obj)
	{
		// Status is stored as the enum's name text, and Owner stays null when the entry has no
		// owner.
		return new EdEntryListItemModel
		{
			Id = obj.Id,
			No = obj.No,
			Date = obj.Date,
			TypeName = obj.Type.Name,
			Amount = obj.Amount,
			CostCenterName = obj.CostCenterName,
			TypeAbbrev = obj.TypeAbbrev,
			Description = obj.Description,
			Currency = obj.Currency,
			ApprovedBy = obj.ApprovedByName,
			ApprovedDate = obj.ApprovedDate,
			Approved = obj.Approved,

			ReviewBy = obj.ReviewByName,
			ReviewDate = obj.ReviewDate,
			ReviewNote = obj.RevisionNote,
			Status = obj.Status.ToString(),
			Owner = obj.Owner?.Name,
		};
	}

	public static EdEntryDetailModel CreateEntryModel(this EdEntryDto data)
	{
		// A missing cost center, payment type or geo unit maps to Guid.Empty instead of throwing.
		var model = new EdEntryDetailModel
		{
			Id = data.Id,
			DiaryId = data.DiaryId,
			Amount = data.Amount,
			Status = data.Status,
			CostCenterId = data.CostCenter != null ? data.CostCenter.Id : System.Guid.Empty,
			CostCenterIds = data.CostCenterIds,
			Description = data.Description,
			Date = data.Date,
			PaymentTypeId = data.PaymentType != null ? data.PaymentType.Id : System.Guid.Empty,
			TypeId = data.Type.Id,
			InvoiceNumber = data.InVoiceNo,
			Currency = data.Currency,
			TypeAbbrev = data.TypeAbbrev,
			PaidByVisa = data.PaidVisa,
			GeoUnitId = data.GeoUnit != null ? data.GeoUnit.Id : System.Guid.Empty,
			CarId = data.CarId,
			TrackingValues = data.TrackingValues,
			Supplier = data.Supplier,
			EdUpValues = data.UpValues,
			Owner = data.Owner?.Name,
			Approved = data.Approved,
			ApprovedBy = data.ApprovedByName,
			ApprovedDate = data.ApprovedDate,
			ReviewBy = data.ReviewByName,
			ReviewDate = data.ReviewDate,
			ReviewNote = data.RevisionNote,
		};


		return model;
	}


	public static EdEntryTargetModel? CreateModel(this EdEntryTargetDto obj)
	{
		return new EdEntryTargetModel
		{
			Id = obj.TargetId,
			Name = obj.Name,
			Type = obj.Type
		};
	}

	public static PersonModel CreateModel(this PersonSimpleDto obj)
	{
		var model = new PersonModel
		{
			Id = obj.Id,
			FirstName = obj.FirstName,
			SecondName = obj.LastName,
			Gender = obj.Gender,
			TitleAfter = obj.Title1,
			TitleBefore = obj.Title2,
		};
		// Without a birth date the model keeps its default BirthDate.
		if (obj.BirthDate.HasValue)
			model.BirthDate = obj.BirthDate.Value;
		// Contact is created even without an address and carries the birth number and Ico, so the
		// address fields below can be filled in place.
		model.Contact = new ContactModel()
		{
			Rc = obj.BirthNumber,
			Ico = obj.Ico
		};

		if (obj.Address != null)
		{
			model.Contact.City = obj.Address.City;
			model.Contact.Email = obj.Address.EmailWork;
			model.Contact.Tel = obj.Address.PhoneCell;
			model.Contact.Zip = obj.Address.Zip;
			model.Contact.Street = obj.Address.Line1;
			// Country is set to the matching geo unit's Idno1 only when the id exists in
			// GeoUnits.ET; checking Any first keeps FindById from being called with an unknown id.
			if (obj.Address.CountryId.HasValue && GeoUnits.ET.Any(gu => gu.Id == obj.Address.CountryId))
				model.Contact.Country = GeoUnits.ET.FindById(obj.Address.CountryId.Value).Idno1;
		}
		return model;
	}

	public static RecommendationModel CreateRecomendationModel(this PersonSimpleDto obj)
	{
		// Age stays 0 when the birth date is missing.
		int age = 0;
		if (obj.BirthDate.HasValue)
		{
			age = System.DateTime.Today.Year - obj.BirthDate.Value.Year;
			// Subtract one when this year's birthday has not come yet: for someone born on day 15
			// of month 9, when today is day 10 of month 9, the year difference is reduced by one.
			if (System.DateTime.Today.Month < obj.BirthDate.Value.Month
				|| (System.DateTime.Today.Month == obj.BirthDate.Value.Month && System.DateTime.Today.Day < obj.BirthDate.Value.Day))
				age--;
		}

		// City and phone come from the address and are null when there is none.
		var model = new RecommendationModel()
		{
			Name = obj.FirstName,
			Surname = obj.LastName,
			Age = age,
			City = obj.Address?.City,
			Tel = obj.Address?.PhoneCell
		};

		return model;
	}


}
