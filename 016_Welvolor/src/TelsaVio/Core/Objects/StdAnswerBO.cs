using System;
using System.Xml;
using System.Globalization;

using Seltevan.Common.Utils;

using TelsaVio.Core.Values;


namespace TelsaVio.Core.Objects
{
	/// <summary>
	/// _Business Object_ for Table/Entity _StdAnswer_
	/// </summary>
	public class StdAnswerBO : IBusinessObject
	{
		#region private attributes 
		private StdAnswerVO _vo = new StdAnswerVO();
		#endregion

	    #region constructor
        public StdAnswerBO(){}

        public StdAnswerBO(StdAnswerVO pVO) 
		{
			_vo =(pVO==null? new StdAnswerVO():pVO); 
		}
		#endregion

		#region Properties
		public StdAnswerVO Values
		{
			get {return _vo;}
			set {_vo = value;}
		}
		public IValueObject ValuesVO { get { return _vo;} }

		public bool IsNew
		{
			get {return _vo.IsNew;}
		}
		public bool IsLoaded
		{
			get {return _vo.IsLoaded;}
		}
		/// <summary>
		/// A final question always reports Guid.Empty here, even if a next question id is stored.
		/// </summary>
		public Guid NextQuestionId
		{
			get {return _vo.IsFinalQuestion ? Guid.Empty : _vo.NextQuestionId ;}
		}
		public bool OverridesNextQuestion
		{
			// True when the answer ends the questionnaire or names an explicit next question.
			get {return _vo.IsFinalQuestion ? true : !_vo.NextQuestionId.Equals(Guid.Empty);}
		}
		public bool IsInUniqueGroup
		{
			get {return !_vo.UniqueGroupId.Equals(Guid.Empty);}
		}
		#endregion

		#region business methods


		/// <summary>
		/// Loads _vo from xml answer node.
		/// </summary>
		/// <param name="pAnswerNode">The answer node.</param>
		/// <param name="pTextLanguage">Language to load text in</param>
		/// <returns></returns>
		public bool loadFromXml(XmlNode pAnswerNode, string pTextLanguage)
		{
			// Fills a new value object and assigns it to _vo only at the end, so a missing "id" or
			// "no" attribute or a bad number throws and leaves the previous values untouched.
			XmlNode		_node=pAnswerNode, _textNode;
            StdAnswerVO _newVO = new StdAnswerVO(new Guid(pAnswerNode.Attributes["id"].Value));
            
			_newVO.No = int.Parse(_node.Attributes["no"].Value);
            if (_node.Attributes["sorder"] != null)
                _newVO.Sorder = int.Parse(_node.Attributes["sorder"].Value);
            
			// try to get the text in the current culture language
			_textNode = _node.SelectSingleNode("text[@lang='" + pTextLanguage + "']");			
			// get the text which is marked as default
			if(_textNode==null)
				_textNode = _node.SelectSingleNode("text[@default='yes']");			
			// last resort - get the first text in the list
			if(_textNode==null)
				_textNode = _node.SelectSingleNode("text");
			if(_textNode!=null)
				_newVO.Text = _textNode.InnerText;
            
			if(_node.Attributes["nextquestion"]!=null)
			{
				// "end" is the marker for a final question; any other value must parse as a Guid.
				if(_node.Attributes["nextquestion"].Value.ToString().Equals("end"))
				{
					_newVO.IsFinalQuestion = true;
				}
				else
				{
					_newVO.NextQuestionId = new Guid(_node.Attributes["nextquestion"].Value);
				}
			}

			// Limits are only set when their attributes are present, so absent ones keep the value
			// object's defaults. saveToXml omits them when they equal int.MinValue or
			// int.MaxValue.
			if(_node.Attributes["maxvalue"]!=null)
				_newVO.MaxValue = int.Parse(_node.Attributes["maxvalue"].Value.ToString());
			if(_node.Attributes["minvalue"]!=null)
				_newVO.MinValue = int.Parse(_node.Attributes["minvalue"].Value.ToString());
			if(_node.Attributes["maxcharscnt"]!=null)
				_newVO.MaxCharCount = int.Parse(_node.Attributes["maxcharscnt"].Value.ToString());
			if(_node.Attributes["mincharscnt"]!=null)
				_newVO.MinCharCount = int.Parse(_node.Attributes["mincharscnt"].Value.ToString());
            
			_textNode = _node.SelectSingleNode("value");
			if(_textNode!=null)
				_newVO.Value = _textNode.InnerText;
			
			// Missing links load as Guid.Empty, which saveToXml treats as "no link".
			_newVO.SavedDynFldItemValueId = _node.Attributes["dynflditemvalueid"]==null ? Guid.Empty : new Guid(_node.Attributes["dynflditemvalueid"].Value);
			_newVO.SavedDynFldUserItemValueId = _node.Attributes["dynflduseritemvalueid"]==null ? Guid.Empty : new Guid(_node.Attributes["dynflduseritemvalueid"].Value);

			_newVO.Selected = XmlHelper.getNodeYesNoAttributeValue(_node, "selected");
			
			_textNode = _node.SelectSingleNode("note");			
			if(_textNode!=null)
				_newVO.NoteText = _textNode.InnerText;

            _newVO.UniqueGroupId = _node.Attributes["uniquegroupid"]==null ? Guid.Empty : new Guid(_node.Attributes["uniquegroupid"].Value);
            
			_textNode = _node.SelectSingleNode("description");			
			if(_textNode!=null)
				_newVO.Description = _textNode.InnerText;
            
            _vo = _newVO;
            return true;
		}

