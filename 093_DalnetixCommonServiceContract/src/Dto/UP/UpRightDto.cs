/*
 * Read and write flags for a group and group type, tied to an optional role or role group. Three
 * scope flags follow: subordinates, all, or only own.
 */
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.Common.Service.Contract.Dto.UP
{
    public class UpRightDto : ObjectWithIdDto
    {
        public Guid? RoleId { get; set; }
        public Guid GroupId { get; set; }
        public Guid GroupTypeId { get; set; }
        public bool ReadRight { get; set; }
        public bool WriteRight { get; set; }
        public Guid? RoleGroupId { get; set; }
        public bool AccessSubordinates { get; set; }
        public bool AccessAll { get; set; }
        public bool AccessOnlyMy { get; set; }
    }
}
