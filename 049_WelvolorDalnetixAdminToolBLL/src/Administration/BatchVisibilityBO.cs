/*
 * Passes listing, saving and deleting of batch visibility entries unchanged to BatchVisibilityDO,
 * so the lists and flags returned are exactly what the data object gives. One shared instance is
 * created the first time Instance is used.
 */
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Administration;
using Welvolor.Dalnetix.AdminTool.DAL;

namespace Welvolor.Dalnetix.AdminTool.BLL.Administration
{
    public class BatchVisibilityBO
    {
        private static BatchVisibilityBO instance;

        public static BatchVisibilityBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BatchVisibilityBO();
                }
                return instance;
            }
        }

        public List<BatchVisibilityVO> List()
        {
            return BatchVisibilityDO.Instance.List();
        }

        public bool Save(BatchVisibilityVO vo)
        {
            return BatchVisibilityDO.Instance.Save(vo);
        }

        public bool Delete(BatchVisibilityVO vo)
        {
            return BatchVisibilityDO.Instance.Delete(vo);
        }
    }
}
