/*
 * Maps one questionnaire item between its StdItemVO and an XML item element. loadFromXml builds a
 * fresh value object from the element's attributes and child nodes and swaps it in at the end.
 * saveToXml writes the wrapped values back onto a given element, leaving out limits equal to
 * int.MinValue or int.MaxValue, empty notes, a null value and a NaN price. Both methods switch the
 * thread culture to en-US around the price, so the decimal separator does not depend on the user's
 * culture.
 */
using System;
using System.Xml;
using System.Globalization;
using TelsaVio.Core.Values;


namespace TelsaVio.Core.Objects
{
	/// <summary>
	/// _Business Object_ for Table/Entity _StdItem_
	/// </summary>
	public class StdItemBO : IBusinessObject
	{
		#region private attributes 
		private StdItemVO _vo = new StdItemVO();
		#endregion
		#region constructor
        public StdItemBO(){}

        public StdItemBO(StdItemVO pVO) 
		{
			_vo =(pVO==null? new StdItemVO():pVO); 
		}
		#endregion

		#region Properties
		public StdItemVO Values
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
		public bool HasValue
		{
			// An item counts as answered whenever Value is non-null, even when it holds an empty
			// string read from an empty value node.
			get {return _vo.Value!=null;}
		}
		#endregion


		#region business methods


        /// <summary>
        /// Loads the _vo from xml item node.
        /// </summary>
        /// <param name="pItemNode">The item node.</param>
        /// <param name="pTextLanguage">The text language.</param>
        /// <returns></returns>
        public bool loadFromXml(XmlNode pItemNode, string pTextLanguage)
		{
			XmlNode		_node=pItemNode, _textNode;
			// The caller's culture is captured here so it can be restored after the price is
			// parsed under en-US.
			CultureInfo _currCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			
			// The id and no attributes are required: a missing one makes the indexer return null
			// and throws on .Value, and malformed text throws from the Guid or int parse.
			StdItemVO _newVO = new StdItemVO(new Guid(pItemNode.Attributes["id"].Value));
			
			_newVO.No = int.Parse(_node.Attributes["no"].Value);
			// try to get the text in the current language
			_textNode = _node.SelectSingleNode("text[@lang='" + pTextLanguage + "']");			
			// get the text which is marked as default
			if(_textNode==null)
				_textNode = _node.SelectSingleNode("text[@default='yes']");			
			// last resort - get the first text in the list
			if(_textNode==null)
				_textNode = _node.SelectSingleNode("text");
			// Text is set only if one of the three lookups found a node (language match, then
			// default='yes', then the first text element); otherwise the new object keeps its own
			// Text.
			if(_textNode!=null)
				_newVO.Text = _textNode.InnerText;

			// Only the exact string "yes" gives true, so "Yes" or "true" read as false.
			if(_node.Attributes["reqanswer"]!=null)
				_newVO.IsAnswerRequired = _node.Attributes["reqanswer"].Value.Equals("yes");
			// Any type other than "numeric" or "text", including "boolean", maps to BOOLEAN;
			// without the attribute, Type keeps the new object's own default.
			if(_node.Attributes["type"]!=null)
			{
				switch(_node.Attributes["type"].Value)
				{
					case "numeric":
						_newVO.Type = StdItemVO.StdItemType.Numeric;
						break;
					case "text":
						_newVO.Type = StdItemVO.StdItemType.Text;
						break;
					default:
						_newVO.Type = StdItemVO.StdItemType.BOOLEAN;
						break;
				}
			}
			if(_node.Attributes["maxvalue"]!=null)
				_newVO.MaxValue = int.Parse(_node.Attributes["maxvalue"].Value.ToString());
			if(_node.Attributes["minvalue"]!=null)
				_newVO.MinValue = int.Parse(_node.Attributes["minvalue"].Value.ToString());
			if(_node.Attributes["maxcharscnt"]!=null)
				_newVO.MaxCharCount = int.Parse(_node.Attributes["maxcharscnt"].Value.ToString());
			if(_node.Attributes["mincharscnt"]!=null)
				_newVO.MinCharCount = int.Parse(_node.Attributes["mincharscnt"].Value.ToString());
			
			if(_node.Attributes["shownote"]!=null)
				_newVO.ShowNote = _node.Attributes["shownote"].Value.Equals("yes");
			
			// Value 
			_textNode = _node.SelectSingleNode("value");
			if(_textNode!=null)
				_newVO.Value = _textNode.InnerText;

            // Note 
            _textNode = _node.SelectSingleNode("note");
			if(_textNode!=null)
				_newVO.Note = _textNode.InnerText;
			
			if(_node.Attributes["price"] != null)
			{
				// update the current culture to specific culture
				System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-Us");
				// assign a value to the scope of the method
				_newVO.Price = double.Parse(_node.Attributes["price"].Value);
				// restore the culture
				System.Threading.Thread.CurrentThread.CurrentCulture = _currCulture;
			}
			
			// Missing ids become Guid.Empty, which saveToXml treats as a reason to omit the
			// attribute.
			_newVO.RelatedDynFldItem = _node.Attributes["reldynflditemid"]==null ? Guid.Empty : new Guid(_node.Attributes["reldynflditemid"].Value);
			_newVO.ProductID = _node.Attributes["productid"]==null ? Guid.Empty : new Guid(_node.Attributes["productid"].Value);
			// The wrapped object is replaced only after every parse has succeeded, so an exception
			// leaves the previous values in place.
			_vo = _newVO;

            return true;
		}

