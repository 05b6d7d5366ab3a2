/*
 * Maps ContractDomain to the dbo table T3100_CONTRACT. Scalar properties go to columns suffixed
 * _3100, and many-to-one references go to ID_ foreign-key columns. Child collections are keyed by
 * foreign keys in the child tables. Every reference and collection uses Fetch.Select(), so related
 * rows come from separate SELECTs instead of joins.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class ContractMapping : BaseMap<ContractDomain>
{
	public ContractMapping() : base(3100, Cluster.VersionId_1, true, true)
	{
		Table("`T3100_CONTRACT`");
		Schema("dbo");

		References(x => x.Person).Class(typeof(Person)).Column("ID_0010_PERSON").Fetch.Select();
		Map(x => x.SupplierId, "ID_0001_SUPPLIER");
		// SupplierId and SupplierType are mapped as plain values, not references, so no entity is
		// loaded for them.
		Map(x => x.SupplierType, "ID_0002_SUPPLIER");

		References(x => x.Owner).Class(typeof(User)).Column("ID_0090_OWNER").Fetch.Select();
		References(x => x.Type).Class(typeof(DramerexType)).Column("ID_0023_COTYPE").Fetch.Select();
		References(x => x.Template).Class(typeof(ContractTemplate)).Column("ID_3107_COTEMP").Fetch.Select();
		// Attach, Type and State all point at DramerexType, each through its own column.
		References(x => x.Attach).Class(typeof(DramerexType)).Column("ID_0023_COATTACH").Fetch.Select();
		References(x => x.State).Class(typeof(DramerexType)).Column("ID_0023_COSTATETYPE").Fetch.Select();
		References(x => x.Address).Class(typeof(Address)).Column("ID_0011_ADDRESS").Fetch.Select();

		Map(x => x.Number, "CONTRNUM_3100");
		Map(x => x.Acceptor, "ACCEPTOR_3100");
		Map(x => x.Supplier, "SUPPLIER_3100");
		Map(x => x.Street, "STREET_3100");
		Map(x => x.City, "CITY_3100");
		Map(x => x.Zip, "ZIP_3100");
		Map(x => x.Country, "COUNTRY_3100");

		Map(x => x.Rc, "RC_3100");
		Map(x => x.Ico, "ICO_3100");
		Map(x => x.Dic, "DIC_3100");

		// CustomSqlType only changes the column type NHibernate emits when it generates the
		// schema, and the property mapping itself stays the same.
		Map(x => x.Description0, "DESC_3100_0").CustomSqlType("ntext");
		Map(x => x.Description1, "DESC_3100_1").CustomSqlType("ntext");
		Map(x => x.Description2, "DESC_3100_2").CustomSqlType("ntext");

		Map(x => x.AccountNumber, "ACCOUNTNUM_3100");
		Map(x => x.SpecSymbol, "ACCOUNTSPEC_3100");
		Map(x => x.VarSymbol, "ACCOUNTVAR_3100");
		Map(x => x.Iban, "ACCOUNTIBAN_3100");
		Map(x => x.Bank, "ACCOUNTBANK_3100");
		Map(x => x.ConstSymbol, "ACCOUNTKONST_3100");

		Map(x => x.SignatureDate, "SIGNATURE_DATE_3100");
		Map(x => x.SpecialistDeputy, "SPECIALISTDEPUTY_3100");

		Map(x => x.ProviderName, "PROVIDERNAME_3100");
		Map(x => x.ProviderAddress, "PROVIDERADDRESS_3100");
		Map(x => x.ProviderIco, "PROVIDERICO_3100");

		Map(x => x.Negotiator, "NEGOTIATOR_3100");
		Map(x => x.RelatedContractNo, "RELATEDCONTRNUM_3100");

		// Entries and Values are inverse, so the child side's Contract reference writes
		// ID_3100_CONTRACT, and adding an item to the collection alone does not set it. The third
		// argument 3111 matches CoValueMapping's base argument.
		HasManyActive(x => x.Entries, "ID_3100_CONTRACT", 3105).Inverse().Fetch.Select().AsBag();
		HasManyActive(x => x.Values, "ID_3100_CONTRACT", 3111).Inverse().Fetch.Select().AsBag();
		HasMany(x => x.States).KeyColumn("ID_3100_CONTRACT").Inverse().Fetch.Select().AsBag();
		HasMany(x => x.Attachments).KeyColumn("ID_3100_CONTRACT").Inverse().Fetch.Select().AsBag();
		// These two collections are not inverse, so this side updates ID_3100_PROFITING and
		// ID_3100_SOURCE itself. Both pass 3140 but key on different columns.
		HasManyActive(x => x.ProfitingCommissions, "ID_3100_PROFITING", 3140).Fetch.Select().AsBag();
		HasManyActive(x => x.SourceCommissions, "ID_3100_SOURCE", 3140).Fetch.Select().AsBag();

		References(x => x.Signator).Class(typeof(Person)).Column("ID_0010_SIGNATOR").Fetch.Select();
		// ParentContract points back at ContractDomain, so contracts can form a parent chain
		// through ID_3100_PARENT.
		References(x => x.ParentContract).Class(typeof(ContractDomain)).Column("ID_3100_PARENT").Fetch.Select();
		References(x => x.Product).Class(typeof(Dalnetix.Common.Domain.Product)).Column("ID_0600_PRODUCT").Fetch.Select();
		HasMany(x => x.Medias).KeyColumn("ID_3100_CONTRACT").Inverse().Fetch.Select().AsBag();
	}
}
