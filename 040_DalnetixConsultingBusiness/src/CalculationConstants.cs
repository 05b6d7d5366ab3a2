/*
 * Holds one process-wide set of numeric constants and lookup tables that calculation code reads
 * through the Instance singleton. The static field initializer runs the private constructor once.
 * That constructor fills a named-value dictionary, four SortedDictionary range tables and a
 * per-year table of PensionAge rows before Instance can be read. The accessor methods hand out
 * these dictionaries themselves, so callers see the ascending key order and exactly the entries
 * set here. PensionAge pairs a male age with female ages indexed by a count of children.
 */
namespace Dalnetix.Consulting.Business
{
	using System;
	using System.Collections.Generic;
	using Serilog;
	using System.Linq;

	public class CalculationConstants
	{
		/// <summary>
		/// Holds one row of the pension age table: a year, a single male age and female ages whose
		/// position is the children count. Year and MaleAge have private setters, and the map is
		/// filled only in the constructor.
		/// </summary>
		public class PensionAge
		{
			/// <summary>
			/// Keys run from 0 to n-1 in the order the ages were passed, so Last() yields the age
			/// for the highest listed count.
			/// </summary>
			private SortedDictionary<int, int> femaleChildrenMap = new SortedDictionary<int, int>();

			/// <summary>
			/// Each params value is stored under its index. With no female ages the map stays
			/// empty, and GetFemaleAge then throws from Last() whenever a lookup misses.
			/// </summary>
			public PensionAge(int year, int maleAge, params int[] femaleAge) {
				this.Year = year;
				this.MaleAge = maleAge;
				for (int i = 0; i < femaleAge.Length; i++) {
					this.femaleChildrenMap.Add(i, femaleAge[i]);
				}
			}

			public int Year { get; private set; }

			public int MaleAge { get; private set; }

			/// <summary>
			/// Returns the age stored for exactly this children count. Any count not listed,
			/// including negatives and counts past the end, falls back to the last entry. For the
			/// 1950 row with female ages 61, 59, 58, 57, 57, 55, GetFemaleAge(2) gives 58 and
			/// GetFemaleAge(9) gives 55.
			/// </summary>
			public int GetFemaleAge(int children) {
				int res;
				if (this.femaleChildrenMap.TryGetValue(children, out res)) {
					return res;
				} else {
					return this.femaleChildrenMap.Last().Value;
				}
			}
		}

		//Log
		private static readonly ILogger log = Log.ForContext<CalculationConstants>();
		/// <summary>
		/// Because the constructor is private, this is the only instance, and every caller shares
		/// the same tables.
		/// </summary>
		private static readonly CalculationConstants instance = new CalculationConstants();

		/// <summary>
		/// Keys are ascending amount thresholds, each paired with a rate. The Double.MaxValue key
		/// sorts last, so every finite amount lies at or below some key. For example, the smallest
		/// key not below 50000 is 100548, paired with 0.19.
		/// </summary>
		private readonly SortedDictionary<double, double> calculationBaseTable = new SortedDictionary<double, double>();
		private readonly SortedDictionary<double, double> disabilityDegreeTable = new SortedDictionary<double, double>();
		/// <summary>
		/// Keyed by year, with one row for each year from 1936 through 2025. A year outside that
		/// span has no entry, so an indexer lookup on it throws KeyNotFoundException.
		/// </summary>
		private readonly SortedDictionary<int, PensionAge> pensionAgeTable = new SortedDictionary<int, PensionAge>();
		/// <summary>
		/// Keys ascend 863, 1295, 2589 with values 0.9, 0.6, 0.3. Unlike the calculation base table
		/// there is no catch-all key, so an amount above 2589 is above every key.
		/// </summary>
		private readonly SortedDictionary<double, double> dailyAssesmentBaseTable = new SortedDictionary<double, double>();
		/// <summary>
		/// Has the same shape as the daily table, with thresholds 151.03, 226.63 and 453.08 and the
		/// same three values in the same order.
		/// </summary>
		private readonly SortedDictionary<double, double> hourlyAssesmentBaseTable = new SortedDictionary<double, double>();

		/// <summary>
		/// Indexer assignments overwrite a repeated name instead of throwing, so a second
		/// assignment to one key wins without notice.
		/// </summary>
		private readonly Dictionary<string, double> values = new Dictionary<string, double>();

