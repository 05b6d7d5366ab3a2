/*
 * Holds a person's state before and after an edit as two PersonBO objects, and writes each side to
 * and reads it from XML together with a profile list. InitializeUpdateRequest sets the request
 * type and prepares the source person. It then builds the edited copy from Clone() results of the
 * person values and the workplace values. The GenerateData overloads write a "person" element, a
 * "workplace" element and an address under one parent node. The LoadData overloads read the same
 * element names back into existing value objects. VerifyObjectInstances fills missing workplace
 * sub-objects so that both writing and reading have objects to dereference.
 */
using System;
using System.Globalization;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.StaticLists;

namespace TelsaVio.Core.Objects {
    public class PersonUpdateRequestBO : UpdateRequestBO
    {
        /// <summary>
        /// The person as it was before the edit. It is read-only from outside, and loadOriginalData
        /// fills it in place, so it must already exist before a load.
        /// </summary>
        protected PersonBO _originalBO;
        protected PersonBO _updatedBO;

        public PersonBO OriginalBO
        {
            get { return _originalBO; }
        }

        /// <summary>
        /// The edited copy of the person. Callers may replace it, and
        /// getReferencedObjectDisplayName reads from it.
        /// </summary>
        public PersonBO UpdatedBO
        {
            get { return _updatedBO; }
            set { _updatedBO = value; }
        }

        public PersonUpdateRequestBO()
            : base()
        {}

        public PersonUpdateRequestBO(UpdateRequestVO vo)
            : base(vo)
        {}

        /// <summary>
        /// The cast throws InvalidCastException for any other business object type. A null source
        /// is replaced by an empty PersonBO inside VerifyObjectInstances, and that new object
        /// becomes _originalBO.
        /// </summary>
        public override void InitializeUpdateRequest(IBusinessObject pSourceBO) {
            this.Values.Type = StaticLists.UpdateRequestTypeSL.GetPersonUpdateRequest();
            PersonBO sourcePerson = (PersonBO) pSourceBO;
            // Passing true loads a persisted person before it is copied. The call also fills empty
            // address, institution, unit and unit type objects, so the copy below carries them
            // too.
            VerifyObjectInstances(ref sourcePerson, true);

            // The person values and the workplace values are cloned separately, and the cloned
            // workplace is attached to the new person explicitly.
            PersonBO updatedPerson = new PersonBO(sourcePerson.Values.Clone());
            updatedPerson.Workplace = new WorkplaceBO(sourcePerson.Workplace.Values.Clone());
            this._originalBO = sourcePerson;
            this._updatedBO = updatedPerson;
        }

        /// <summary>
        /// Applies the same normalisation to both sides. Null fields are replaced through ref, so
        /// afterwards neither field is null.
        /// </summary>
        public override void VerifyObjectInstances(bool pEnsureLoaded) {
            VerifyObjectInstances(ref _originalBO, pEnsureLoaded);
            VerifyObjectInstances(ref _updatedBO, pEnsureLoaded);
        }

        /// <summary>
        /// A null argument becomes a new PersonBO and is written back through ref. Loading happens
        /// only for persons that are not new, and only when pEnsureLoaded is set. Every null
        /// workplace sub-object is then replaced by an empty one. As a result, for example, a
        /// person without an institution gets an empty InstitutionVO, and GenerateData then writes
        /// an "institution" element for it.
        /// </summary>
        public void VerifyObjectInstances(ref PersonBO pPerson, bool pEnsureLoaded) {
            if (pPerson == null) {
                pPerson = new PersonBO();
            }
            PersonBO person = pPerson;
            if (!person.IsNew && pEnsureLoaded) {
                person.ensureLoaded(true, true, false);
            }
            if (person.Workplace.Values.Address == null) {
                person.Workplace.Values.Address = new AddressVO();
            }
            if (person.Workplace.Values.Institution == null) {
                person.Workplace.Values.Institution = new InstitutionVO();
            }
            if (person.Workplace.Values.InstitutionUnit == null) {
                person.Workplace.Values.InstitutionUnit = new InstitutionUnitVO();
            }
            if (person.Workplace.Values.InstitutionUnit.Type == null) {
                person.Workplace.Values.InstitutionUnit.Type = new InstitutionUnitTypeVO();
            }
        }


