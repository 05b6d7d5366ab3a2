using System;
using System.Xml;
using TelsaVio.Core.Values;
using Seltevan.Common.Utils;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Request to create both a new person and a new institution; it has no real original data, so
    /// the original side writes empty objects.
    /// </summary>
    public class NewPersonNewInstitutionUpdateRequestBO : UpdateRequestBO
    {
        private bool _dataGenerated;

        /// <summary>
        /// Sets the flag and always returns true, so callers never stop here.
        /// </summary>
        private Boolean EnsureDataGenerated()
        {
            if (!_dataGenerated)
            {
                _dataGenerated = true;
            }
            return _dataGenerated;
        }

        public InstitutionBO NewInstitutionBO { get { return _newInstitutionBO; } set { _newInstitutionBO = value; } }
        public PersonBO NewPersonBO { get { return _newPersonBO; } set { _newPersonBO = value; } }


        #region ctors
        public NewPersonNewInstitutionUpdateRequestBO() : base() { }
        public NewPersonNewInstitutionUpdateRequestBO(UpdateRequestVO vo) : base(vo) { }

        protected InstitutionBO _newInstitutionBO = new InstitutionBO();
        protected PersonBO _newPersonBO = new PersonBO();

        #endregion

        // BOta se explicit samo zaradi razlikata v tipa obekt
        public override void InitializeUpdateRequest(IBusinessObject pSourceBO)
        {
            // nqma originalni danni
            _vo.Type = TelsaVio.Core.Objects.StaticLists.UpdateRequestTypeSL.GetNewPersonNewInstitutionUpdateRequest();
        }

        // BOta se explicit samo zaradi razlikata v tipa obekt
        public void InitializeUpdateRequest(IBusinessObject pSourceInstBO, IBusinessObject pSourcePersBO)
        {
            // originalnite danni
            _vo.Type = TelsaVio.Core.Objects.StaticLists.UpdateRequestTypeSL.GetNewPersonNewInstitutionUpdateRequest();
            // The casts throw if the sources are not an InstitutionBO and a PersonBO.
            _newInstitutionBO = (InstitutionBO)pSourceInstBO; //BO na institucijata
            _newPersonBO = (PersonBO)pSourcePersBO; //BO na lice
            // proverqvame dali e instacirali obektite
            // nqma nujda ot vruzvane kam sushtestvuvashti (zatova v tazi situaciq proverqvame po tip, ne po obekt)
            new InstitutionUpdateRequestBO().VerifyObjectInstances(ref _newInstitutionBO, true);
            new PersonUpdateRequestBO().VerifyObjectInstances(ref _newPersonBO, true);
        }


        #region public properties

        #endregion

        #region public methods (override)

        /// <summary>
        /// Left empty: the two BOs are filled in during InitializeUpdateRequest.
        /// </summary>
        public override void VerifyObjectInstances(bool pEnsureLoaded)
        {

        }

        ///<summary>Generates the xml element holding the description for the original, persisted version</summary>
        protected override bool generateOriginalData(XmlNode pNode)
        {
            if (!EnsureDataGenerated()) return false;
            // The original side is written as blank objects so the XML has the same layout as the
            // updated side.
            generateData(pNode, new InstitutionBO(), new PersonBO(), "original");
            return true;
        }

        ///<summary>Generates the xml element holding the description for the new institution and person</summary>
        protected override bool generateUpdatedData(XmlNode pNode)
        {
            if (!EnsureDataGenerated()) return false;
            generateData(pNode, _newInstitutionBO, _newPersonBO, "updated");

            return true;
        }

        ///<summary>Generates the xml element holding the description for the original or updated, persisted version</summary>
        private void generateData(XmlNode pNode, InstitutionBO pInst, PersonBO pPers, string pVersionXmlName)
        {
            // The institution and person are wrapped in "Institution" and "Person" elements, which
            // loadUpdatedData selects by these names.
            XmlNode oMainNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "Institution", "");
            InstitutionUpdateRequestBO.GenerateData(oMainNode, pInst);
            XmlNode oPersMainNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "Person", "");
            PersonUpdateRequestBO.GenerateData(oPersMainNode, pPers);
            // end
            pNode.AppendChild(oMainNode);
            pNode.AppendChild(oPersMainNode);
        }

        ///<summary>Loads the specific object data</summary>
        ///<summary>For now, this does nothing, as we are always creating a new object</summary>
        protected override bool loadOriginalData(XmlNode pNode)
        {
            // Original data is never read back; it only holds blank placeholders.
            return true;
        }

        ///<summary>Loads the specific object data</summary>
        protected override bool loadUpdatedData(XmlNode pNode)
        {
            // for now, new institutions should not have additional data

            InstitutionUpdateRequestBO.LoadData(pNode.SelectSingleNode("Institution"), ref _newInstitutionBO);
            // Load results are ignored; a missing element leaves that object partly filled or
            // throws when it is passed as null.
            PersonUpdateRequestBO.LoadData(pNode.SelectSingleNode("Person"), ref _newPersonBO);
            return true;
        }
        #endregion

        /// <summary>
        /// With this function, request types could interact, if they must create new objects durinf their acceptance
        /// </summary>
        public override string getReferencedObjectDisplayName()
        {
            // Example: person "Jan Novak" and institution "City Clinic" give "Jan Novak (City
            // Clinic)"; if either object is absent, its part is left out.
            return (_newPersonBO != null && _newPersonBO.Values != null ? _newPersonBO.Values.DisplayName : "") + (_newInstitutionBO != null && _newInstitutionBO.Values != null ? " (" + _newInstitutionBO.Values.DisplayName + ")" : "");
        }

    }
}
