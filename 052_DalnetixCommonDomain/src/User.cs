/*
 * User account with login, contact data, password hash, person, cost center and details, which
 * also reports its change-logged fields through IChangeLogObject. GetChangeLogs builds a fresh
 * list from the current values on each call.
 */
using System;
using System.Collections.Generic;

using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class User : Core.Domain.BaseObject, IChangeLogObject
    {
        public User() : base(){
            this.BeTypeNumber = 90;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so BeTypeNumber 90 is set here too.
        /// </summary>
        public User(Guid id)
            : this()
        {
            Id = id;
        }

        public virtual string Email { get; set; }
        public virtual string Login { get; set; }
        public virtual string Name { get; set; }
        public virtual string PasswordHash { get; set; }
        public virtual Person Person { get; set; }
        public virtual IList<UserDetail> Details { get; set; }

        public virtual CostCenter CostCenter { get; set; }

        public virtual string Phone { get; set; }

        public virtual string DomainName { get; set; }

        /// <summary>
        /// Each entry pairs a column name with the property name taken from nameof, so renaming a
        /// property renames its entry, and puts the current value in NewValue; only these four
        /// properties are listed.
        /// </summary>
        public virtual List<ChangeLogElement> GetChangeLogs()
        {
            return new List<ChangeLogElement>
            {
                new ChangeLogElement { ColumnName = "EMAIL_0090", PropertyName = nameof(Email), NewValue = Email },
                new ChangeLogElement { ColumnName = "PHONE_0090", PropertyName = nameof(Phone), NewValue = Phone },
                new ChangeLogElement { ColumnName = "NAME_0090", PropertyName = nameof(Name), NewValue = Name },
                new ChangeLogElement { ColumnName = "LOGIN_0090", PropertyName = nameof(Login), NewValue = Login },
            };
        }

        /// <summary>
        /// Returns null, not an empty list, as GetDeleteLogs does too, so callers have to check for
        /// null before iterating.
        /// </summary>
        public virtual List<ChangeLogElement> GetInsertLogs()
        {
            return null;
        }

        public virtual List<ChangeLogElement> GetDeleteLogs()
        {
            return null;
        }
    }
}