        /// <summary>
        /// Loads each referenced object only when it is present, not new, not yet loaded and of the
        /// expected VO type. The PersonBO and WorkplaceBO wrappers exist only to call ensureLoaded
        /// and are not kept.
        /// </summary>
        public override void loadRelatedObjects()
        {
            base.loadRelatedObjects();
            if (_vo.ReferencedObject != null && !_vo.ReferencedObject.IsNew && !_vo.ReferencedObject.IsLoaded && _vo.ReferencedObject is PersonVO) {
                new PersonBO((PersonVO)_vo.ReferencedObject).ensureLoaded(false,false,false);
            }
            if (_vo.ReferencedRelatedObject1 != null && !_vo.ReferencedRelatedObject1.IsNew && !_vo.ReferencedRelatedObject1.IsLoaded && _vo.ReferencedRelatedObject1 is WorkplaceVO) {
                new WorkplaceBO((WorkplaceVO)_vo.ReferencedRelatedObject1).ensureLoaded();
            }
        }

        /// <summary>
        /// The &amp;&amp; operator short-circuits, so profiles are not written once the person data
        /// fails.
        /// </summary>
        protected override bool generateOriginalData(System.Xml.XmlNode pNode)
        {
            return GenerateData(pNode, this._originalBO) && UpdateRequestBO.GenerateProfiles(pNode, this.OriginalProfiles);
        }

        protected override bool generateUpdatedData(System.Xml.XmlNode pNode)
        {
            return GenerateData(pNode, this._updatedBO) && UpdateRequestBO.GenerateProfiles(pNode, this.UpdatedProfiles);
        }

