/*
 * Keeps a set of institutions that duplicate one another in an update request, and writes them to
 * XML and reads them back. InitializeUpdateRequest fills the list of originals. The generate
 * methods write those originals, and the single updated institution, under
 * duplicit-institutions/duplicit-institution elements. The load methods read that same path, so
 * the writer and the reader must keep these element names in step. Fields of each institution are
 * written and read by the inherited GenerateData and LoadData.
 */
using System.Collections.Generic;
using System.Xml;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects {
	public class DuplicityInstitutionUpdateRequestBO : InstitutionUpdateRequestBO {
        #region Public variables

		public List<InstitutionBO> OriginalBOList {
			get { return _originalBOList; }
		}

        #endregion
        #region Protected fields

		protected List<InstitutionBO> _originalBOList = new List<InstitutionBO>();

		#endregion

		public DuplicityInstitutionUpdateRequestBO() {
		}

		public DuplicityInstitutionUpdateRequestBO(UpdateRequestVO vo) : base(vo) {
		}

		/// <summary>
		/// A null list returns before Clear, so earlier originals are kept, and items that are not
		/// InstitutionBO are skipped. VerifyObjectInstances takes the variable by ref, and the list
		/// stores whatever reference it leaves there.
		/// </summary>
		public override void InitializeUpdateRequest(List<IBusinessObject> pSourceBOList) {
			if(pSourceBOList == null)
				return;
			_originalBOList.Clear();
			foreach(IBusinessObject bo in pSourceBOList) {
				InstitutionBO institution = bo as InstitutionBO;
				if(institution == null)
					continue;
				VerifyObjectInstances(ref institution, true);
				_originalBOList.Add(institution);
			}
		}

		#region Protected methods

		/// <summary>
		/// A false return can leave the container, and any entries added before it, already
		/// appended to pNode; the result of GenerateData is not checked in this loop.
		/// </summary>
		protected override bool generateOriginalData(XmlNode pNode) {
			XmlNode duplicitInstitutionsNode =
					pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "duplicit-institutions", "");
			if(duplicitInstitutionsNode == null) {
				return false;
			}
			pNode.AppendChild(duplicitInstitutionsNode);
			foreach(InstitutionBO person in _originalBOList) {
				XmlNode duplicitInstitutionNode = pNode.OwnerDocument.CreateNode(
					XmlNodeType.Element,
					"duplicit-institution",
                    "");
				if(duplicitInstitutionNode == null) {
					return false;
				}
				duplicitInstitutionsNode.AppendChild(duplicitInstitutionNode);
				GenerateData(duplicitInstitutionNode, person);
			}

			return true;
		}

		protected override bool generateUpdatedData(XmlNode pNode) {
			XmlNode duplicitInstitutionsNode =
					pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "duplicit-institutions", "");
			if(duplicitInstitutionsNode == null) {
				return false;
			}
			pNode.AppendChild(duplicitInstitutionsNode);

			XmlNode duplicitInstitutionNode =
					pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "duplicit-institution", "");
			if(duplicitInstitutionNode == null) {
			    return false;
			}
			duplicitInstitutionsNode.AppendChild(duplicitInstitutionNode);
			return GenerateData(duplicitInstitutionNode, _updatedBO);
		}
        
		/// <summary>
		/// Each matching element becomes a new InstitutionBO; e.g. three duplicit-institution
		/// elements give a list of three, replacing the previous contents.
		/// </summary>
		protected override bool loadOriginalData(XmlNode pNode) {
			XmlNodeList origPersons = pNode.SelectNodes("duplicit-institutions/duplicit-institution");
			if(origPersons == null) {
				return false;
			}
			_originalBOList.Clear();
			foreach(XmlNode personNode in origPersons) {
				InstitutionBO person = new InstitutionBO();
				LoadData(personNode, ref person);
				_originalBOList.Add(person);
			}

			return true;
		}

		/// <summary>
		/// Only the first matching element is read, into the inherited _updatedBO, and the result
		/// is whatever LoadData returns.
		/// </summary>
		protected override bool loadUpdatedData(XmlNode pNode) {
			XmlNode updatedPerson = pNode.SelectSingleNode("duplicit-institutions/duplicit-institution");
			if(updatedPerson == null) {
				return false;
			}
			return LoadData(updatedPerson, ref _updatedBO);
		}

		#endregion
	}
}
