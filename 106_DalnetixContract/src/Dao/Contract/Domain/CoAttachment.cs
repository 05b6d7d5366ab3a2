/*
 * Attachment subtype bound to a contract. All of its change-log entries record Name under column
 * "NAME_3131" and property "Name". The three log methods differ only in the text: the plain name
 * for updates, and "Added " or "Deleted " in front of it for inserts and deletes.
 */
using System.Collections.Generic;
using Dalnetix.Core.Dto;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
	public class CoAttachment : Attachment, IChangeLogObject
	{
        /// <summary>
        /// The column suffix used in the log entries below equals this type number.
        /// </summary>
        public CoAttachment()
		{
			BeTypeNumber = 3131;
		}

		public virtual ContractDomain Contract { get; set; }

        #region Public Methods and Operators

        /// <summary>
        /// Logs the name as it is now; a null Name is passed on as null.
        /// </summary>
        public virtual List<ChangeLogElement> GetChangeLogs()
        {
            return new List<ChangeLogElement>
                       {
                           new ChangeLogElement
                               {
                                   ColumnName = "NAME_3131",
                                   NewValue = Name,
                                   PropertyName = "Name"
                               }
                       };
        }

        public virtual List<ChangeLogElement> GetInsertLogs()
        {
            return new List<ChangeLogElement>
                       {
                           new ChangeLogElement
                               {
                                   ColumnName = "NAME_3131",
                                   NewValue = "Added " + Name,
                                   PropertyName = "Name"
                               }
                       };
        }

        /// <summary>
        /// Name "offer.pdf" gives NewValue "Deleted offer.pdf", and a null Name gives "Deleted ".
        /// </summary>
        public virtual List<ChangeLogElement> GetDeleteLogs()
        {
            return new List<ChangeLogElement>
                       {
                           new ChangeLogElement
                               {
                                   ColumnName = "NAME_3131",
                                   NewValue = "Deleted " + Name,
                                   PropertyName = "Name"
                               }
                       };
        }

        #endregion
    }
}
