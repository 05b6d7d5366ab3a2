using System.Xml;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Summary description for UpdateRequestImplBO.
    /// </summary>
    public class UpdateRequestImplBO : UpdateRequestBO
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of <see cref="UpdateRequestImplBO"/> class.
        /// </summary>
        public UpdateRequestImplBO()
        { }
        #endregion Constructors

        #region class methods
        /// <summary>
        /// Initializes the update request.
        /// </summary>
        public override void InitializeUpdateRequest(IBusinessObject pSourceBO)
        {}

        /// <summary>
        /// Verifies the object instances.
        /// </summary>
        /// <param name="pEnsureLoaded">The p ensure loaded.</param>
        public override void VerifyObjectInstances(bool pEnsureLoaded)
        {}

        /// <summary>
        /// Generates the original data.
        /// </summary>
        /// <param name="pNode">The node.</param>
        /// <returns></returns>
        protected override bool generateOriginalData(XmlNode pNode)
        {
            // None of these overrides write or read XML, so GenerateData produces empty original
            // and updated elements.
            return false;
        }

        /// <summary>
        /// Generates the updated data.
        /// </summary>
        /// <param name="pNode">The node.</param>
        /// <returns></returns>
        protected override bool generateUpdatedData(XmlNode pNode)
        {
            return false;
        }

        /// <summary>
        /// Loads the original data.
        /// </summary>
        /// <param name="pNode">The original node.</param>
        /// <returns></returns>
        protected override bool loadOriginalData(XmlNode pNode)
        {
            return false;
        }

        /// <summary>
        /// Loads the updated data.
        /// </summary>
        /// <param name="pNode">The updated node.</param>
        /// <returns></returns>
        protected override bool loadUpdatedData(XmlNode pNode)
        {
            return false;
        }

        /// <summary>
        /// Gets the name of the referenced object display.
        /// </summary>
        /// <returns></returns>
        public override string getReferencedObjectDisplayName()
        {
            // This class has no referenced object, so the display name is empty.
            return "";
        }
        #endregion class methods
    }
}