		#region Constructor

		/// <summary>
		/// SortedDictionary.Add throws ArgumentException on a repeated key. Adding a year or
		/// threshold twice would therefore make the type initializer fail, and every later use of
		/// Instance would throw TypeInitializationException.
		/// </summary>
		private CalculationConstants() {
			values["TO_SECURE_BIAS"] = 100000;
			values["CHILD_MAX_AGE"] = 26;
			values["AVG_AGE_START_PENSION_INSURANCE"] = 21;
			values["ADULT_AGE"] = 18;
			// These divisions are done in double: 1.5 / 100 stores 0.015 and 40.0 / 100 stores
			// 0.4.
			values["CSSZ_PERCENT"] = 1.5 / 100;
			values["ORPHAN_PENSION_FORMULA_PERCENT"] = 40.0 / 100;
			// The double divisor forces floating division, so this yields 71.4, whereas integer
			// division, 714 / 10, would give 71.
			values["WAGE_COMPENSATION_MULTIPLIER"] = 714 / 10.0;
			values["SICKNESS_COMPENSATION_MULTIPLIER"] = 5.3999999999999995;
			values["HOSPITALIZATION_BIAS"] = 0;
			values["CHILD_DAILY_COMP_MINIMUM"] = 300;
			values["SERIOUS_DISEAE_MINIMUM"] = 100000;
			values["REG_SPORT_YES_VALUE"] = 1000000;
			values["REG_SPORT_NO_VALUE"] = 500000;
			values["PHYSICAL_DAMAGE_MULTIPLIER"] = 500;
			values["YEARS_OF_LACK_DEFAULT"] = 5;
			values["REQUIRED_PENSION_DEFAULT"] = 10000;
			values["PENSION_YEARS_DEFAULT"] = 15;
			values["W_SUPER_GROSS"] = 1.34;
			values["W_TAX"] = 0.15;
			values["W_TAX_DISCOUNT"] = 2070;
			values["W_HEALTH_CARE"] = 0.11;
			values["W_SOCIAL_CARE"] = 0.34;
			values["W_MATERNITY_PENSION"] = 25903;
			values["BASE_ASSESMENT"] = 2330;
			values["YEARS_PERMANENT_INJURY"] = 10;
			values["MINIMUM_PERMANENT_INJURY"] = 300000;
			values["MINIMUM_DAILY_COMPENSATION"] = 200;
			values["BODY_DAMAGE_MULTIPLIER"] = 500;
			values["YOUNG_AGE"] = 26;
			values["WAGE_START_FROM"] = 3;

			#region Calculation base

			//Calculation ranges
			calculationBaseTable.Add(11061, 1);
			calculationBaseTable.Add(29195, 0.27);
			calculationBaseTable.Add(100548, 0.19);
			calculationBaseTable.Add(Double.MaxValue, 0.06);

			#endregion
			
			#region Disability Degree

			disabilityDegreeTable.Add(1, 0.5 / 100);	//Less then 30% disability degree
			disabilityDegreeTable.Add(2, 0.75 / 100);	//Between 30% and 40% disability degree
			disabilityDegreeTable.Add(3, 1.5 / 100);	//Above 40% disability degree

			#endregion

			#region Pension age

			// Each row lists the male age and then female ages for 0, 1, 2 and more children.
			// Every row carries six female ages, so counts of five or more all return the sixth
			// value.
			pensionAgeTable.Add(1936, new PensionAge(1936, 60, 57, 56, 55, 54, 54, 53));
			pensionAgeTable.Add(1937, new PensionAge(1937, 60, 57, 56, 55, 54, 54, 53));
			pensionAgeTable.Add(1938, new PensionAge(1938, 60, 57, 56, 55, 54, 54, 53));
			pensionAgeTable.Add(1939, new PensionAge(1939, 60, 57, 56, 55, 54, 54, 53));
			pensionAgeTable.Add(1940, new PensionAge(1940, 60, 57, 56, 55, 54, 54, 53));
			pensionAgeTable.Add(1941, new PensionAge(1941, 61, 58, 56, 55, 54, 54, 53));
			pensionAgeTable.Add(1942, new PensionAge(1942, 61, 58, 57, 55, 54, 54, 53));
			pensionAgeTable.Add(1943, new PensionAge(1943, 61, 58, 57, 56, 54, 54, 53));
			pensionAgeTable.Add(1944, new PensionAge(1944, 61, 59, 57, 56, 55, 55, 53));
			pensionAgeTable.Add(1945, new PensionAge(1945, 61, 59, 58, 56, 55, 55, 54));
			pensionAgeTable.Add(1946, new PensionAge(1946, 61, 59, 58, 57, 55, 55, 54));
			pensionAgeTable.Add(1947, new PensionAge(1947, 62, 60, 58, 57, 56, 56, 54));
			pensionAgeTable.Add(1948, new PensionAge(1948, 62, 60, 59, 57, 56, 56, 55));
			pensionAgeTable.Add(1949, new PensionAge(1949, 62, 60, 59, 58, 56, 56, 55));
			pensionAgeTable.Add(1950, new PensionAge(1950, 62, 61, 59, 58, 57, 57, 55));
			pensionAgeTable.Add(1951, new PensionAge(1951, 62, 61, 60, 58, 57, 57, 56));
			pensionAgeTable.Add(1952, new PensionAge(1952, 62, 61, 60, 59, 57, 57, 56));
			pensionAgeTable.Add(1953, new PensionAge(1953, 63, 62, 60, 59, 58, 58, 56));
			pensionAgeTable.Add(1954, new PensionAge(1954, 63, 62, 61, 59, 58, 58, 57));
			pensionAgeTable.Add(1955, new PensionAge(1955, 63, 62, 61, 60, 58, 58, 57));
			pensionAgeTable.Add(1956, new PensionAge(1956, 63, 63, 61, 60, 59, 59, 57));
			pensionAgeTable.Add(1957, new PensionAge(1957, 63, 63, 62, 60, 59, 59, 58));
			pensionAgeTable.Add(1958, new PensionAge(1958, 63, 63, 62, 61, 59, 59, 58));
			pensionAgeTable.Add(1959, new PensionAge(1959, 64, 64, 63, 61, 60, 60, 58));
			pensionAgeTable.Add(1960, new PensionAge(1960, 64, 64, 63, 62, 60, 60, 59));
			pensionAgeTable.Add(1961, new PensionAge(1961, 64, 64, 64, 62, 61, 61, 59));
			pensionAgeTable.Add(1962, new PensionAge(1962, 64, 64, 64, 63, 61, 61, 60));
			pensionAgeTable.Add(1963, new PensionAge(1963, 64, 64, 64, 63, 62, 62, 60));
			pensionAgeTable.Add(1964, new PensionAge(1964, 64, 64, 64, 64, 62, 62, 61));
			pensionAgeTable.Add(1965, new PensionAge(1965, 65, 65, 65, 64, 63, 63, 61));
			pensionAgeTable.Add(1966, new PensionAge(1966, 65, 65, 65, 65, 63, 63, 62));
			pensionAgeTable.Add(1967, new PensionAge(1967, 65, 65, 65, 65, 64, 64, 62));
			pensionAgeTable.Add(1968, new PensionAge(1968, 65, 65, 65, 65, 64, 64, 63));
			pensionAgeTable.Add(1969, new PensionAge(1969, 65, 65, 65, 65, 65, 65, 63));
			pensionAgeTable.Add(1970, new PensionAge(1970, 65, 65, 65, 65, 65, 65, 64));
			pensionAgeTable.Add(1971, new PensionAge(1971, 66, 66, 66, 66, 66, 66, 64));
			pensionAgeTable.Add(1972, new PensionAge(1972, 66, 66, 66, 66, 66, 66, 65));
			pensionAgeTable.Add(1973, new PensionAge(1973, 66, 66, 66, 66, 66, 66, 65));
			// From this row on, each female age equals the male age, so the children count no
			// longer changes the result.
			pensionAgeTable.Add(1974, new PensionAge(1974, 66, 66, 66, 66, 66, 66, 66));
			pensionAgeTable.Add(1975, new PensionAge(1975, 66, 66, 66, 66, 66, 66, 66));
			pensionAgeTable.Add(1976, new PensionAge(1976, 66, 66, 66, 66, 66, 66, 66));
			pensionAgeTable.Add(1977, new PensionAge(1977, 67, 67, 67, 67, 67, 67, 67));
			pensionAgeTable.Add(1978, new PensionAge(1978, 67, 67, 67, 67, 67, 67, 67));
			pensionAgeTable.Add(1979, new PensionAge(1979, 67, 67, 67, 67, 67, 67, 67));
			pensionAgeTable.Add(1980, new PensionAge(1980, 67, 67, 67, 67, 67, 67, 67));
			pensionAgeTable.Add(1981, new PensionAge(1981, 67, 67, 67, 67, 67, 67, 67));
			pensionAgeTable.Add(1982, new PensionAge(1982, 67, 67, 67, 67, 67, 67, 67));
			pensionAgeTable.Add(1983, new PensionAge(1983, 68, 68, 68, 68, 68, 68, 68));
			pensionAgeTable.Add(1984, new PensionAge(1984, 68, 68, 68, 68, 68, 68, 68));
			pensionAgeTable.Add(1985, new PensionAge(1985, 68, 68, 68, 68, 68, 68, 68));
			pensionAgeTable.Add(1986, new PensionAge(1986, 68, 68, 68, 68, 68, 68, 68));
			pensionAgeTable.Add(1987, new PensionAge(1987, 68, 68, 68, 68, 68, 68, 68));
			pensionAgeTable.Add(1988, new PensionAge(1988, 68, 68, 68, 68, 68, 68, 68));
			pensionAgeTable.Add(1989, new PensionAge(1989, 69, 69, 69, 69, 69, 69, 69));
			pensionAgeTable.Add(1990, new PensionAge(1990, 69, 69, 69, 69, 69, 69, 69));
			pensionAgeTable.Add(1991, new PensionAge(1991, 69, 69, 69, 69, 69, 69, 69));
			pensionAgeTable.Add(1992, new PensionAge(1992, 69, 69, 69, 69, 69, 69, 69));
			pensionAgeTable.Add(1993, new PensionAge(1993, 69, 69, 69, 69, 69, 69, 69));
			pensionAgeTable.Add(1994, new PensionAge(1994, 69, 69, 69, 69, 69, 69, 69));
			pensionAgeTable.Add(1995, new PensionAge(1995, 70, 70, 70, 70, 70, 70, 70));
			pensionAgeTable.Add(1996, new PensionAge(1996, 70, 70, 70, 70, 70, 70, 70));
			pensionAgeTable.Add(1997, new PensionAge(1997, 70, 70, 70, 70, 70, 70, 70));
			pensionAgeTable.Add(1998, new PensionAge(1998, 70, 70, 70, 70, 70, 70, 70));
			pensionAgeTable.Add(1999, new PensionAge(1999, 70, 70, 70, 70, 70, 70, 70));
			pensionAgeTable.Add(2000, new PensionAge(2000, 70, 70, 70, 70, 70, 70, 70));
			pensionAgeTable.Add(2001, new PensionAge(2001, 71, 71, 71, 71, 71, 71, 71));
			pensionAgeTable.Add(2002, new PensionAge(2002, 71, 71, 71, 71, 71, 71, 71));
			pensionAgeTable.Add(2003, new PensionAge(2003, 71, 71, 71, 71, 71, 71, 71));
			pensionAgeTable.Add(2004, new PensionAge(2004, 71, 71, 71, 71, 71, 71, 71));
			pensionAgeTable.Add(2005, new PensionAge(2005, 71, 71, 71, 71, 71, 71, 71));
			pensionAgeTable.Add(2006, new PensionAge(2006, 71, 71, 71, 71, 71, 71, 71));
			pensionAgeTable.Add(2007, new PensionAge(2007, 72, 72, 72, 72, 72, 72, 72));
			pensionAgeTable.Add(2008, new PensionAge(2008, 72, 72, 72, 72, 72, 72, 72));
			pensionAgeTable.Add(2009, new PensionAge(2009, 72, 72, 72, 72, 72, 72, 72));
			pensionAgeTable.Add(2010, new PensionAge(2010, 72, 72, 72, 72, 72, 72, 72));
			pensionAgeTable.Add(2011, new PensionAge(2011, 72, 72, 72, 72, 72, 72, 72));
			pensionAgeTable.Add(2012, new PensionAge(2012, 72, 72, 72, 72, 72, 72, 72));
			// Rows from 2013 to 2025 hold 73 for every age.
			pensionAgeTable.Add(2013, new PensionAge(2013, 73, 73, 73, 73, 73, 73, 73));
			pensionAgeTable.Add(2014, new PensionAge(2014, 73, 73, 73, 73, 73, 73, 73));
			pensionAgeTable.Add(2015, new PensionAge(2015, 73, 73, 73, 73, 73, 73, 73));
			pensionAgeTable.Add(2016, new PensionAge(2016, 73, 73, 73, 73, 73, 73, 73));
			pensionAgeTable.Add(2017, new PensionAge(2017, 73, 73, 73, 73, 73, 73, 73));
			pensionAgeTable.Add(2018, new PensionAge(2018, 73, 73, 73, 73, 73, 73, 73));
			pensionAgeTable.Add(2019, new PensionAge(2019, 73, 73, 73, 73, 73, 73, 73));
			pensionAgeTable.Add(2020, new PensionAge(2020, 73, 73, 73, 73, 73, 73, 73));
			pensionAgeTable.Add(2021, new PensionAge(2021, 73, 73, 73, 73, 73, 73, 73));
			pensionAgeTable.Add(2022, new PensionAge(2022, 73, 73, 73, 73, 73, 73, 73));
			pensionAgeTable.Add(2023, new PensionAge(2023, 73, 73, 73, 73, 73, 73, 73));
			pensionAgeTable.Add(2024, new PensionAge(2024, 73, 73, 73, 73, 73, 73, 73));
			pensionAgeTable.Add(2025, new PensionAge(2025, 73, 73, 73, 73, 73, 73, 73));

			#endregion

			#region Daily assesment

			dailyAssesmentBaseTable.Add(863, 0.9);
			dailyAssesmentBaseTable.Add(1295, 0.6);
			dailyAssesmentBaseTable.Add(2589, 0.3);

			#endregion

			#region Hourly assesment

			hourlyAssesmentBaseTable.Add(151.03, 0.9);
			hourlyAssesmentBaseTable.Add(226.63, 0.6);
			hourlyAssesmentBaseTable.Add(453.08, 0.3);

			#endregion

			#region Investements

			// These values share the scalar dictionary and are read through GetConstant by these
			// names.
			values["INVESTMENT_NONE"] = 0;
			values["INVESTMENT_BALANCED_FUND"] = 0.06;
			values["INVESTMENT_BONDS_FUND"] = 0.04;
			values["INVESTMENT_SAVING_ACCOUNT"] = 0.0145;
			values["INVESTMENT_STOCK_FUND"] = 0.08;
			values["INVESTMENT_HOUSING_SAVINGS"] = 0.02;
			values["INVESTMENT_PENSION_SAVINGS"] = 0.02;

			#endregion
		}

