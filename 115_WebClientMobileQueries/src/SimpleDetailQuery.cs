using System;

namespace WebClient.Mobile.Queries
{
    /// <summary>
    /// Asks for the contact details of one object: an institution by its id, or a person by the id
    /// of the workplace.
    /// </summary>
    public class SimpleDetailQuery
    {
        public Guid Id { get; set; }

        public bool IsInstitution { get; set; }
    }
}
