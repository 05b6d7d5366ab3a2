/*
 * Models a consulting client profile: family members, expenses, investments, property, protection,
 * vehicles and a summary, plus contact, ID card and GDPR consent details. The ClientProfileModel
 * constructor allocates most nested lists and sub-models so callers can add to them at once.
 * CreateEmpty goes further and pre-fills blank rows per property and vehicle type for an empty
 * form. A file-local extension class converts between season labels and dates, and between risk
 * codes and their Czech labels. GdprMarketing exposes its boolean flags through two string
 * properties, Form and Send, which encode and parse them as text.
 */
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WebClient.Mobile.Models.Consulting
{
    public class ClientProfileModel
        : ISupportsLogging
    {
        /// <summary>
        /// After construction only Id, PrintName and AnalyticsData are null and PresentationId is
        /// Guid.Empty; every other member holds its own new instance or an empty string.
        /// </summary>
        public ClientProfileModel()
        {
            Parents = new List<PersonModel>();
            Childrens = new List<PersonModel>();
            Expenses = new ExpensesModel();
            Investments = new List<InvestmentModel>();
            IronReserve = new IronReserveModel();
            FutureInvests = new List<FutureInvestModel>();
            ImmovableProperty = new List<PropertyModel>();
            ImPropProtection = new List<PropertyProtectionModel>();
            RespProtection = new ResponsibilityProtectionModel();
            VehicleProtection = new List<VehicleProtectionModel>();
            Exploration = new ExplorationModel();
            Summary = new SummaryModel();
            // These text members start as empty strings, unlike PrintName, which stays null until
            // assigned.
            Documents = string.Empty;
            Confirmation = string.Empty;
        }

        /// <summary>
        /// Nullable and null until assigned, whereas PresentationId below is a plain Guid that
        /// defaults to Guid.Empty.
        /// </summary>
        public Guid? Id { get; set; }
        public List<PersonModel> Parents { get; set; }
        public List<PersonModel> Childrens { get; set; }
        public ExpensesModel Expenses { get; set; }
        public List<InvestmentModel> Investments { get; set; }
        public List<PropertyModel> ImmovableProperty { get; set; }
        public IronReserveModel IronReserve { get; set; }
        public List<FutureInvestModel> FutureInvests { get; set; }
        public ExplorationModel Exploration { get; set; }
        public string Documents { get; set; }
        public string Confirmation { get; set; }
        public List<PropertyProtectionModel> ImPropProtection { get; set; }
        public List<VehicleProtectionModel> VehicleProtection { get; set; }
        public ResponsibilityProtectionModel RespProtection { get; set; }
        public SummaryModel Summary { get; set; }
        public string PrintName { get; set; }
        public List<TrackingDataModel> AnalyticsData { get; set; }
        public Guid PresentationId { get; set; }

        /// <summary>
        /// Builds a profile for a blank form: the constructor runs first, then the initializer
        /// replaces five of its empty lists with pre-filled rows. ImmovableProperty and
        /// ImPropProtection each get three rows for each of six type codes (18 rows). Investments
        /// gets the same six codes plus REKMODER (21 rows). VehicleProtection gets three AUTO and
        /// three MOTORKA rows (6), and FutureInvests gets three blank entries. Rows are grouped by
        /// type in the listed order, and each row is its own new instance. All other members keep
        /// the constructor's defaults.
        /// </summary>
        public static ClientProfileModel CreateEmpty()
        {
            return new ClientProfileModel()
            {
                ImmovableProperty = new List<PropertyModel>()
                {
                    new PropertyModel(){Type = "BYT" },
                    new PropertyModel(){Type = "BYT" },
                    new PropertyModel(){Type = "BYT" },
                    new PropertyModel(){Type = "DUM" },
                    new PropertyModel(){Type = "DUM" },
                    new PropertyModel(){Type = "DUM" },
                    new PropertyModel(){Type = "REKREACNI_OBJEKT" },
                    new PropertyModel(){Type = "REKREACNI_OBJEKT" },
                    new PropertyModel(){Type = "REKREACNI_OBJEKT" },
                    new PropertyModel(){Type = "POZEMEK" },
                    new PropertyModel(){Type = "POZEMEK" },
                    new PropertyModel(){Type = "POZEMEK" },
                    new PropertyModel(){Type = "BYTOVY_DUM" },
                    new PropertyModel(){Type = "BYTOVY_DUM" },
                    new PropertyModel(){Type = "BYTOVY_DUM" },
                    new PropertyModel(){Type = "KOMERCNI_OBJEKT" },
                    new PropertyModel(){Type = "KOMERCNI_OBJEKT" },
                    new PropertyModel(){Type = "KOMERCNI_OBJEKT" },
                },
                ImPropProtection = new List<PropertyProtectionModel>()
                {
                    new PropertyProtectionModel(){Type = "BYT" },
                    new PropertyProtectionModel(){Type = "BYT" },
                    new PropertyProtectionModel(){Type = "BYT" },
                    new PropertyProtectionModel(){Type = "DUM" },
                    new PropertyProtectionModel(){Type = "DUM" },
                    new PropertyProtectionModel(){Type = "DUM" },
                    new PropertyProtectionModel(){Type = "REKREACNI_OBJEKT" },
                    new PropertyProtectionModel(){Type = "REKREACNI_OBJEKT" },
                    new PropertyProtectionModel(){Type = "REKREACNI_OBJEKT" },
                    new PropertyProtectionModel(){Type = "POZEMEK" },
                    new PropertyProtectionModel(){Type = "POZEMEK" },
                    new PropertyProtectionModel(){Type = "POZEMEK" },
                    new PropertyProtectionModel(){Type = "BYTOVY_DUM" },
                    new PropertyProtectionModel(){Type = "BYTOVY_DUM" },
                    new PropertyProtectionModel(){Type = "BYTOVY_DUM" },
                    new PropertyProtectionModel(){Type = "KOMERCNI_OBJEKT" },
                    new PropertyProtectionModel(){Type = "KOMERCNI_OBJEKT" },
                    new PropertyProtectionModel(){Type = "KOMERCNI_OBJEKT" },
                },
                Investments = new List<InvestmentModel>()
                {
                    new InvestmentModel(){Property = new PropertyModel(){Type = "BYT" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "BYT" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "BYT" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "DUM" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "DUM" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "DUM" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "REKREACNI_OBJEKT" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "REKREACNI_OBJEKT" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "REKREACNI_OBJEKT" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "POZEMEK" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "POZEMEK" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "POZEMEK" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "BYTOVY_DUM" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "BYTOVY_DUM" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "BYTOVY_DUM" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "KOMERCNI_OBJEKT" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "KOMERCNI_OBJEKT" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "KOMERCNI_OBJEKT" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "REKMODER" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "REKMODER" } },
                    new InvestmentModel(){Property = new PropertyModel(){Type = "REKMODER" } },
                },
                VehicleProtection = new List<VehicleProtectionModel>()
                {
                    new VehicleProtectionModel() { Type = "AUTO" },
                    new VehicleProtectionModel() { Type = "AUTO" },
                    new VehicleProtectionModel() { Type = "AUTO" },
                    new VehicleProtectionModel() { Type = "MOTORKA" },
                    new VehicleProtectionModel() { Type = "MOTORKA" },
                    new VehicleProtectionModel() { Type = "MOTORKA" },
                },
                FutureInvests = new List<FutureInvestModel>()
                {
                    new FutureInvestModel(),
                    new FutureInvestModel(),
                    new FutureInvestModel(),
                }
            };
        }
    }

    /// <summary>
    /// Conversions between Czech season labels and dates, and between risk keys and Czech risk
    /// labels. File-local: the consulting models convert through the ConvertExt of
    /// InvestmentModel.extension.cs (day.month.year dates, English risk codes).
    /// </summary>
    file static class ConvertExt
    {
        /// <summary>
        /// Turns a label made of a season word, a space and a year into the first day of that
        /// season's month: Jaro gives month 3, Léto 6, Podzim 9 and Zima 12. The year text is
        /// parsed as a decimal and cast to int, so any fractional part is dropped; words after the
        /// year are ignored.
        /// </summary>
        public static DateTime TryMapDate(this string datestring)
        {
            // Null input raises the same exception type as an unknown season word.
            if (datestring == null)
                throw new FormatException("Can't convert string to proper DateTime.");

            // Splits on single spaces only, so a double space makes the second part empty and
            // decimal.Parse fails on it.
            var w = datestring.Split(' ');
            // A lone word, such as just a season or just a year, has no second part and is
            // rejected.
            if (w.Length > 1)
            {
                // The season match is exact and case-sensitive, so a lowercase season word falls
                // to the default branch.
                switch (w[0])
                {
                    case "Jaro":
                        // The DateTime constructor throws ArgumentOutOfRangeException if the
                        // parsed year is outside 1 to 9999.
                        return new DateTime((int)decimal.Parse(w[1]), 3, 1);
                    case "Léto":
                        return new DateTime((int)decimal.Parse(w[1]), 6, 1);
                    case "Podzim":
                        return new DateTime((int)decimal.Parse(w[1]), 9, 1);
                    case "Zima":
                        return new DateTime((int)decimal.Parse(w[1]), 12, 1);
                    default:
                        throw new FormatException($"Can't map '{w[0]}' to month.");
                }
            }
            else
                throw new FormatException("Can't convert string to proper DateTime.");
        }
        /// <summary>
        /// Reverses TryMapDate by reading only the month, so any day in March gives "Jaro " plus
        /// the year. The year is printed without padding, so a label whose year was written as 05
        /// comes back with 5. For any label TryMapDate accepts, the round trip returns the season
        /// word and the integer year.
        /// </summary>
        public static string TryMapDateValue(this DateTime date)
        {
            switch (date.Month)
            {
                case 3:
                    return "Jaro " + date.Year;
                case 6:
                    return "Léto " + date.Year;
                case 9:
                    return "Podzim " + date.Year;
                case 12:
                    return "Zima " + date.Year;
                default:
                    // Months other than 3, 6, 9 and 12 have no season label and throw here.
                    throw new FormatException($"Can't map '{date.Month}' to season.");
            }
        }
        /// <summary>
        /// Maps the eight English risk keys to Czech display labels; any other key, null included,
        /// comes back unchanged.
        /// </summary>
        public static string TryConvertRisk(this string riskkey)
        {
            switch (riskkey)
            {
                case "ELEMENT":
                    return "Živel";
                case "THIEF":
                    return "Odcizení";
                case "VANDALISM":
                    return "Vandalismus";
                case "OVERPOWER":
                    return "Přepětí";
                case "GLASS":
                    return "Skla";
                case "MISS_RENT":
                    return "Výpadek nájemného";
                case "ANIMALS":
                    return "Střet se zvěří";
                case "ACCIDENT":
                    return "Havárie";
                default:
                    return riskkey;
            }
        }
        /// <summary>
        /// Exact inverse of TryConvertRisk over the same eight pairs, so converting a key and back
        /// returns the original; unknown labels and null pass through unchanged.
        /// </summary>
        public static string TryConvertRiskValue(this string riskvalue)
        {
            switch (riskvalue)
            {
                case "Živel":
                    return "ELEMENT";
                case "Odcizení":
                    return "THIEF";
                case "Vandalismus":
                    return "VANDALISM";
                case "Přepětí":
                    return "OVERPOWER";
                case "Skla":
                    return "GLASS";
                case "Výpadek nájemného":
                    return "MISS_RENT";
                case "Střet se zvěří":
                    return "ANIMALS";
                case "Havárie":
                    return "ACCIDENT";
                default:
                    return riskvalue;
            }
        }
    }

    /// <summary>
    /// The mailing address fields are separate from City, Street, Zip and Country, and nothing here
    /// copies one set into the other.
    /// </summary>
    public class ContactModel
    {
        /// <summary>
        /// Bank and mailing fields start as empty strings and both GDPR objects are created. City,
        /// Street, Zip, Country, Email, Tel, Rc, Ico, SignUri and IdCard stay null, so readers must
        /// allow for null there.
        /// </summary>
        public ContactModel()
        {
            BankAccount = string.Empty;
            BankCode = string.Empty;
            MailingCity = string.Empty;
            MailingZip = string.Empty;
            MailingStreet = string.Empty;
            MailingCountry = string.Empty;
            GdprAgree = new GdprAgree();
            GdprMarketing = new GdprMarketing();
        }
        public string City { get; set; }
        public string Street { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public string MailingCity { get; set; }
        public string MailingStreet { get; set; }
        public string MailingZip { get; set; }
        public string MailingCountry { get; set; }
        public string Email { get; set; }
        public string Tel { get; set; }
        public string Rc { get; set; }
        public string Ico { get; set; }
        public string BankAccount { get; set; }
        public string BankCode { get; set; }
        public bool Elcom { get; set; }
        public bool Agree { get; set; }
        public string SignUri { get; set; }
        public IdCard IdCard { get; set; }
        public GdprAgree GdprAgree { get; set; }
        public GdprMarketing GdprMarketing { get; set; }
    }

    /// <summary>
    /// Every member is free text, ValidTo included, so no date format is enforced; ContactModel's
    /// constructor does not create an instance.
    /// </summary>
    public class IdCard
    {
        public string OP { get; set; }
        public string Passport { get; set; }
        public string Other { get; set; }
        public string BirthPlace { get; set; }
        public string CardNumber { get; set; }
        public string PublishingInstitution { get; set; }
        public string ValidTo { get; set; }
    }

    public class GdprAgree
    {
        /// <summary>
        /// Each consent field starts as an empty string rather than null.
        /// </summary>
        public GdprAgree()
        {
            Memorandum = string.Empty;
            Consulting = string.Empty;
            Photo = string.Empty;
            IdentityCard = string.Empty;
            BioSignature = string.Empty;
        }

        public string Memorandum { get; set; }
        public string Consulting { get; set; }
        public string Photo { get; set; }
        public string IdentityCard { get; set; }
        public string BioSignature { get; set; }
    }

    /// <summary>
    /// Marketing consent is stored as booleans; Form and Send are text views over them and hold no
    /// state of their own.
    /// </summary>
    public class GdprMarketing
    {
        public bool SendDocumentsInElectronic { get; set; }
        public bool SendNewsOnPhone { get; set; }
        public bool SendNewsOnPersonal { get; set; }
        public bool SendNewsOnPortal { get; set; }
        public bool SendNewsOnCallCentrum { get; set; }
        public bool SendNewsOnMail { get; set; }
        public bool ActivatePortal { get; set; }
        public bool AuthorizeViaPortal { get; set; }

        public string Form
        {
            get
            {
                // Only SendDocumentsInElectronic drives Form: true reads as "elektronická", false
                // as "písemná".
                return SendDocumentsInElectronic ? "elektronická" : "písemná";
            }
            // Any value other than exactly "elektronická", including null or "písemná", clears the
            // flag.
            set { SendDocumentsInElectronic = value == "elektronická"; }
        }

        public string Send
        {
            get
            {
                // Joins the set channels in a fixed order, each followed by '|' except mail. Phone
                // and mail give "telefon, email|pošta", phone alone gives "telefon, email|" with a
                // trailing bar, and no channels give an empty string.
                return (SendNewsOnPhone ? "telefon, email|" : "") + (SendNewsOnPersonal ? "osobní schůzka|" : "") + (SendNewsOnPortal ? "klientský portál|" : "") + (SendNewsOnCallCentrum ? "call centrum|" : "") + (SendNewsOnMail ? "pošta" : "");
            }
            set
            {
                // A null value leaves all flags as they are.
                if (value != null)
                {
                    // The setter only ever sets flags to true; a channel absent from the text
                    // keeps its previous value. The empty segment after a trailing bar matches
                    // nothing.
                    foreach (var item in value.Split('|'))
                    {
                        // Matching uses Contains, so a segment with extra text around a channel
                        // name still counts. The comma inside "telefon, email" is harmless because
                        // splitting is on '|' only.
                        if (item.Contains("telefon, email"))
                            SendNewsOnPhone = true;
                        if (item.Contains("osobní schůzka"))
                            SendNewsOnPersonal = true;
                        if (item.Contains("klientský portál"))
                            SendNewsOnPortal = true;
                        if (item.Contains("call centrum"))
                            SendNewsOnCallCentrum = true;
                        if (item.Contains("pošta"))
                            SendNewsOnMail = true;
                    }
                }
            }
        }

    }

    public class ExpensesModel
        : ISupportsLogging
    {
        /// <summary>
        /// The three reserves start as separate ObjectWithValue instances, and every decimal amount
        /// starts at zero.
        /// </summary>
        public ExpensesModel()
        {
            IronReserve = new ObjectWithValue();
            LiquidityReserve = new ObjectWithValue();
            ReserveFA = new ObjectWithValue();
            // Creates a list of five null strings, not an empty list: Count is 5 from the start,
            // so BankAccount[0] to BankAccount[4] can be assigned without adding first.
            BankAccount = new List<string>(new string[5]);
        }
        public decimal Alcohol { get; set; }
        public decimal Alimony { get; set; }
        public List<string> BankAccount { get; set; }
        public decimal CarFees { get; set; }
        public decimal Debts { get; set; }
        public decimal Food { get; set; }
        public decimal Housing { get; set; }
        public decimal InstallmentLoans { get; set; }
        public decimal NormalYearCosts { get; set; }
        public decimal OtherCosts { get; set; }
        public decimal SchoolFees { get; set; }
        public decimal TelFees { get; set; }
        public ObjectWithValue IronReserve { get; set; }
        public ObjectWithValue LiquidityReserve { get; set; }
        public ObjectWithValue ReserveFA { get; set; }
    }
}
