/*
 * Result holder that starts invalid with no error list; callers set IsValid and ErrorMessages
 * themselves.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Core.Dto
{
    public class BaseResultDto
    {
        public BaseResultDto()
        {
            this.IsValid = false;
            this.ErrorMessages = null;
        }

        public virtual Boolean IsValid { get; set; }

        public virtual IList<string> ErrorMessages { get; set; }
    }
}
