/*
 * Warehouse print template with a name, sort order, raw template bytes, a maximum item count that
 * starts at 20, and the list of role rights for it.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace dalnetix.Core.Values.Warehouse
{
    public class WarehousePrintTemplateVO : BaseVO
    {
        private byte[] _template;
	    private int _maxItemsCount = 20;

		public WarehousePrintTemplateVO() : base()
        {
            
        }

        public WarehousePrintTemplateVO(Guid id) : base(id)
        {
            
        }

        public override string SyncName => "WarehousePrintTemplate";

        public string Name { get; set; }
        public int Sorder { get; set; }

        public byte[] Template
        {
            // Returns the stored array itself, so changing its bytes changes the template.
            get { return _template; }
            set { 
                _template = value;
            }
        }

	    public int MaxItemsCount
	    {
		    get => _maxItemsCount;
		    set => _maxItemsCount = value;
	    }

	    private List<WarehousePrintTemplateRightVO> rights = null;

        public List<WarehousePrintTemplateRightVO> Rights
        {
            // Created on first read, so this getter never returns null.
            get { if(rights == null)
                    rights = new List<WarehousePrintTemplateRightVO>();
                return rights;
            }

            // Assigning null is allowed; the next read replaces it with a new empty list.
            set { rights = value; }
        }
    }
}
