/*
 * Keeps several persons that duplicate one another inside an update request and stores them as
 * XML. InitializeUpdateRequest collects the original PersonBO objects. generateOriginalData writes
 * each of them under duplicit-persons/duplicit-person, and generateUpdatedData writes the one
 * updated person in the same shape. The load methods read that path back. The fields of each
 * person are written and read by the static PersonUpdateRequestBO.GenerateData and LoadData.
 */
using System.Collections.Generic;
using System.Xml;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects {
	public class DuplicityPersonUpdateRequestBO : PersonUpdateRequestBO {
        #region Public variables

		public List<PersonBO> OriginalBOList {
			get { return _originalBOList; }
		}
        #endregion
        #region Protected fields

		protected List<PersonBO> _originalBOList = new List<PersonBO>();

		#endregion

		public DuplicityPersonUpdateRequestBO() {
		}

		public DuplicityPersonUpdateRequestBO(UpdateRequestVO vo) : base(vo) {
		}

		/// <summary>
		/// Returns before Clear when the list is null, so earlier originals survive, and entries
		/// that are not PersonBO are ignored. The list stores the reference that
		/// VerifyObjectInstances leaves in the ref variable.
		/// </summary>
		public override void InitializeUpdateRequest(List<IBusinessObject> pSourceBOList) {
			if(pSourceBOList == null)
				return;
			_originalBOList.Clear();
			foreach(IBusinessObject bo in pSourceBOList) {
				PersonBO person = bo as PersonBO;
				if(person == null)
					continue;
				VerifyObjectInstances(ref person, true);
				_originalBOList.Add(person);
			}
		}

		#region Protected methods

		protected override bool generateOriginalData(XmlNode pNode) {
			XmlNode duplicitPersonsNode =
					pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "duplicit-persons", "");
			if(duplicitPersonsNode == null) {
				return false;
			}
			pNode.AppendChild(duplicitPersonsNode);
			foreach(PersonBO person in _originalBOList) {
				XmlNode duplicitPersonNode = pNode.OwnerDocument.CreateNode(
					XmlNodeType.Element,
					"duplicit-person",
					"");
				if(duplicitPersonNode == null) {
					return false;
				}
				duplicitPersonsNode.AppendChild(duplicitPersonNode);
				PersonUpdateRequestBO.GenerateData(duplicitPersonNode, person);
			}

            return true;
        }
 
		/// <summary>
		/// Returns true once both elements are appended, whatever GenerateData produces for the
		/// updated person.
		/// </summary>
		protected override bool generateUpdatedData(XmlNode pNode) {
			XmlNode duplicitPersonsNode =
					pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "duplicit-persons", "");
			if(duplicitPersonsNode == null) {
				return false;
			}
			pNode.AppendChild(duplicitPersonsNode);

			XmlNode duplicitPersonNode =
					pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "duplicit-person", "");
			if(duplicitPersonNode == null) {
			    return false;
			}
			duplicitPersonsNode.AppendChild(duplicitPersonNode);
			PersonUpdateRequestBO.GenerateData(duplicitPersonNode, _updatedBO);
            return true;
 		}
        
		/// <summary>
		/// Each matching element becomes a new PersonBO; e.g. two duplicit-person nodes give a list
		/// of two, replacing what was there.
		/// </summary>
		protected override bool loadOriginalData(XmlNode pNode) {
			XmlNodeList origPersons = pNode.SelectNodes("duplicit-persons/duplicit-person");
			if(origPersons == null) {
				return false;
			}
			_originalBOList.Clear();
			foreach(XmlNode personNode in origPersons) {
				PersonBO person = new PersonBO();
				PersonUpdateRequestBO.LoadData(personNode, ref person);
				_originalBOList.Add(person);
			}

			return true;
		}

		/// <summary>
		/// Reads only the first duplicit-person found into the inherited _updatedBO and returns the
		/// result of LoadData.
		/// </summary>
		protected override bool loadUpdatedData(XmlNode pNode) {
			XmlNode updatedPerson = pNode.SelectSingleNode("duplicit-persons/duplicit-person");
			if(updatedPerson == null) {
				return false;
			}
            return PersonUpdateRequestBO.LoadData(updatedPerson, ref _updatedBO);
		}

		#endregion
	}
}
