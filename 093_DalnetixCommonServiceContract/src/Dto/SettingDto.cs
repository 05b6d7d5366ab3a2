/*
 * A string value stored under a key for an owner identified by a Guid.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class SettingDto : ObjectWithIdDto
    {
        public Guid Owner { get; set; }
        public string Value { get; set; }

        public string Key { get; set; }
    }
}