        /// <summary>
        /// Saves the _vo to xml node.
        /// </summary>
        /// <param name="pAnswerNode">The parent node.</param>
        public void saveToXml(XmlNode pAnswerNode)
		{
			XmlAttribute	_attr;
			XmlNode			_node, _cdata;
            XmlDocument _doc = pAnswerNode.OwnerDocument;
			
			// Id 
			_attr = _doc.CreateAttribute("id");
			_attr.Value = _vo.Id.ToString();
			pAnswerNode.Attributes.Append(_attr);

			// No 
			_attr = _doc.CreateAttribute("no");
			_attr.Value = _vo.No.ToString();
			pAnswerNode.Attributes.Append(_attr);
            
			// Sorder 
			_attr = _doc.CreateAttribute("sorder");
            // Sorder is written with the invariant culture; the other integers use the current
            // culture.
            _attr.Value = _vo.Sorder.ToString(CultureInfo.InvariantCulture);
			pAnswerNode.Attributes.Append(_attr);
            
			// UniqueGroupId 
			if(!_vo.UniqueGroupId.Equals(Guid.Empty))
			{
				_attr = _doc.CreateAttribute("uniquegroupid");
				_attr.Value = _vo.UniqueGroupId.ToString();
				pAnswerNode.Attributes.Append(_attr);
			}
			
			// NextQuestion 
			if(_vo.IsFinalQuestion || !_vo.NextQuestionId.Equals(Guid.Empty))
			{
				_attr = _doc.CreateAttribute("nextquestion");
				// "end" here round-trips with the check in loadFromXml.
				_attr.Value = _vo.IsFinalQuestion ? "end" : _vo.NextQuestionId.ToString();
				pAnswerNode.Attributes.Append(_attr);
			}

			// MinValue 
			if(_vo.MinValue!=int.MinValue)
			{
				_attr = _doc.CreateAttribute("minvalue");
				_attr.Value = _vo.MinValue.ToString();
				pAnswerNode.Attributes.Append(_attr);
			}
			// MaxValue 
			if(_vo.MaxValue!=int.MaxValue)
			{
				_attr = _doc.CreateAttribute("maxvalue");
				_attr.Value = _vo.MaxValue.ToString();
				pAnswerNode.Attributes.Append(_attr);
			}
			// MinCharCount 
			if(_vo.MinCharCount!=int.MinValue)
			{
				_attr = _doc.CreateAttribute("mincharscnt");
				_attr.Value = _vo.MinCharCount.ToString();
				pAnswerNode.Attributes.Append(_attr);
			}
			// MaxCharCount 
			if(_vo.MaxCharCount!=int.MaxValue)
			{
				_attr = _doc.CreateAttribute("maxcharscnt");
				_attr.Value = _vo.MaxCharCount.ToString();
				pAnswerNode.Attributes.Append(_attr);
			}

			// Text
			_node = _doc.CreateNode(XmlNodeType.Element, "text", "");
			_cdata = _doc.CreateNode(XmlNodeType.CDATA, "", "");
			_cdata.Value = _vo.Text;
			_node.AppendChild(_cdata);
			pAnswerNode.AppendChild(_node);

			// Description 
			_node = _doc.CreateNode(XmlNodeType.Element, "description", "");
			_cdata = _doc.CreateNode(XmlNodeType.CDATA, "", "");
			_cdata.Value = _vo.Description;
			_node.AppendChild(_cdata);
			pAnswerNode.AppendChild(_node);

			// NoteText 
			if(!_vo.NoteText.Equals(""))
			{
				_node = _doc.CreateNode(XmlNodeType.Element, "note", "");
				_cdata = _doc.CreateNode(XmlNodeType.CDATA, "", "");
				_cdata.Value = _vo.NoteText;
				_node.AppendChild(_cdata);
				pAnswerNode.AppendChild(_node);
			}

			// Value 
			if(_vo.Value!=null)
			{
				_node = _doc.CreateNode(XmlNodeType.Element, "value", "");
				_cdata = _doc.CreateNode(XmlNodeType.CDATA, "", "");
				_cdata.Value = _vo.Value.ToString();
				_node.AppendChild(_cdata);
				pAnswerNode.AppendChild(_node);
			}

			XmlHelper.setNodeAttribute(pAnswerNode, "selected", _vo.Selected);
			
			// set minor/major version attribute
			if(((StdQuestionaireVO)_vo.Question?.Owner)?.ResultOwner != null)
			{
				ActivityVO _act = ((StdQuestionaireVO)_vo.Question.Owner).ResultOwner;
				// For double visit types the related fields are bound to the second referenced
				// object; otherwise they are bound to the main referenced object. The owner must
				// be set before reading value ids below.
				if(_act.Type.IsDoubleVisitSummary || _act.Type.IsDoubleVisitWithAssessment)
				{
					// this will save the answer value items only if the related custom field links to the minor version
					if(_vo.Question.RelatedDynFldItem != null)
						_vo.Question.RelatedDynFldItem.OwnerVO = _act.ReferencedRelatedObject2;
					if(_vo.Question.RelatedDynFldItem1 != null)
						_vo.Question.RelatedDynFldItem1.OwnerVO = _act.ReferencedRelatedObject2;
					if(_vo.Question.RelatedDynFldItem2 != null)
						_vo.Question.RelatedDynFldItem2.OwnerVO = _act.ReferencedRelatedObject2;
				}
				else
				{
					if(_vo.Question.RelatedDynFldItem != null)
						_vo.Question.RelatedDynFldItem.OwnerVO = _act.ReferencedObject;
					if(_vo.Question.RelatedDynFldItem1 != null)
						_vo.Question.RelatedDynFldItem1.OwnerVO = _act.ReferencedObject;
					if(_vo.Question.RelatedDynFldItem2 != null)
						_vo.Question.RelatedDynFldItem2.OwnerVO = _act.ReferencedObject;
				}
				if(_vo.Question.RelatedDynFldItem != null)
					setItemValueAttribute(_vo.Question.RelatedDynFldItem, pAnswerNode, _attr, _doc);
				if(_vo.Question.RelatedDynFldItem1 != null)
					setItemValueAttribute(_vo.Question.RelatedDynFldItem1, pAnswerNode, _attr, _doc);
				if(_vo.Question.RelatedDynFldItem2 != null)
					setItemValueAttribute(_vo.Question.RelatedDynFldItem2, pAnswerNode, _attr, _doc);
			}
		}
		
