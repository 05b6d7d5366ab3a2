using System;

namespace TelsaVio.Core.Values
{
    /// <summary>
    /// Value object pattern class reference for entity in database table NOTETYPE.
    /// Table description of this entity is as follows: Types of notes made to other objects.
    /// </summary>
    public class NoteTypeVO : TypeVO
    {

        #region Public overridden properties

        /// <summary>
        /// Type entry in the Notes group.
        /// </summary>
        public override TypeVO.TypeGroup Group
        {
            get { return TypeVO.TypeGroup.Notes; }
        }

        #endregion Public overridden properties

        /// <summary>
        /// Initializes a new instance of the NoteTypeVO class.
        /// </summary>
        public NoteTypeVO()
        { }

        /// <summary>
        /// Initializes a new instance of the NoteTypeVO class with a unique identifier of the object.
        /// </summary>
        /// <param name="pId">
        /// Unique object identifier.
        /// </param>
        public NoteTypeVO(Guid pId)
        {
            Id = pId;
        }

        #region Public properties

        /// <summary>
        /// Zistuje èi je poznámka generálna poznámka.
        /// </summary>
        public Boolean IsGeneralNote
        {
            get
            {
                // Exact, case-sensitive TypeKey match; a null TypeKey throws.
                return this.TypeKey.Equals("GENERALNOTE");
            }
        }

        /// <summary>
        /// Zistuje èi je poznámka poznámka z kontaktného reportu.
        /// </summary>
        public Boolean IsContactReportNote
        {
            get
            {
                return this.TypeKey.Equals("ACTREPNOTE");
            }
        }

        #endregion Public properties
    }
}
