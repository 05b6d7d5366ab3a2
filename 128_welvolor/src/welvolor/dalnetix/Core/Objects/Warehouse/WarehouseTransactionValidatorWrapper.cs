/*
 * Adapts a Spring.NET validator that works on transaction entry DTOs so that it can check a
 * WarehouseTransactionBO. Validate first evaluates the base validator's condition. It then builds
 * a TransactionEntryDto from the business object's values with createTransactionEntry and hands
 * that DTO to the inner Validator, along with the caller's context parameters and error
 * collection. Finally it runs the base class actions with the inner result. The conversion copies
 * the source warehouse, operation, status, a single target, the items and the description, and
 * sets the remaining DTO flags to fixed values.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.Core.Dto;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Contract.ET;
using Dalnetix.Product.Service.Contract.Dto;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values.Warehouse;
using Spring.Validation;
using WarehouseStatus = Dalnetix.Warehouse.Service.Contract.Dto.WarehouseStatus;
using TransactionStatus = Dalnetix.Warehouse.Service.Contract.Dto.TransactionStatus;

namespace welvolor.dalnetix.Core.Objects.Warehouse
{
	public class WarehouseTransactionValidatorWrapper : BaseValidator
	{
		/// <summary>
		/// Inner validator that receives the converted DTO; it is dereferenced without a check, so
		/// it must be set before any call whose condition holds.
		/// </summary>
		protected BaseValidator Validator { get; set; }

		public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
		{
			// Starts as true so that when the condition is false the transaction counts as valid,
			// and neither the conversion nor the inner validator runs.
			bool result = true;

			if (EvaluateWhen(validationContext, contextParams))
			{
				WarehouseTransactionBO obj = validationContext as WarehouseTransactionBO;
				// Any other object type fails at once, before ProcessActions, so no actions run
				// and this method adds no error.
				if (obj == null)
				{
					return false;
				}
				TransactionEntryDto dto = createTransactionEntry(obj.Values);
				// The inner validator gets the same contextParams and errors, so its messages land
				// in the caller's collection, and its result becomes this validator's result.
				result = Validator.Validate(dto, contextParams, errors);
				ProcessActions(result, validationContext, contextParams, errors);
			}

			return result;
		}

		/// <summary>
		/// Copies the value object into the DTO shape the inner validator expects. Warehouse and
		/// transaction status enums are carried across by member name through Enum.Parse, which
		/// throws when a name has no match in the DTO enum. Warehouse types, operations, and
		/// person, institution and geo unit types are looked up in the shared enumeration tables.
		/// </summary>
		private TransactionEntryDto createTransactionEntry(WarehouseTransactionVO vo)
		{
			// A new transaction gets Guid.Empty as its Id instead of its own. Targets always holds
			// exactly one entry, built from the first non-null of Institution, Person and
			// Warehouse, and that entry is null if none of them is set. Type checks the same order
			// but also knows Activity, so an activity target gives ToActivity with a null Targets
			// entry. Person gender maps Unknown to null, Male to "M" and any other value to "F".
			// The source warehouse type is found by TypeKey, while a target warehouse type is
			// found by its WarehouseType name.
			TransactionEntryDto result = new TransactionEntryDto
			{
				Id = vo.IsNew ? System.Guid.Empty : vo.Id,
				CreateDate = vo.CreateDate,
				TransferDate = vo.TransferDate,
				TrnNum = vo.TrnNo,
				SrcWarehousId = vo.SourceWarehouse.Id,
				Warehouse = new WarehouseDto
				{
					Id = vo.SourceWarehouse.Id,
					Status = (WarehouseStatus)System.Enum.Parse(typeof(WarehouseStatus), vo.SourceWarehouse.Status.ToString()),
					Type = Dalnetix.EnumerationTables.AbstractEnumerationTable<Dalnetix.Warehouse.Service.Contract.ET.WarehouseTypes, Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto>.ET.FindByKey(vo.SourceWarehouse.Type.TypeKey),
					OwnerName = vo.SourceWarehouse.Owner.UserName,
					PrintName = vo.SourceWarehouse.Owner.UserName,
					OwnerId = vo.SourceWarehouse.Owner.Id
				},
				Operation = Dalnetix.EnumerationTables.AbstractEnumerationTable<Dalnetix.Warehouse.Service.Contract.ET.OperationTypes, Dalnetix.Warehouse.Service.Contract.Dto.OperationTypeDto>.ET.FirstOrDefault(x => x.Id == vo.Operation.Id),
				Status = (TransactionStatus)System.Enum.Parse(typeof(TransactionStatus), vo.Status.ToString()),
				Targets = new List<NamedObjectWithExtIdDto>
				{
					vo.Target.Institution != null ? new InstitutionDto
					{
						Id = vo.Target.Institution.Id,
						Name = vo.Target.Institution.DisplayName,
						InstitutionType = Dalnetix.EnumerationTables.AbstractEnumerationTable<Dalnetix.Common.Service.Contract.ET.InstitutionTypes, Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto>.ET.FindById(vo.Target.Institution.Type.Id),
						InstitutionTypeId = vo.Target.Institution.Type.Id,
						PrintName = vo.Target.Institution.DisplayName,
						SortName = vo.Target.Institution.DisplayName,
						Idno1 = vo.Target.Institution.IdNo1,
						Idno2 = vo.Target.Institution.IdNo2,
						Idno3 = vo.Target.Institution.IdNo3,
						Vdl = vo.Target.Institution.VDL,
						Address = vo.Target.Institution.Address != null ? new AddressDto
						{
							Id = vo.Target.Institution.Address.Id,
							Line1 = vo.Target.Institution.Address.AddressLine1,
							City = vo.Target.Institution.Address.City,
							Parish = vo.Target.Institution.Address.Parish,
							GeoUnit = vo.Target.Institution.Address.GeoUnit == null ? null : Dalnetix.EnumerationTables.AbstractEnumerationTable<Dalnetix.Common.Service.Contract.ET.GeoUnits, Dalnetix.Common.Service.Contract.Dto.GeoUnitDto>.ET.FindById(vo.Target.Institution.Address.GeoUnit.Id),
							PhoneWork1 = vo.Target.Institution.Address.PhoneWork1,
							PrintName = vo.Target.Institution.Address.PrintName,
							SortName = vo.Target.Institution.Address.SortName,
							AddressTypeId = vo.Target.Institution.Address.Type == null ? System.Guid.Empty : vo.Target.Institution.Address.Type.Id
						} : null
					} : vo.Target.Person != null ? new PersonSimpleDto
					{
						Id = vo.Target.Person.Id,
						FirstName = vo.Target.Person.FirstName,
						Gender = (vo.Target.Person.Gender == TelsaVio.Core.Values.PersonVO.PersonGender.Unknown) ? null : (vo.Target.Person.Gender == TelsaVio.Core.Values.PersonVO.PersonGender.Male ? "M" : "F"),
						Idno1 = vo.Target.Person.IdNo1,
						Idno2 = vo.Target.Person.IdNo2,
						Idno3 = vo.Target.Person.IdNo3,
						LastName = vo.Target.Person.LastName,
						MiddleName = vo.Target.Person.MiddleName,
						PersonTypeId = vo.Target.Person.Type != null ? vo.Target.Person.Type.Id : System.Guid.Empty,
						PersonTypeName = vo.Target.Person.Type != null ? Dalnetix.EnumerationTables.AbstractEnumerationTable<Dalnetix.Common.Service.Contract.ET.PersonTypes, Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto>.ET.FindById(vo.Target.Person.Type.Id).Name : string.Empty,
						PersonTypeKey = vo.Target.Person.Type != null ? Dalnetix.EnumerationTables.AbstractEnumerationTable<Dalnetix.Common.Service.Contract.ET.PersonTypes, Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto>.ET.FindById(vo.Target.Person.Type.Id).Key : string.Empty,
						PrintName = vo.Target.Person.PrintName,
						SortName = vo.Target.Person.SortName,
						Title1 = vo.Target.Person.TitleBefore,
						Title2 = vo.Target.Person.TitleAfter,
						BirthDate = vo.Target.Person.BirthDate,
						Ico = vo.Target.Person.Ico,
						BirthNumber = vo.Target.Person.BirthNumber,
						AddDate = vo.Target.Person.CreatedDate
					} : vo.Target.Warehouse != null ? new WarehouseDto
					{
						Id = vo.Target.Warehouse.Id,
						Status = (WarehouseStatus)System.Enum.Parse(typeof(WarehouseStatus), vo.Target.Warehouse.Status.ToString()),
						Type = Dalnetix.EnumerationTables.AbstractEnumerationTable<Dalnetix.Warehouse.Service.Contract.ET.WarehouseTypes, Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto>.ET.FindByKey(vo.Target.Warehouse.Type.WarehouseType.ToString()),
						OwnerName = vo.Target.Warehouse.Owner.UserName,
						PrintName = vo.Target.Warehouse.Owner.UserName,
						OwnerId = vo.Target.Warehouse.Owner.Id
					} : null
				},
				Items = vo.Items.Select(obj => new TransactionItemDto
				{
					Id = obj.Id,
					Idno1 = obj.IdNo1,
					Idno2 = obj.IdNo2,
					Idno3 = obj.IdNo3,
					ProductId = obj.ProductBatch.Product.Id,
					Amount = obj.Amount,
					Price = obj.Price,
					Batch = obj.ProductBatch.Batch,
					SapNumber = obj.ProductBatch.SAPNumber,
					Product = new WarehouseProductDto
					{
						Id = obj.ProductBatch.Product.Id,
						Batch = obj.ProductBatch.Batch,
						ExpirationDate = obj.ProductBatch.ExpirationDate,
						Price = obj.Price,
						Name = obj.ProductBatch.Product?.ProductName,
						SapNumber = obj.ProductBatch.SAPNumber,
						ProductTypeId = obj.ProductBatch.Product.Type != null ? obj.ProductBatch.Product.Type.Id : System.Guid.Empty
					},
					ExpirationDate = obj.ProductBatch.ExpirationDate
				}).ToList(),
				Description = vo.Description,
				Type = vo.Target.Institution != null ? TransactionType.ToInstitution : vo.Target.Person != null ? TransactionType.ToPerson : vo.Target.Warehouse != null ? TransactionType.ToWarehouse : vo.Target.Activity != null ? TransactionType.ToActivity : TransactionType.None,
				Accepting = true,
				IsReadOnly = false,
				AvailableStates = null,
				HasAttachment = false,
				CanSign = false
			};

			// Since Targets has one entry, TargetId is that entry's Id. It is Guid.Empty when the
			// target was an activity or nothing, because the entry is then null.
			result.TargetId = result.Targets.Any() && result.Targets.First() != null ? result.Targets.First().Id : System.Guid.Empty;

			return result;
		}
	}
}