        /// <summary>
        /// Saves the _vo to xml item node.
        /// </summary>
        /// <param name="pItemNode">The item node.</param>
        public void saveToXml(XmlNode pItemNode)
		{
			XmlAttribute	_attr;
			XmlNode			_node, _cdata;
			XmlDocument _doc = pItemNode.OwnerDocument;
			CultureInfo _currCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			
			// Id 
			_attr = _doc.CreateAttribute("id");
			_attr.Value = _vo.Id.ToString();
			pItemNode.Attributes.Append(_attr);

			// No 
			_attr = _doc.CreateAttribute("no");
			_attr.Value = _vo.No.ToString();
			pItemNode.Attributes.Append(_attr);
            
			// MinValue 
			if(_vo.MinValue!=int.MinValue)
			{
				// Min limits are written only when they are not int.MinValue, and max limits only
				// when they are not int.MaxValue. For example, MinValue 0 with MaxValue
				// int.MaxValue produces minvalue="0" and no maxvalue attribute.
				_attr = _doc.CreateAttribute("minvalue");
				_attr.Value = _vo.MinValue.ToString();
				pItemNode.Attributes.Append(_attr);
			}
			// MaxValue 
			if(_vo.MaxValue!=int.MaxValue)
			{
				_attr = _doc.CreateAttribute("maxvalue");
				_attr.Value = _vo.MaxValue.ToString();
				pItemNode.Attributes.Append(_attr);
			}
			// MinCharCount 
			if(_vo.MinCharCount!=int.MinValue)
			{
				_attr = _doc.CreateAttribute("mincharscnt");
				_attr.Value = _vo.MinCharCount.ToString();
				pItemNode.Attributes.Append(_attr);
			}
			// MaxCharCount 
			if(_vo.MaxCharCount!=int.MaxValue)
			{
				_attr = _doc.CreateAttribute("maxcharscnt");
				_attr.Value = _vo.MaxCharCount.ToString();
				pItemNode.Attributes.Append(_attr);
			}
			
			// ShowNote 
			_attr = _doc.CreateAttribute("shownote");
			// shownote and reqanswer are always written as "yes" or "no", matching the exact "yes"
			// check on load.
			_attr.Value = _vo.ShowNote ? "yes" : "no";
			pItemNode.Attributes.Append(_attr);
			// IsAnswerRequired 
			_attr = _doc.CreateAttribute("reqanswer");
			_attr.Value = _vo.IsAnswerRequired ? "yes" : "no";
			pItemNode.Attributes.Append(_attr);
			// Type 
			if(_vo.Type!=StdItemVO.StdItemType.NotSpecified)
			{
				_attr = _doc.CreateAttribute("type");
				// NotSpecified writes no attribute. Any type other than Numeric or Text is written
				// as "boolean", which loadFromXml reads back through its default branch as
				// BOOLEAN.
				_attr.Value = _vo.Type == StdItemVO.StdItemType.Numeric ? "numeric" : (_vo.Type == StdItemVO.StdItemType.Text ? "text" : "boolean");
				pItemNode.Attributes.Append(_attr);
			}
			if(!_vo.RelatedDynFldItem.Equals(Guid.Empty))
			{
				_attr = _doc.CreateAttribute("reldynflditemid");
				_attr.Value = _vo.RelatedDynFldItem.ToString();
				pItemNode.Attributes.Append(_attr);
			}
			if(!_vo.ProductID.Equals(Guid.Empty))
			{
				_attr = _doc.CreateAttribute("productid");
				_attr.Value = _vo.ProductID.ToString();
				pItemNode.Attributes.Append(_attr);
			}

			// Text
			_node = _doc.CreateNode(XmlNodeType.Element, "text", "");
			// The text is wrapped in a CDATA section, so markup characters in the text stay
			// literal.
			_cdata = _doc.CreateNode(XmlNodeType.CDATA, "", "");
			_cdata.Value = _vo.Text;
			_node.AppendChild(_cdata);
			pItemNode.AppendChild(_node);

			// Note 
			if(!_vo.Note.Equals(""))
			{
				_node = _doc.CreateNode(XmlNodeType.Element, "note", "");
				_cdata = _doc.CreateNode(XmlNodeType.CDATA, "", "");
				_cdata.Value = _vo.Note;
				_node.AppendChild(_cdata);
				pItemNode.AppendChild(_node);
			}

			// Value 
			if(_vo.Value!=null)
			{
				_node = _doc.CreateNode(XmlNodeType.Element, "value", "");
				_cdata = _doc.CreateNode(XmlNodeType.CDATA, "", "");
				// The value is stored through ToString and read back as a string, so a numeric 5
				// returns as "5".
				_cdata.Value = _vo.Value.ToString();
				_node.AppendChild(_cdata);
				pItemNode.AppendChild(_node);
			}
    		// NaN means no price. Equals is used because NaN == NaN is false, while
    		// NaN.Equals(NaN) is true.
    		if(!_vo.Price.Equals(double.NaN))
			{
				// Under en-US a price of 12.5 is written as "12.5", which matches the en-US parse
				// in loadFromXml.
				_attr = _doc.CreateAttribute("price");
				// update the current culture to specific culture
				System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-Us");
				// assign a value to the scope of the method
				_attr.Value = _vo.Price.ToString();
				// restore the culture
				System.Threading.Thread.CurrentThread.CurrentCulture = _currCulture;
				pItemNode.Attributes.Append(_attr);
			}
		}

		#endregion


	}
}