		/// <summary>
		/// Writes one value id attribute when the item has a user value id. User-owned items write
		/// UserValueId as dynflduseritemvalueid; others write ValueId as dynflditemvalueid. The
		/// passed attribute is only used as a local variable.
		/// </summary>
		private void setItemValueAttribute(DynFldItemVO pItem, XmlNode pNode, XmlAttribute pAttribute, XmlDocument pDoc)
		{
			if(!pItem.UserValueId.Equals(Guid.Empty))
			{
				if(pItem.ItemOwnerType == DynFldItemVO.DynFldItemOwnerType.User)
				{
					pAttribute = pDoc.CreateAttribute("dynflduseritemvalueid");
					pAttribute.Value = pItem.UserValueId.ToString();
				}
				else
				{
					pAttribute = pDoc.CreateAttribute("dynflditemvalueid");
					pAttribute.Value = pItem.ValueId.ToString();
				}
				pNode.Attributes.Append(pAttribute);
			}
		}

		/// <summary>
		/// Determines whether the vo contains the same value for the boolean parameter.
		/// </summary>
		/// <param name="pValue">The value.</param>
		/// <returns>
		/// 	<c>true</c> if the vo contains the same value for the boolean parameter; otherwise, <c>false</c>.
		/// </returns>
		public bool isValueEqual(bool pValue)
		{
			// Any parse failure counts as "not equal". The bool overload compares against 1 for
			// true and 0 for false.
			try
			{
				if(_vo.Value!=null && int.Parse(_vo.Value.ToString())==(pValue ? 1 : 0))
					return true;
			}
			catch{}
			// it's ok
			return false;
		}
		/// <summary>
		/// Determines whether the vo contains the same value for the integer parameter.
		/// </summary>
		/// <param name="pValue">The value.</param>
		/// <returns>
		/// 	<c>true</c> if the vo contains the same value for the integer parameter; otherwise, <c>false</c>.
		/// </returns>
		public bool isValueEqual(int pValue)
		{
			try
			{
				if(_vo.Value!=null && int.Parse(_vo.Value.ToString())==int.Parse(pValue.ToString()))
					return true;
			}
			catch {}
			// it's ok
			return false;					
		}
		/// <summary>
		/// Determines whether the vo contains the same value for the string parameter.
		/// </summary>
		/// <param name="pValue">The value.</param>
		/// <returns>
		/// 	<c>true</c> if the vo contains the same value for the string parameter; otherwise, <c>false</c>.
		/// </returns>
		public bool isValueEqual(string pValue)
		{
			try
			{
				if(_vo.Value!=null && _vo.Value.ToString().Equals(pValue.ToString()))
					return true;
			}
			catch {}
			// it's ok
			return false;					
		}
		/// <summary>
		/// Determines whether the vo contains the same value for the date parameter.
		/// </summary>
		/// <param name="pValue">The value.</param>
		/// <returns>
		/// 	<c>true</c> if the vo contains the same value for the date parameter; otherwise, <c>false</c>.
		/// </returns>
		public bool isValueEqual(DateTime pValue)
		{
			try
			{
				if(_vo.Value!=null)
				{
					// Both sides are parsed with the current culture, so a value stored under
					// another culture may fail to parse and compare as unequal.
					if(DateTime.Parse(_vo.Value.ToString()).Equals(DateTime.Parse(pValue.ToString())))
						return true;
				}
			}
			catch {}
			// it's ok
			return false;					
		}
		/// <summary>
		/// Determines whether the vo contains the same value for the double parameter.
		/// </summary>
		/// <param name="pValue">The value.</param>
		/// <returns>
		/// 	<c>true</c> if the vo contains the same value for the double parameter; otherwise, <c>false</c>.
		/// </returns>
		public bool isValueEqual(double pValue)
		{
			try
			{
				if(_vo.Value!=null && double.Parse(_vo.Value.ToString())==double.Parse(pValue.ToString()))
					return true;
			}
			catch {}
			// it's ok
			return false;					
		}
		/// <summary>
		/// Sets the value of the answer vo. The type of the question determines how the value it is parsed.
		/// </summary>
		/// <param name="pQuestionType">Type of the question.</param>
		/// <param name="pValue">The value.</param>
		/// <returns>
		/// 	<c>true</c> if the value was changed; otherwise, <c>false</c>.
		/// </returns>
		public bool setValue(StdQuestionVO.StdQuestionType pQuestionType, object pValue)
		{
			if(pQuestionType==StdQuestionVO.StdQuestionType.BOOLEAN)
			{
				try{
					// Non-integer input, such as "1.5" or "yes", becomes null here and clears the
					// answer.
					pValue = int.Parse(pValue.ToString());
				}catch {pValue = null;}

				if(pValue==null ||  !isValueEqual((int)pValue))
				{
					_vo.Value = pValue==null? null: int.Parse(pValue.ToString());
					_vo.Text = pValue==null ? "" : pValue.ToString();
					return true;
				}
				else
					return false;
			}
			else if(pQuestionType==	StdQuestionVO.StdQuestionType.DecimalNumber)
			{
				try{
					pValue = double.Parse(pValue.ToString());
				}catch {pValue = null;}
				
				if(pValue==null ||  !isValueEqual((double)pValue))
				{
					_vo.Value = pValue==null? null: double.Parse(pValue.ToString());
					_vo.Text = pValue==null ? "" : pValue.ToString();
					return true;
				}
				else
					return false;
			}
			else if(pQuestionType==	StdQuestionVO.StdQuestionType.Date)
			{
				DateTime _val;
				bool isDate = false;
				try{
					_val = DateTime.Now;
					isDate = DateTime.TryParse(pValue.ToString(), out _val);
					// When TryParse fails, _val is DateTime.MinValue, so isDate decides whether
					// the value is kept.
					pValue = _val;
				}catch {};
				if(!isDate)
					pValue = null;
				
				if(pValue==null ||  !isValueEqual((DateTime)pValue))
				{
					_vo.Value = pValue==null? null: DateTime.Parse(pValue.ToString());
					// A date answer's Text is the short date in the current culture. When the
					// value is cleared, Text is left unchanged.
					if(_vo.Value!=null && _vo.Value is DateTime)
						_vo.Text = ((DateTime)_vo.Value).ToShortDateString();
					return true;
				}
				else
					return false;
			}
			else if(pQuestionType==	StdQuestionVO.StdQuestionType.Text)
			{
				if(pValue==null ||  !isValueEqual(pValue.ToString()))
				{
					_vo.Value = pValue==null? null: (object)pValue.ToString();
					_vo.Text = pValue==null ? "" : pValue.ToString();
					return true;
				}
				else
					return false;
			}
			else if(pQuestionType==	StdQuestionVO.StdQuestionType.CHECKBOX)
			{
				if(pValue==null ||  !isValueEqual(pValue.ToString()))
				{
					_vo.Value = pValue==null? null: (object)pValue.ToString();
					_vo.Text = pValue==null ? "" : pValue.ToString();
					return true;
				}
				else
					return false;
			}
			// Any other question type is ignored and reports no change.
			return false;
		}

