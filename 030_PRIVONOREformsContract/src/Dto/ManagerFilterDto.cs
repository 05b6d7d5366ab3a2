using System;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Dto
{
    /// <summary>
    /// A form type and the states of it that a manager's list shows.
    /// </summary>
    public class ManagerFilterDto
    {
        public Guid TypeId { get; set; }

        public List<Guid> StateIds { get; set; }
    }
}
