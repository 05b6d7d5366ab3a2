/*
 * Holds a currency's name, code, abbreviation and two optional date windows, plus its exchange
 * rates, and defines ExchangeRateVO as the record for one rate. Rates are held in two separate
 * places. The first is a dictionary keyed by destination code, filled through AddExchangeRate and
 * left out of XML. The second is a list of ExchangeRateVO objects, which XML serialization writes;
 * nothing in this class copies entries between them. CurrencyVO.Clone creates a new object and
 * passes it to the inherited Clone overload first. It then copies the scalar fields and each
 * dictionary pair into the clone's own dictionary.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelsaVio.Core.Values.Finance
{
    public class CurrencyVO : BaseVO
    {
        private string _name = "";
        private string _code = "";
        private string _abbreviation = "";
        /// <summary>
        /// Each bound of the primary and secondary windows is optional and is stored exactly as
        /// given.
        /// </summary>
        private DateTime? _primaryFrom;
        private DateTime? _primaryTo;
        private DateTime? _secondaryFrom;
        private DateTime? _secondaryTo;
        /// <summary>
        /// Readonly, so the dictionary instance is fixed for the object's life and only its
        /// contents change.
        /// </summary>
        private readonly Dictionary<String, double> _exchangeRates = new Dictionary<String, double>();
        [XmlIgnore]
        private List<ExchangeRateVO> _ExchangeRatesList = new List<ExchangeRateVO>();

        public CurrencyVO()
        {
        }

        public CurrencyVO(Guid pId)
        {
            Id = pId;
        }

        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public virtual string Code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
            }
        }

        public virtual string Abbreviation
        {
            get
            {
                return _abbreviation;
            }
            set
            {
                _abbreviation = value;
            }
        }

        public virtual DateTime? PrimaryFrom
        {
            get
            {
                return _primaryFrom;
            }
            set
            {
                _primaryFrom = value;
            }
        }

        public virtual DateTime? PrimaryTo
        {
            get
            {
                return _primaryTo;
            }
            set
            {
                _primaryTo = value;
            }
        }

        public virtual DateTime? SecondaryFrom
        {
            get
            {
                return _secondaryFrom;
            }
            set
            {
                _secondaryFrom = value;
            }
        }

        public virtual DateTime? SecondaryTo
        {
            get
            {
                return _secondaryTo;
            }
            set
            {
                _secondaryTo = value;
            }
        }

        /// <summary>
        /// XmlSerializer cannot serialize a Dictionary, so this property is ignored and only
        /// ExchangeRatesList is written. The getter returns the live dictionary, so changes made by
        /// a caller affect this object directly.
        /// </summary>
        [XmlIgnore]
        public virtual Dictionary<string, double> ExchangeRates
        {
            get
            {
                return _exchangeRates;
            }
        }

        public virtual List<ExchangeRateVO> ExchangeRatesList
        {
            get
            {
                return _ExchangeRatesList;
            }
            set
            {
                _ExchangeRatesList = value;
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if destCurrency is already a key, so each
        /// destination can be added only once. A null destCurrency throws ArgumentNullException.
        /// </summary>
        public virtual void AddExchangeRate(String destCurrency, double rate)
        {
            _exchangeRates.Add(destCurrency, rate);
        }

        /// <summary>
        /// The clone gets its own dictionary, so adding rates to it leaves this object unchanged.
        /// ExchangeRatesList is not copied, so the clone starts with an empty list.
        /// </summary>
        public virtual CurrencyVO Clone()
        {
            CurrencyVO currency = new CurrencyVO();
            Clone(currency);
            currency.Name = Name;
            currency.Code = Code;
            currency.Abbreviation = Abbreviation;
            currency.PrimaryFrom = PrimaryFrom;
            currency.PrimaryTo = PrimaryTo;
            currency.SecondaryFrom = SecondaryFrom;
            currency.SecondaryTo = SecondaryTo;
            foreach (KeyValuePair<string,double> pair in _exchangeRates)
            {
                currency._exchangeRates.Add(pair.Key, pair.Value);
            }
            return currency;
        }

        /// <summary>
        /// Always returns 3600. The setter discards whatever is assigned, so this property cannot
        /// change the value.
        /// </summary>
        public override int BeTypeNumber
        {
            get
            {
                return 3600;
            }
            set
            {
                
            }
        }
    }

    public class ExchangeRateVO : BaseVO
    {
        private string _sourceCurrencyCode = "";
        private string _destCurrencyCode = "";
        /// <summary>
        /// Nullable, so an exchange rate record can exist before a rate value is set.
        /// </summary>
        private double? _rate;

        public ExchangeRateVO()
        {
        }

        public ExchangeRateVO(Guid pId)
        {
            Id = pId;
        }

        public string SourceCurrencyCode
        {
            get
            {
                return _sourceCurrencyCode;
            }
            set
            {
                _sourceCurrencyCode = value;
            }
        }

        public string DestinationCurrencyCode
        {
            get
            {
                return _destCurrencyCode;
            }
            set
            {
                _destCurrencyCode = value;
            }
        }

        public double? Rate
        {
            get
            {
                return _rate;
            }
            set
            {
                _rate = value;
            }
        }

        /// <summary>
        /// Calls the inherited Clone overload first, then copies both codes and Rate. These are
        /// strings and a nullable double, so the copy shares no mutable state with the source
        /// through these fields.
        /// </summary>
        public ExchangeRateVO Clone()
        {
            ExchangeRateVO exchangeRate = new ExchangeRateVO();
            Clone(exchangeRate);
            exchangeRate.SourceCurrencyCode = SourceCurrencyCode;
            exchangeRate.DestinationCurrencyCode = DestinationCurrencyCode;
            exchangeRate.Rate = Rate;
            return exchangeRate;
        }
    }
}