		#endregion

		#region Properties

		public static CalculationConstants Instance {
			get {
				return instance;
			}
		}

		#endregion

		#region Accessors

		/// <summary>
		/// Returns the stored dictionary itself rather than a copy, so a caller's Add or Remove
		/// changes lookups for every other caller of the shared instance.
		/// </summary>
		public SortedDictionary<int, PensionAge> GetPensionAgeTable()
		{
			return pensionAgeTable;
		}

		/// <summary>
		/// A name not set in the constructor throws KeyNotFoundException. Names are matched with
		/// the default case-sensitive string comparer, so a lower-case spelling also fails.
		/// </summary>
		public double GetConstant(string key)
		{
			return values[key];
		}

		/// <summary>
		/// Like the other table getters, this returns the live sorted dictionary, and enumerating
		/// it visits keys in ascending order.
		/// </summary>
		public SortedDictionary<double, double> GetCalculationBaseTable()
		{
			return calculationBaseTable;
		}

		public SortedDictionary<double, double> GetDisabilityDegreeTable()
		{
			return disabilityDegreeTable;
		}

		public SortedDictionary<double, double> GetDailyAssesmentTable()
		{
			return dailyAssesmentBaseTable;
		}

		public SortedDictionary<double, double> GetHourlyAssesmentTable()
		{
			return hourlyAssesmentBaseTable;
		}

		#endregion
	}
}
