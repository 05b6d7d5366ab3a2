using System;
using System.Xml;
using System.Collections;
using Seltevan.Common.Utils;
using TelsaVio.Core.Values;


namespace TelsaVio.Core.Objects
{
	/// <summary>
	/// _Business Object_ for Table/Entity _StdGroup_
	/// </summary>
	public class StdGroupBO : IBusinessObject
	{
		#region private attributes 
		private StdGroupVO _vo = new StdGroupVO();
		#endregion
	    #region constructors
        public StdGroupBO(){}

        public StdGroupBO(StdGroupVO pVO) 
        {
			_vo =(pVO==null? new StdGroupVO():pVO); 
        }
		#endregion

		#region Properties
		public StdGroupVO Values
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

		public bool HasItemWithValue
		{
			get
			{
				// Creates a throwaway StdItemBO just to reuse the HasValue rule.
				foreach(StdItemVO _item in _vo.Items)
				{
					if(new StdItemBO(_item).HasValue)	return true;	
				}
				return false;
			}
		}
		#endregion

		#region business methods

        /// <summary>
        /// Loads the _vo from xml node.
        /// </summary>
        /// <param name="pGroupNode">The group node.</param>
        /// <param name="pTextLanguage">languages to load text in</param>
        /// <param name="pLoadItems">if set to <c>true</c> [load items].</param>
        public bool loadFromXml(XmlNode pGroupNode, string pTextLanguage, bool pLoadItems)
		{
			XmlNode		_node = pGroupNode, _textNode;
            // A missing "id" or "no" attribute, or an unparseable "no", throws before _vo is
            // replaced.
            StdGroupVO _newVO = new StdGroupVO(new Guid(pGroupNode.Attributes["id"].Value));
			
			_newVO.No = int.Parse(_node.Attributes["no"].Value);
			
			// try to get the text in the current language
			_textNode = _node.SelectSingleNode("text[@lang='" + pTextLanguage + "']");			
			// get the text which is marked as default
			if(_textNode==null)
				_textNode = _node.SelectSingleNode("text[@default='yes']");			
			// last resort - get the first text in the list
			if(_textNode==null)
				_textNode = _node.SelectSingleNode("text");
			if(_textNode!=null)
				_newVO.Text = _textNode.InnerText;

			// Note 
			_textNode = _node.SelectSingleNode("note");			
			if(_textNode!=null)
				_newVO.Note = _textNode.InnerText;

            // _vo is replaced before items are loaded, so a failing item leaves a partly filled
            // group in _vo.
            _vo = _newVO;

			
			if(pLoadItems)
			{
                StdItemBO item;
                
                // Only direct children named "item" are read; nested elements are ignored.
                foreach(XmlNode itemNode in _node.ChildNodes)
				{
					if(itemNode.Name.Equals("item"))
					{
						item = new StdItemBO();
						item.loadFromXml(itemNode, pTextLanguage);
						_vo.Items.Add(item.Values);
					}
				}
			}
            return true;
		}

        /// <summary>
        /// Saves the group vo to xml node.
        /// </summary>
        /// <param name="pGroupNode">The group node.</param>
        /// <param name="pSaveItems">if set to <c>true</c> [save items].</param>
        public void saveToXml(XmlNode pGroupNode, bool pSaveItems)
		{
			XmlAttribute	_attr;
			XmlNode			_node, _cdata;
            XmlDocument _doc = pGroupNode.OwnerDocument;
			
			// Id 
			_attr = _doc.CreateAttribute("id");
			_attr.Value = _vo.Id.ToString();
			pGroupNode.Attributes.Append(_attr);

			// No 
			_attr = _doc.CreateAttribute("no");
			_attr.Value = _vo.No.ToString();
			pGroupNode.Attributes.Append(_attr);
            
			// type 
			_attr = _doc.CreateAttribute("type");
			_attr.Value = "numeric";
			pGroupNode.Attributes.Append(_attr);
            
			// MaxValue 
			_attr = _doc.CreateAttribute("maxvalue");
			_attr.Value = "999";
			pGroupNode.Attributes.Append(_attr);
            
			// Text
			_node = _doc.CreateNode(XmlNodeType.Element, "text", "");
			_cdata = _doc.CreateNode(XmlNodeType.CDATA, "", "");
			_cdata.Value = _vo.Text;
			_node.AppendChild(_cdata);
			pGroupNode.AppendChild(_node);

			// Note 
			if(!_vo.Note.Equals(""))
			{
				_node = _doc.CreateNode(XmlNodeType.Element, "note", "");
				_cdata = _doc.CreateNode(XmlNodeType.CDATA, "", "");
				_cdata.Value = _vo.Note;
				_node.AppendChild(_cdata);
				pGroupNode.AppendChild(_node);
			}

			// Only items with a value are saved, so items without a value are lost after a reload.
			if(pSaveItems)
			{
				foreach(StdItemVO item in this.getItemsWithValues())
				{
					_node = _doc.CreateNode(XmlNodeType.Element, "item", "");
					new StdItemBO(item).saveToXml(_node);
					pGroupNode.AppendChild(_node);
				}
			}
		}


		/// <summary>
		/// Returns item by id or null if none was found.
		/// </summary>
		/// <param name="pItemId">item id.</param>
		/// <returns></returns>
		public StdItemBO getItem(Guid pItemId)
		{
			foreach(StdItemVO item in _vo.Items)
			{
				if(item.Id.Equals(pItemId))
					return new StdItemBO(item);
			}
			return null;
		}

		/// <summary>
		/// Returns arraylist of items with values. If none are found, a zero length array is returned.
		/// </summary>
		/// <returns></returns>
		public ArrayList getItemsWithValues()
		{
			ArrayList _result = new ArrayList();
			foreach(StdItemVO item in _vo.Items)
			{
				if(new StdItemBO(item).HasValue)
					_result.Add(item);
			}
			return _result;
		}
		#endregion
	}
}
