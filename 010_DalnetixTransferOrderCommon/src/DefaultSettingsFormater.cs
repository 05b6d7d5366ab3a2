/*
 * Pass-through formatter named "default": Format returns the settings unchanged, and setting Name
 * throws NotImplementedException.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common
{
    public class DefaultSettingsFormater : ISettingsFormater
    {
        public string Name { get { return "default";  } set { throw new NotImplementedException(); } }

        public object Format(object settings)
        {
            return settings;
        }
    }
}
