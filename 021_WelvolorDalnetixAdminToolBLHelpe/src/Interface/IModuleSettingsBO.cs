/*
 * Declares one operation that takes a command text string and returns a list of ElementValueVO
 * items.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.ModuleSettings;

#endregion

namespace Welvolor.Dalnetix.AdminTool.BLHelper.Interface
{
    public interface IModuleSettingsBO
    {
        List<ElementValueVO> GetObjects(String pCommandText);
    }
}