		/// <summary>
		/// Clones the values.
		/// </summary>
		/// <param name="pTargetValueObject">The target value object.</param>
		/// <param name="pDataValuesOnly">Copies only the actual answer values (no information about the answer override or conditioning </param>
		public void CloneValues(StdAnswerVO pTargetValueObject, bool pDataValuesOnly)
		{
			// A null target is replaced by a local object that the caller never sees, so the copy
			// is lost.
			if(pTargetValueObject==null)
				pTargetValueObject = new StdAnswerVO(_vo.Id);
            // With pDataValuesOnly set, Id, flow, limits, group and No stay as they are on the
            // target.
            if(!pDataValuesOnly)
            {    
                pTargetValueObject.Id = _vo.Id;
                pTargetValueObject.NextQuestionId = _vo.NextQuestionId;
                pTargetValueObject.IsFinalQuestion = _vo.IsFinalQuestion;
                pTargetValueObject.MinValue = _vo.MinValue;
                pTargetValueObject.MaxValue = _vo.MaxValue;
                pTargetValueObject.MinCharCount = _vo.MinCharCount;
                pTargetValueObject.MaxCharCount = _vo.MaxCharCount;
                pTargetValueObject.UniqueGroupId = _vo.UniqueGroupId;
                pTargetValueObject.No = _vo.No;
            }
            pTargetValueObject.Sorder  = _vo.Sorder;
			pTargetValueObject.Text = _vo.Text;
			pTargetValueObject.Value = _vo.Value;
			pTargetValueObject.NoteText = _vo.NoteText;
            pTargetValueObject.Selected = _vo.Selected;
		}
		#endregion


	}
}
