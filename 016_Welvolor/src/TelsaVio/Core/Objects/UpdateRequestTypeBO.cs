using System.Collections;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Summary description for UpdateRequestTypeBO.
    /// </summary>
    public class UpdateRequestTypeBO : TypeBO, IBusinessObject
    {
        #region Private members
        /// <summary>
        /// The _vo
        /// </summary>
        private UpdateRequestTypeVO _vo = new UpdateRequestTypeVO();
        #endregion Private members

        #region class constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateRequestTypeBO"/> class.
        /// </summary>
        public UpdateRequestTypeBO()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateRequestTypeBO"/> class.
        /// </summary>
        /// <param name="pVO">The p VO.</param>
        public UpdateRequestTypeBO(UpdateRequestTypeVO pVO)
            : this()
        {
            // A null argument falls back to an empty value object.
            _vo = (pVO == null) ? new UpdateRequestTypeVO() : pVO;
        }
        #endregion class constructors

        #region Public methods

        #region Properties
        /// <summary>
        /// Gets or sets the _vo.
        /// </summary>
        /// <value>The _vo.</value>
        public UpdateRequestTypeVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        /// <summary>
        /// Gets the valuesvo.
        /// </summary>
        /// <value>The valuesvo.</value>
        public IValueObject ValuesVO
        {
            get { return _vo; }
        }
        #endregion Properties

        #region Ensure
        /// <summary>
        /// Ensures the loaded.
        /// </summary>
        /// <returns></returns>
        public bool ensureLoaded()
        {
            if (_vo.IsNew)
            {
                return false;
            }
            // The lookup is always in the update request type group, whatever group the value
            // holds.
            return _vo.IsLoaded || find(_vo, TypeVO.TypeGroup.UpdateRequests);
        }
        #endregion Ensure

        #region List
        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <returns></returns>
        public System.Collections.ArrayList getList()
        {
            // Only the update request type group is listed.
            return base.getList(TypeVO.TypeGroup.UpdateRequests);
        }
        #endregion List
        #endregion Public methods
    }
}
