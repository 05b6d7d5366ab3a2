/*
 * Mapped entity that ties a StdQuestionaire and a CLMPresentationVersion to a contract and
 * produces change-log entries through IChangeLogObject. Each log method returns exactly one
 * element under column "Media" that names the questionaire. Questionaire must therefore be set
 * before any of them is called.
 */
using System.Collections.Generic;
using Dalnetix.Core.Domain;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Core.Dto;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
    public class CLMAttachment : BaseObject, IChangeLogObject
    {
        #region Constructors and Destructors

        /// <summary>
        /// Fixed type number for this entity.
        /// </summary>
        public CLMAttachment()
        {
            BeTypeNumber = 3132;
        }

        #endregion

        #region Properties

        public virtual Common.Domain.StdQuestionaire Questionaire { get; set; }

        public virtual ContractDomain Contract { get; set; }

        public virtual Common.Domain.CLMPresentationVersion Version { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The update entry records only the questionaire's current name; nothing about the
        /// previous link is captured.
        /// </summary>
        public virtual List<ChangeLogElement> GetChangeLogs()
        {
            return new List<ChangeLogElement>
                       {
                           new ChangeLogElement
                               {
                                   ColumnName = "Media",

                                   NewValue = Questionaire.Name ?? "",

                                   PropertyName = "Connection changed."
                               }
                       };
        }

        /// <summary>
        /// String concatenation turns a null name into an empty string, so a nameless questionaire
        /// logs as "Added ".
        /// </summary>
        public virtual List<ChangeLogElement> GetInsertLogs()
        {
            return new List<ChangeLogElement>
                       {
                           new ChangeLogElement
                               {
                                   ColumnName = "Media",

                                   NewValue = "Added " + Questionaire.Name,

                                   PropertyName = "Connection added."
                               }
                       };
        }

        /// <summary>
        /// Same shape as the insert entry with "Removed " as the prefix; for example, name "Q1"
        /// gives "Removed Q1".
        /// </summary>
        public virtual List<ChangeLogElement> GetDeleteLogs()
        {
            return new List<ChangeLogElement>
                       {
                           new ChangeLogElement
                               {
                                   ColumnName = "Media",

                                   NewValue = "Removed " + Questionaire.Name,

                                   PropertyName = "Connection removed."
                               }
                       };
        }

        #endregion
    }
}
