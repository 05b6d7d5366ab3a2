/*
 * Request data naming a user by Guid and an array of period Guids; Periods is null until set.
 */
using System;

namespace welvolor.dalnetix.Core.Values.Finance.ExpenseDiary
{
    public class GenerateDiariesQuery
    {
        public Guid UserId
        {
            get;
            set;
        }

        public Guid[] Periods
        {
            get;
            set;
        }

    }
}
