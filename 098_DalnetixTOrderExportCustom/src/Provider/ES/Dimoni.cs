using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Text;
using System.Xml;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Polly;
using Serilog;
using Spring.Transaction.Interceptor;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Data.Sql;
using DramerexTypeSL = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<TelsaVio.Core.Values.ProductTypeVO, welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<TelsaVio.Core.Values.ProductTypeVO>>;
using Welvolor.Dimoni;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES
{
    public class Dimoni : IDimoni
    {
        private static readonly Guid PaymentDueDateProfileId = new Guid("D89F9264-6C2C-4883-956F-CAA93C06C3BB");
		private static readonly Guid PaymentConditionProfileId = new Guid("233c03b9-d54f-4964-963b-53a6e60d9142");
		private static readonly Guid ChannelProfileId = new Guid("7d423052-286f-4cb6-8bf6-57865230ef38");
		private static readonly Guid CreditLineProfileId = new Guid("2e2fc38c-f647-46f2-a2cd-3f68cf63101b");
		private static readonly Guid VatCodeProfileId = new Guid("8e5e6761-6f72-49e1-8cdd-e2ba3949969f");
		private static readonly Guid EmailFacturadoProfileId = new Guid("b33b82a0-0047-44c5-a64e-d1a62c9fa1a0");
		private static readonly Guid RazonSocialProfileId = new Guid("5BD7D31E-6444-423D-837E-F9047B5C0D72");

		private static readonly ILogger Log = Serilog.Log.ForContext<Dimoni>();
		private static readonly Guid[] OrderStatesToSendIds = new[] {

			new Guid("23D7B774-2ADF-44C0-9E5D-A31803BEFD8D"),

		};

		private const string LastClientSyncSettingKey = "DimoniLastClientSync";

		private const string OrdersExportNumberKey = "DimoniOrdersExportNumber";

		private static readonly Guid AcknowledgeProfileId = new Guid("D099B32D-48EE-465A-9194-E647158DD8A9"); 

		private static readonly String ProductStockAwareTamplateNamePart = "Directo";

		private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

		private static readonly System.Xml.Serialization.XmlSerializer Serializer = new System.Xml.Serialization.XmlSerializer(typeof(eDimoni));

		/// <summary>
		/// ASCII encoding without a declaration is used for the written export files.
		/// </summary>
		private static readonly XmlWriterSettings XmlWriterSettings = new XmlWriterSettings()
		{
			Encoding = Encoding.ASCII,
			OmitXmlDeclaration = true
		};

		private static readonly UserVO ChangeUser = new UserVO { LoginName = "dimoni_import" };

		private static readonly Guid[] TransferTemplatesIds = new[]
		{
			new Guid("62581965-5F9D-4F9A-A699-A3C094C9794B"),
			new Guid("411C51B2-51D0-46E3-9C65-D5C7D97D9310"),
			new Guid("093C720F-00AD-4936-B26E-E2D3E9484718"),
			new Guid("9B875D42-08E9-4BAA-AFAA-ECCEC78E4283"),
		};

		/// <summary>
		/// Update account infos
		/// </summary>
		private void UpdateClients(typeAccount[] accounts)
		{
			if(accounts == null || !accounts.Any())
			{
				return;
			}

			foreach(var account in accounts)
			{
				// Accounts are matched to active institutions by Idno2; accounts with no match are
				// logged and skipped.
				var id = Dao.GetActive<Institution>()
							.Where(i => i.Idno2 == account.code)
							.Select(i => i.Id)
							.FirstOrDefault();
				if(id == Guid.Empty)
				{
					Log.Warning("Can't find institution with Idno2: {0}, skipping", account.code);
					continue;
				}
		
				// Status A maps to "Confirmed"; IsAcknowledged compares against exactly this
				// string.
				DynFldItemBO.SaveValueIfChanged(id, AcknowledgeProfileId, (account.DebtorData.ComerData.status == typeAccountDebtorDataComerDataStatus.A ? "Confirmed" : "NOT confirmed"), ChangeUser, true, DynFldItemVO.DynFldValueType.String);
				DynFldItemBO.SaveValueIfChanged(id, PaymentConditionProfileId, account.DebtorData.Debtor.PaymentCondition.code, ChangeUser, true, DynFldItemVO.DynFldValueType.String);
				// The channel profile stores the code of the debtor's own bank account.
				DynFldItemBO.SaveValueIfChanged(id, ChannelProfileId, account.DebtorData.Debtor.OwnBankAccount.code, ChangeUser, true, DynFldItemVO.DynFldValueType.String);
			
				DynFldItemBO.SaveValueIfChanged(id, CreditLineProfileId, account.DebtorData.Debtor.CreditLine, ChangeUser, true, DynFldItemVO.DynFldValueType.String);
				DynFldItemBO.SaveValueIfChanged(id, VatCodeProfileId, account.DebtorData.ComerData.VAT, ChangeUser, true, DynFldItemVO.DynFldValueType.String);
				DynFldItemBO.SaveValueIfChanged(id, RazonSocialProfileId, account.DebtorData.Debtor.Name, ChangeUser, true, DynFldItemVO.DynFldValueType.String);
			}
		}

		private static string GetVatCode(Institution institution)
		{
			// The second letter is 'S' when the tax id is empty or starts with a letter, otherwise
			// 'C'.
			var b = String.IsNullOrEmpty(institution.Ico) || Char.IsLetter(institution.Ico[0]) ? 'S' : 'C';
			// Zip codes starting with 35 or 38 give the prefix "IG", all others and empty zips
			// "N"; for example zip 38001 with tax id 12345678 gives "IGC".
			return $"{((string.IsNullOrEmpty(institution.Address.Zip) ||(!institution.Address.Zip.StartsWith("35") && !institution.Address.Zip.StartsWith("38"))) ? "N" : "IG")}{b}";
		}

		private string GetInstitutionCode(Institution institution)
		{
			if (String.IsNullOrEmpty(institution.Idno2))
			{
				char c;
				switch (institution.InstitutionType.Name)
				{
					case "Almacén":
					case "Distribuidor":
					case "Mayorista":
						c = 'M';
						break;
					case "Compras":
					case "Parafarmacia":
					case "Botiquín":
					case "Farmacia":
					case "Central de Compras":
					case "Cooperativa":
					case "Grupo de Compras":
					case "Farmacia y Parafarmacia Online":
					case "Centro Penitenciario":
					case "Mutua":
						c = 'F';
						break;
					case "Consultas Externas":
					case "Consultas Privadas":
					case "Ambulatorio":
					case "Hospital Militar":
					case "Centro de Salud":
					case "Centro Hospitalario General":
					case "Centro Hospitalario Regional":
					case "Centro Hospitalario Universitario":
					case "Área de Salud":
					case "Centro de Dia":
					case "Centro Socio Sanitario":
					case "Equipo Atención Primaria":
					case "Grupo Hospitalario Privado":
					case "Urgencias, Emergencias":
					case "Medicina de Trabajo":
					case "Complejo Hospitalario":
					case "Farmacia Hospitalaria":
						c = 'H';
						break;
					default:
						c = 'X';
						break;
				}

				// The next code is the highest numeric suffix after the first two characters of
				// existing "C" codes plus one, left-padded to six digits: a max of 42 with a
				// pharmacy type gives "CF000043". Int32.Parse throws if any such suffix is not a
				// plain integer.
				var max = Int32.Parse(Dao.GetQuery<Institution>().Where(i => i.Idno2.StartsWith("C")).Max(i => i.Idno2.Substring(2)));
				// The prefix letter comes from the institution type name; unknown types get 'X'.
				institution.Idno2 = $"C{c}{(max + 1).ToString().PadLeft(6, '0')}";
				var businessObject = new InstitutionBO(institution.Id);
				// The business object is loaded before only IdNo2 is changed, so saving it keeps
				// the other stored values.
				InstitutionDO.Instance.find(businessObject.Values);
				businessObject.Values.IdNo2 = institution.Idno2;
				businessObject.save(ChangeUser);
			}

			return institution.Idno2;
		}

		private bool IsAcknowledged(Guid institutionId)
		{
			return "Confirmed".Equals(DynFldItemBO.findValue(AcknowledgeProfileId, institutionId)?.Value);
		}

		private static Welvolor.Dimoni.Address GetAddress(Common.Domain.Address address)
		{
			return GetAddress(address.CreateDto());
		}

		private static Welvolor.Dimoni.Address GetAddress(AddressDto address)
		{
			var a = new Welvolor.Dimoni.Address()
			{
				PostalCode = address.Zip?.Replace("-", ""),
				City = TrimLength(address.City, 36),
				State = address?.Zip?.Substring(0, 2),
				Country = "011",
				Phone = address.PhoneWork1,
				DirEMail = address.EmailWork,
			};

			if (address.Line1?.Length > 36)
			{
				// A long first line is cut at the last space within the first 36 characters so
				// words stay whole; the rest goes to line two, also capped at 36. Text past 72
				// characters is dropped.
				var splitIndex = TrimLength(address.Line1, 36).LastIndexOf(' ');
				if (splitIndex > 0)
				{
					a.AddressLine1 = address.Line1.Substring(0, splitIndex).Trim();
					a.AddressLine2 = TrimLength(address.Line1.Substring(splitIndex).TrimStart(), 36).TrimEnd();
				}
				else
				{
					a.AddressLine1 = address.Line1.Substring(0, 36);
					a.AddressLine2 = TrimLength(address.Line1.Substring(36), 36);
				}
			}
			else
			{
				a.AddressLine1 = address.Line1;
			}
			return a;
		}

		private static string TrimLength(string s, int maxLength)
		{
			if(s == null || s.Length <= maxLength)
			{
				return s;
			}
			return s.Substring(0, maxLength);
		}

		public Dalnetix.Core.Dao.IHibernateDaoSupportImpl Dao { get; set; }

		public Dalnetix.TOrder.Service.Contract.IManageOrderService ManageOrderService { get; set; }

		public Dalnetix.Common.Service.Contract.IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }

		/// <summary>
		/// Products and accounts are updated in one transaction, so a failure in either rolls back
		/// both.
		/// </summary>
		[Transaction]
		public void Process(string content)
		{
			// The whole raw payload is logged before parsing, so a feed that fails to deserialize
			// can still be inspected.
			Log.Information("Received data: " + content);

			var data = (eDimoni)Serializer.Deserialize(new StringReader(content));
			Log.Information("Data parsed");


			UpdateProducts(data.Items);
			UpdateClients(data.Accounts);
		}

		private static void SaveFile(eDimoni data, string outputFolder, string type, string key)
		{
			var now = DateTime.Now;
			// The file name holds the type, the local date and time to the second, and the key, so
			// two files of the same type and key in the same second share a name.
			using (XmlWriter xmlWriter = XmlWriter.Create(Path.Combine(outputFolder, $"Di{type}_{now:yyyyMMdd}_{now:HHmmss}_{key}.xml"), XmlWriterSettings))
			{
				Serializer.Serialize(xmlWriter, data);
			}
		}

		private void UpdateProducts(Item[] items)
		{
			if (items == null || !items.Any())
			{
				return;
			}

			// Only templates whose name contains the stock-aware name part have their item
			// availability driven by the feed.
			var toTemplates = welvolor.dalnetix.Core.Objects.TransferOrders.TOtemplateBO.List().Where(t => t.Name.Contains(ProductStockAwareTamplateNamePart)).Select(t => t.Id).ToList();
			var toItems = welvolor.dalnetix.Core.Objects.TransferOrders.TOitemBO.List().Where(i => toTemplates.Contains(i.TOtemplate.Id)).ToList();

			foreach (var item in items)
			{
				// Only codes of the form V plus 7 digits, ME plus 4 digits, or anything starting
				// with VT are imported; other codes and items whose status is not A are skipped.
				bool isValid = (item.code.StartsWith("V") && item.code.Length == 8 && item.code.Substring(1).All(char.IsDigit)) ||
						(item.code.StartsWith("ME") && item.code.Length == 6 && item.code.Substring(2).All(char.IsDigit)) ||
						(item.code.StartsWith("VT"));
			
				if (item.status != typeItemStatus.A || !isValid)
				{
					continue;
				}

				// Unknown codes create a new basic product whose SalesDataId is one more than the
				// current maximum, or 1 when no product has one.
				var product = TelsaVio.Core.Objects.StaticLists.ProductSL.Instance.List.FirstOrDefault(p => p.IdNo1 == item.code) ?? new ProductVO()
				{
					Type = DramerexTypeSL.Instance.GetItemByKey("BASIC_PRODUCT"),
					Brand = new ProductBrandVO(new Guid("05be1088-0ff9-44d5-b623-8f04d5b1c1d5")),
					IdNo1 = item.code,
					EAN = item.codbarra,
					SalesDataId = ProductDO.Instance.ListAll().Select(p => (int?)p.SalesDataId).Max().GetValueOrDefault() + 1
				};

				// A TermSale of 9 marks the product as unavailable, which disables its items in
				// the stock-aware templates.
				bool isAvailable = item.TermSale != 9;
				// IsNew is captured before the save below, because saving may clear it and the
				// product must still be added to the cached list.
				bool isNewProduct = product.IsNew;

				// A new product is saved only here, when its name differs from the feed
				// description.
				if (product.ProductName != item.Description)
				{
					product.ProductName = item.Description;
					ProductDO.Instance.Save(product, ChangeUser);
				}

				foreach (var i in toItems.Where(i => i.Product.Id == product.Id && i.Enabled != isAvailable))
				{
					i.Enabled = isAvailable;
					TOitemBO.Save(i, ChangeUser);
				}

				if (isNewProduct)
				{
					TelsaVio.Core.Objects.StaticLists.ProductSL.Instance.List.Add(product);
				}

				UpdatePrice(product, welvolor.dalnetix.Core.Values.ProductPriceTypeVO.Types.Sales, item.Prices.PVB);
				// The purchase price is taken from the item's Dimensions.Length field of the feed,
				// not from its Prices block.
				UpdatePrice(product, welvolor.dalnetix.Core.Values.ProductPriceTypeVO.Types.Purchase, item.Dimensions.Length);
			}
		}

		private void UpdatePrice(TelsaVio.Core.Values.ProductVO product, welvolor.dalnetix.Core.Values.ProductPriceTypeVO.Types priceType, float price)
		{
			// Rounding to four decimals before comparing keeps float noise from counting as a
			// change and writing a new price row on every import.
			var newPrice = (decimal)Math.Round(price, 4);
			var productPrice = welvolor.dalnetix.Core.Objects.StaticLists.ProductPriceSL.Instance.GetPricesForProductAndType(product, priceType)
							.IsDateValidInclusive(pp => DateTime.Today, pp => pp.ValidFrom, pp => pp.ValidTo)
							.FirstOrDefault() ?? new ProductPriceVO
							{
								Product = product,
								Type = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<welvolor.dalnetix.Core.Values.ProductPriceTypeVO>.Instance.GetItemByKey(welvolor.dalnetix.Core.Values.ProductPriceTypeVO.mapTypesToString(priceType)),
								Currency = "EUR"
							};

			if (productPrice.Price != newPrice)
			{
				// A price already valid before today is closed off yesterday and replaced by a new
				// row starting today, so the old value stays in history; a price that starts
				// today, or one just created, is overwritten in place instead.
				if (!productPrice.IsNew && productPrice.ValidFrom != DateTime.Today)
				{
					productPrice.ValidTo = DateTime.Today.AddDays(-1);
					ProductPriceDO.Instance.save(productPrice, ChangeUser);

					productPrice = new ProductPriceVO
					{
						Product = product,
						Type = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<welvolor.dalnetix.Core.Values.ProductPriceTypeVO>.Instance.GetItemByKey(welvolor.dalnetix.Core.Values.ProductPriceTypeVO.mapTypesToString(priceType)),
						Currency = "EUR",
						ValidFrom = DateTime.Today,
						ValidTo = DateTime.MaxValue
					};

					// The new row is added to the cached price list so later lookups in the same
					// run find it without reloading.
					welvolor.dalnetix.Core.Objects.StaticLists.ProductPriceSL.Instance.List.Add(productPrice);
				}
				
				productPrice.Price = newPrice;
				ProductPriceDO.Instance.save(productPrice, ChangeUser);
			}
		}

		private void PopulateOperation(typeOperation add, TransferOrderDto order)
		{
			// Orders from the listed transfer templates are sent as operation "PT", all others as
			// "VP".
			add.codeOpa = TransferTemplatesIds.Contains(order.TemplateId) ? "PT" : "VP";
			// The number is sent as "-1" and the order's own number goes in RefExt.
			add.number = "-1";
			add.codeSerie = order.Template.Id.Equals(new Guid("669c58d8-7974-4163-af46-54752261c530")) ? "DRT" : "D00";
			add.Date = order.Date;
			add.DateSpecified = true;
			add.ExtraText = order.Note;
			add.RefExt = order.OrderNumber;
			add.Currency = "978";
			add.YourRef = TrimLength(order.DistributorOrderNumber, 20);
			add.DeliverTo = new typeOperationDeliverTo
			{
				Address = GetAddress(order.Institution.Address)
			};
			add.DeliverTo.Address.type = AddressType.D;
			add.PaymentConditions = new typeOperationPaymentConditions
			{
				PaymentCondition = new PaymentCondition()
			};

			// The payment code is 'T' for transfer payments or 'G' otherwise, followed by the
			// due-date value, for example "T30".
			char paymentType = "TO_PAYMENT_TRANSFER".Equals(order.PaymentType?.Key) ? 'T' : 'G'; var paymentCondition = new PaymentCondition { code = $"{paymentType}{order.PaymentDueDate}" }; add.PaymentConditions.PaymentCondition = paymentCondition;
			// When a user has several details, the one with the lowest Flag supplies the resource
			// code.
			var code = Dao.GetActive<UserDetail>()
						.Where(d => d.User.Id == order.Owner)
						.OrderBy(d => d.Flag)
						.Select(d => d.PersonalNo)
						.FirstOrDefault();

			add.Resource = new Resource
			{
				code = code,
				Name = order.OwnerName,
			};

			// The total is summed over all items, including those with no paid amount that produce
			// no paid line.
			add.TotalOperation = (float)order.Items.Sum(x => x.Amount * x.UnitPrice);

			int adc = 1;
			var lines = new List<typeOperationOperationLine>();
			foreach (var orderItem in order.Items)
			{
				// Items with a zero amount get no paid line but may still get a free-goods line
				// below.
				if (orderItem.Amount > decimal.Zero)
				{
					var oLine = new typeOperationOperationLine();
					oLine.lineNo = (adc++).ToString();
					oLine.pricezero = typeOperationOperationLinePricezero.S;
					oLine.Warehouse = new Warehouse();
					oLine.Warehouse.code = "E1";
					oLine.Item = new Item();
					oLine.Item.code = orderItem.Product.Idno1;
					oLine.Item.Description = orderItem.Product.Name;
					oLine.Quantity = (float)orderItem.Amount;
					oLine.Price = (float)orderItem.UnitPrice;
					oLine.Discounts = new typeDiscountItemLineDiscountItemValue[]
					{
						new ()
						{
							number = "1",
							Value = new Welvolor.Dimoni.Value
							{
								type = Welvolor.Dimoni.ValueType.P,
								Value1 = (float)orderItem.Discount
							}
						}
					};
					lines.Add(oLine);
				}

				// Free pieces and Pieces2 are sent together as a separate line with a 100 percent
				// discount, so one order item can produce two lines; line numbers still run
				// consecutively from 1.
				if ((orderItem.FreePieces > decimal.Zero) || (orderItem.Pieces2 != null && orderItem.Pieces2 > 0))
				{
					var oLine2 = new typeOperationOperationLine();
					oLine2.lineNo = (adc++).ToString();
					oLine2.pricezero = typeOperationOperationLinePricezero.S;
					oLine2.Warehouse = new Warehouse();
					oLine2.Warehouse.code = "E1";
					oLine2.Item = new Item();
					oLine2.Item.code = orderItem.Product.Idno1;
					oLine2.Item.Description = orderItem.Product.Name;
					oLine2.Quantity = (float)(orderItem.FreePieces + (orderItem.Pieces2 ?? 0));
					oLine2.Price = (float)orderItem.UnitPrice;
					oLine2.Discounts = new typeDiscountItemLineDiscountItemValue[]
					{
						new ()
						{
							number = "1",
							Value = new Welvolor.Dimoni.Value
							{
								type = Welvolor.Dimoni.ValueType.P,
								Value1 = 100
							}
						}
					};
					lines.Add(oLine2);
				}
			}

			add.OperationLines = lines.ToArray();
		}
	}
}
