/*
 * Presents a sequence of SalesData as a data reader with 22 fixed columns, where the column
 * ordinal decides which property is read. Column 16 has no backing property and always yields
 * DBNull, which keeps the later columns at their positions.
 */
using System;
using System.Collections.Generic;
using Spring.Data.NHibernate;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Hibernate
{
    class SalesDataDataReader : EnumerableDbDataReader<SalesData>
    {
        public SalesDataDataReader(IEnumerable<SalesData> list) : base(list)
        {

        }

        public override int FieldCount
        {
            // This count must stay equal to the number of cases in GetValue, which are ordinals 0
            // through 21.
            get { return 22; }
        }

        protected override object GetValue(SalesData sd, int ordinal)
        {
            switch (ordinal)
            {
                case 0: return sd.Vdl;
                case 1: return sd.Sukl;
                case 2: return sd.Lok;
                case 3: return sd.Count;
                case 4: return sd.Distrib;
                case 5: return sd.Volume;
                case 6: return sd.Date;
                case 7: return sd.Discount;
                case 8: return sd.ProcessInfo;
                case 9: return sd.DistributorVolume;
                case 10: return sd.Info1;
                case 11: return sd.Info2;
                case 12: return sd.Info3;
                case 13: return sd.Info4;
                case 14: return sd.Info5;
                case 15: return sd.PersonRc;
                // This slot is always null, which keeps Info6 through Ico at ordinals 17 to 21.
                case 16: return DBNull.Value;
                case 17: return sd.Info6;
                case 18: return sd.Info7;
                case 19: return sd.Info8;
                case 20: return sd.Info9;
                case 21: return sd.Ico;
                default:
                    // Any ordinal outside 0 to 21 throws, so FieldCount and the switch must change
                    // together.
                    throw new ArgumentOutOfRangeException("ordinal", ordinal, "Field index out of range");
            }
        }
    }
}
