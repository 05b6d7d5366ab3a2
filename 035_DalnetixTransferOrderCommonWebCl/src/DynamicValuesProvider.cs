/*
 * Read-only settings provider that returns the values of one dynamic field item. The Settings
 * getter calls DynamicValuesService.GetValue for DFItemId on every access and copies the result
 * into a new list, so both properties must be set before it is read.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.ModuleSettings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.TransferOrder.Common.WebClient
{
    public class DynamicValuesProvider : ISettingsProvider<List<DFItemValueDto>>
    {
        public IMaintainDynamicValuesService DynamicValuesService { get; set; }

        public Guid DFItemId { get; set; }

        #region ISettingsProvider<List<DFItemValueDto>> Members

        public List<DFItemValueDto> Settings
        {
            get
            {
                return DynamicValuesService.GetValue(DFItemId, null, null, null, null, false, false, false, false, false).ToList();
            }
        }

        /// <summary>
        /// This provider only reads through the service, so clearing and saving are refused.
        /// </summary>
        public void Clear()
        {
            throw new NotSupportedException();
        }

        public void SaveSettings(List<DFItemValueDto> settings)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