        /// <summary>
        /// Appends up to three children to pNode in this order: "person", "workplace", then the
        /// address written by the base helper. It stops at the first failure, which can leave
        /// earlier elements already appended. pObj.Workplace must not be null.
        /// </summary>
        internal static bool GenerateData(System.Xml.XmlNode pNode, PersonBO pObj)
        {
            if (!GenerateData(pNode, pObj.Values))
            {
                return false;
            }

            if (!GenerateData(pNode, pObj.Workplace.Values))
            {
                return false;
            }

            if (!UpdateRequestBO.GenerateData(pNode, pObj.Workplace.Values.Address))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the element in memory and appends it to pNode only after every field is set.
        /// </summary>
        internal static bool GenerateData(System.Xml.XmlNode pNode, PersonVO pObj)
        {
            System.Xml.XmlNode personNode = pNode.OwnerDocument.CreateNode(System.Xml.XmlNodeType.Element, "person", "");
            if (personNode == null)
            {
                return false;
            }
            XmlHelper.setNodeAttribute(personNode, "id", pObj.Id);
            XmlHelper.setNodeSubNodeCDataValue(personNode, "first-name", pObj.FirstName);
            XmlHelper.setNodeSubNodeCDataValue(personNode, "last-name", pObj.LastName);
            XmlHelper.setNodeSubNodeCDataValue(personNode, "middle-name", pObj.MiddleName);
            XmlHelper.setNodeSubNodeCDataValue(personNode, "print-name", pObj.PrintName);
            XmlHelper.setNodeSubNodeCDataValue(personNode, "sort-name", pObj.SortName);
            XmlHelper.setNodeSubNodeCDataValue(personNode, "title-before", pObj.TitleBefore);
            XmlHelper.setNodeSubNodeCDataValue(personNode, "title-after", pObj.TitleAfter);
            // Gender is written as the key from mapGenderEnum, and LoadData turns it back with
            // mapGenderKey.
            XmlHelper.setNodeSubNodeCDataValue(personNode, "gender", PersonBO.mapGenderEnum(pObj.Gender));
            if (pObj.BirthDate.HasValue)
            {
                // The "d" pattern in the invariant culture is MM/dd/yyyy, so 7 March 1980 becomes
                // "03/07/1980". LoadData parses the same pattern. A null date writes no element.
                XmlHelper.setNodeSubNodeCDataValue(personNode, "birthdate", pObj.BirthDate.Value.ToString("d", CultureInfo.InvariantCulture));
            }
            if (pObj.Type != null) {
                // Replaces pObj.Type with the static-list entry for its Id, so writing changes the
                // passed VO. The name, id and key below come from that entry.
                pObj.Type = DramerexTypeSL<PersonTypeVO, DramerexTypeSL<PersonTypeVO>>.Instance.GetItemById(pObj.Type.Id);
                XmlHelper.setNodeSubNodeCDataValue(personNode, "person-type", pObj.Type.TypeName);
                // The helper above creates the child element, and it is looked up again here so
                // attributes can be added to it.
                System.Xml.XmlNode pkTypeNode = personNode.SelectSingleNode("person-type");
                XmlHelper.setNodeAttribute(pkTypeNode, "id", pObj.Type.Id);
                XmlHelper.setNodeAttribute(pkTypeNode, "key", pObj.Type.TypeKey);
            }
            pNode.AppendChild(personNode);
            return true;
        }

        /// <summary>
        /// Every section below is optional and is written only when its object is not null. The
        /// specialization slots are first swapped for their static-list entries, which also changes
        /// pObj.
        /// </summary>
        internal static bool GenerateData(System.Xml.XmlNode pNode, WorkplaceVO pObj)
        {
            System.Xml.XmlNode workNode = pNode.OwnerDocument.CreateNode(System.Xml.XmlNodeType.Element, "workplace", "");
            if (workNode == null)
            {
                return false;
            }
            XmlHelper.setNodeAttribute(workNode, "id", pObj.Id);
            if (pObj.Specialization1 != null)
            {
                pObj.Specialization1 = StaticLists.SpecializationSL.Instance.getItemByObjRef(pObj.Specialization1);
                XmlHelper.setNodeSubNodeCDataValue(workNode, "spec-1", pObj.Specialization1.DisplayName);
                XmlHelper.setNodeAttribute(workNode.SelectSingleNode("spec-1"), "id", pObj.Specialization1.Id);
            }
            if (pObj.Specialization2 != null)
            {
                pObj.Specialization2 = StaticLists.SpecializationSL.Instance.getItemByObjRef(pObj.Specialization2);
                XmlHelper.setNodeSubNodeCDataValue(workNode, "spec-2", pObj.Specialization2.DisplayName);
                XmlHelper.setNodeAttribute(workNode.SelectSingleNode("spec-2"), "id", pObj.Specialization2.Id);
            }
            if (pObj.Specialization3 != null)
            {
                pObj.Specialization3 = StaticLists.SpecializationSL.Instance.getItemByObjRef(pObj.Specialization3);
                XmlHelper.setNodeSubNodeCDataValue(workNode, "spec-3", pObj.Specialization3.DisplayName);
                XmlHelper.setNodeAttribute(workNode.SelectSingleNode("spec-3"), "id", pObj.Specialization3.Id);
            }
            if (pObj.Institution != null)
            {
                XmlHelper.setNodeSubNodeCDataValue(workNode, "institution", pObj.Institution.CompanyName);
                XmlHelper.setNodeAttribute(workNode.SelectSingleNode("institution"), "id", pObj.Institution.Id);

                // The full institution goes into a separate "institution-detail" element next to
                // the short "institution" entry. The result of
                // InstitutionUpdateRequestBO.GenerateData is not checked.
                System.Xml.XmlNode instNode = workNode.OwnerDocument.CreateNode(System.Xml.XmlNodeType.Element, "institution-detail", "");
                InstitutionUpdateRequestBO.GenerateData(instNode, new InstitutionBO(pObj.Institution));
                workNode.AppendChild(instNode);
            }
            if (pObj.InstitutionUnit != null)
            {
                // Writes an empty value only to create the "institution-unit" element, which then
                // holds the unit-type and name children.
                XmlHelper.setNodeSubNodeCDataValue(workNode, "institution-unit", "");
                System.Xml.XmlNode unitNode = workNode.SelectSingleNode("institution-unit");
                XmlHelper.setNodeAttribute(unitNode, "id", pObj.InstitutionUnit.Id);
                if (pObj.InstitutionUnit.Type != null)
                {
                    XmlHelper.setNodeSubNodeCDataValue(unitNode, "unit-type", pObj.InstitutionUnit.Type.TypeName);
                    XmlHelper.setNodeAttribute(unitNode.SelectSingleNode("unit-type"), "id", pObj.InstitutionUnit.Type.Id);
                }
                XmlHelper.setNodeSubNodeCDataValue(unitNode, "instunit-name", pObj.InstitutionUnit.InstUnitName);
            }
            if (pObj.Position != null)
            {
                XmlHelper.setNodeSubNodeCDataValue(workNode, "position", pObj.Position.DisplayName);
                XmlHelper.setNodeAttribute(workNode.SelectSingleNode("position"), "id", pObj.Position.Id);
            }
            pNode.AppendChild(workNode);
            return true;
        }

        /// <summary>
        /// Fills the existing _originalBO in place rather than creating a new object.
        /// </summary>
        protected override bool loadOriginalData(System.Xml.XmlNode pNode)
        {
            return LoadData(pNode, ref _originalBO) && UpdateRequestBO.LoadProfiles(pNode, this.OriginalProfiles);
        }

        protected override bool loadUpdatedData(System.Xml.XmlNode pNode)
        {
            return LoadData(pNode, ref _updatedBO) && UpdateRequestBO.LoadProfiles(pNode, this.UpdatedProfiles);
        }


        /// <summary>
        /// The person and workplace values are overwritten in place. The address is read into a
        /// fresh AddressVO and attached only when the read succeeds. If it fails, the old address
        /// stays, but the person and workplace fields have already changed. The ref parameter is
        /// never reassigned.
        /// </summary>
        internal static bool LoadData(System.Xml.XmlNode pNode, ref PersonBO pObj)
        {
            if (!LoadData(pNode, pObj.Values))
            {
                return false;
            }
            else if (!LoadData(pNode, pObj.Workplace.Values))
            {
                return false;
            }
            AddressVO addr = new AddressVO();
            if (!UpdateRequestBO.LoadData(pNode, addr))
            {
                return false;
            }
            pObj.Workplace.Values.Address = addr;
            return true;
        }

        /// <summary>
        /// If there is no "person" child, the method returns false and changes nothing.
        /// </summary>
        internal static bool LoadData(System.Xml.XmlNode pNode, PersonVO pObj)
        {
            System.Xml.XmlNode personNode = pNode.SelectSingleNode("person");
            if (personNode == null)
            {
                return false;
            }
            pObj.Id = XmlHelper.getNodeGuidAttributeValue(personNode, "id");
            pObj.FirstName = XmlHelper.getNodeSubNodeValue(personNode, "first-name");
            pObj.LastName = XmlHelper.getNodeSubNodeValue(personNode, "last-name");
            pObj.MiddleName = XmlHelper.getNodeSubNodeValue(personNode, "middle-name");
            pObj.PrintName = XmlHelper.getNodeSubNodeValue(personNode, "print-name");
            pObj.SortName = XmlHelper.getNodeSubNodeValue(personNode, "sort-name");
            pObj.TitleBefore = XmlHelper.getNodeSubNodeValue(personNode, "title-before");
            pObj.TitleAfter = XmlHelper.getNodeSubNodeValue(personNode, "title-after");
            pObj.Gender = PersonBO.mapGenderKey(XmlHelper.getNodeSubNodeValue(personNode, "gender"));
            {
                // BirthDate is set only when the text parses with the same "d" pattern used when
                // writing. A missing or unparsable value leaves the previous BirthDate as it was.
                var birthdateImport = XmlHelper.getNodeSubNodeValue(personNode, "birthdate");
                DateTime convertedDate;
                if(!string.IsNullOrWhiteSpace(birthdateImport) && DateTime.TryParseExact(birthdateImport, "d", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out convertedDate))
                {
                    pObj.BirthDate = convertedDate;
                }
            }

            System.Xml.XmlNode personTypeNode = personNode.SelectSingleNode("person-type");
            if (personTypeNode != null)
            {
                // The person type is rebuilt from the id attribute, the key attribute and the
                // element text, without a static-list lookup. An absent element sets Type to null.
                pObj.Type = new PersonTypeVO();
                pObj.Type.Id = XmlHelper.getNodeGuidAttributeValue(personTypeNode, "id");
                pObj.Type.TypeKey = XmlHelper.getNodeStringAttributeValue(personTypeNode, "key");
                pObj.Type.TypeName = XmlHelper.getNodeValue(personTypeNode);
            }
            else
            {
                pObj.Type = null;
            }

            return true;
        }

        /// <summary>
        /// Each optional section sets its property to null when its element is absent, except
        /// "institution-unit". That section has no else branch, so the existing InstitutionUnit is
        /// left as it was.
        /// </summary>
        internal static bool LoadData(System.Xml.XmlNode pNode, WorkplaceVO pObj)
        {
            System.Xml.XmlNode workNode = pNode.SelectSingleNode("workplace");
            if (workNode == null)
            {
                return false;
            }
            pObj.Id = XmlHelper.getNodeGuidAttributeValue(workNode, "id");

            System.Xml.XmlNode currentNode = workNode.SelectSingleNode("spec-1");
            if (currentNode != null)
            {
                // The id and name from the XML form a reference that getItemByObjRef then replaces
                // with the static-list entry.
                pObj.Specialization1 = new SpecializationVO();
                pObj.Specialization1.Id = XmlHelper.getNodeGuidAttributeValue(currentNode, "id");
                pObj.Specialization1.SpecializationName = XmlHelper.getNodeValue(currentNode);
                pObj.Specialization1 = StaticLists.SpecializationSL.Instance.getItemByObjRef(pObj.Specialization1);
            }
            else
            {
                pObj.Specialization1 = null;
            }

            currentNode = workNode.SelectSingleNode("spec-2");
            if (currentNode != null)
            {
                pObj.Specialization2 = new SpecializationVO();
                pObj.Specialization2.Id = XmlHelper.getNodeGuidAttributeValue(currentNode, "id");
                pObj.Specialization2.SpecializationName = XmlHelper.getNodeValue(currentNode);
                pObj.Specialization2 = StaticLists.SpecializationSL.Instance.getItemByObjRef(pObj.Specialization2);
            }
            else
            {
                pObj.Specialization2 = null;
            }

            currentNode = workNode.SelectSingleNode("spec-3");
            if (currentNode != null)
            {
                pObj.Specialization3 = new SpecializationVO();
                pObj.Specialization3.Id = XmlHelper.getNodeGuidAttributeValue(currentNode, "id");
                pObj.Specialization3.SpecializationName = XmlHelper.getNodeValue(currentNode);
                pObj.Specialization3 = StaticLists.SpecializationSL.Instance.getItemByObjRef(pObj.Specialization3);
            }
            else
            {
                pObj.Specialization3 = null;
            }

            currentNode = workNode.SelectSingleNode("institution");
            if (currentNode != null)
            {
                pObj.Institution = new InstitutionVO();
                pObj.Institution.Id = XmlHelper.getNodeGuidAttributeValue(currentNode, "id");
                pObj.Institution.CompanyName = XmlHelper.getNodeValue(currentNode);
            }
            else
            {
                pObj.Institution = null;
            }

            // "institution-detail" fills more fields into the same InstitutionVO, creating one if
            // "institution" was absent. The institution's address is then read from the detail
            // node. Neither helper's return value is checked.
            currentNode = workNode.SelectSingleNode("institution-detail");
            if (currentNode != null)
            {
                if (pObj.Institution == null)
                {
                    pObj.Institution = new InstitutionVO();
                }

                InstitutionUpdateRequestBO.LoadData(currentNode, pObj.Institution);
                if (pObj.Institution.Address == null)
                {
                    pObj.Institution.Address = new AddressVO();
                }

                UpdateRequestBO.LoadData(currentNode, pObj.Institution.Address);
            }

            currentNode = workNode.SelectSingleNode("institution-unit");
            if (currentNode != null)
            {
                pObj.InstitutionUnit = new InstitutionUnitVO();
                pObj.InstitutionUnit.Id = XmlHelper.getNodeGuidAttributeValue(currentNode, "id");
                System.Xml.XmlNode instUnitTypeNode = currentNode.SelectSingleNode("unit-type");
                if (instUnitTypeNode != null)
                {
                    pObj.InstitutionUnit.Type = new InstitutionUnitTypeVO();
                    pObj.InstitutionUnit.Type.Id = XmlHelper.getNodeGuidAttributeValue(instUnitTypeNode, "id");
                    pObj.InstitutionUnit.Type.TypeName = XmlHelper.getNodeValue(instUnitTypeNode);
                }
                System.Xml.XmlNode instUnitNameNode = currentNode.SelectSingleNode("instunit-name");
                if (instUnitNameNode != null)
                {
                    pObj.InstitutionUnit.InstUnitName = XmlHelper.getNodeValue(instUnitNameNode);
                }
            }

            // The object is finally replaced by the PositionSL entry found by Id, so the resulting
            // position comes from the static list and not from the XML text.
            currentNode = workNode.SelectSingleNode("position");
            if (currentNode != null)
            {
                pObj.Position = new PositionVO();
                pObj.Position.PositionName = XmlHelper.getNodeSubNodeValue(workNode, "position");
                pObj.Position.Id = XmlHelper.getNodeGuidAttributeValue(currentNode, "id");
                pObj.Position = StaticLists.PositionSL.Instance.getItemById(pObj.Position.Id);
            }
            else
            {
                pObj.Position = null;
            }

            return true;
        }

        /// <summary>
        /// Requires _updatedBO to be set, through InitializeUpdateRequest, VerifyObjectInstances or
        /// the setter.
        /// </summary>
        public override string getReferencedObjectDisplayName()
        {
            return _updatedBO.ValuesVO.DisplayName;
        }

    }
}
