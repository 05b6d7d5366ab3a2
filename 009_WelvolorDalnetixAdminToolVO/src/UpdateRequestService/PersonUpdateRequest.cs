/*
 * Holds an update request for person records. It carries the persons as they stood before the
 * change, the proposed updated person, and the person currently selected. Create copies the shared
 * request fields through the base method, then adds the person-specific data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    public class PersonUpdateRequest : UpdateRequest
    {
        public List<Person> OriginalPersons { get; set; }

        public Person UpdatedPerson { get; set; }

        private Person _currentPerson;
        public Person CurrentPerson
        {
            get
            {
                // When nothing has been chosen yet, the first original person is taken.
                // OriginalPersons must be non-null at that point, and taking the first person
                // raises no change notification.
                if (_currentPerson == null && OriginalPersons.Count > 0)
                {
                    _currentPerson = OriginalPersons[0];
                }
                return _currentPerson;
            }
            set
            {
                _currentPerson = value;
                RaisePropertyChanged("CurrentPerson");
            }
        }

        /// <summary>
        /// Like Person.NewPerson, except that the address is not marked Active.
        /// </summary>
        public static Person NewPerson()
        {
            return new Person()
            {
                Id = Guid.NewGuid(),
                Workplace = new Workplace
                    {
                        Id = Guid.NewGuid(),
                        Address = new Address
                            {
                                Id = Guid.NewGuid()
                            }
                    }
            };
        }

        public override UpdateRequest Create()
        {
            // base.Create copies the common fields into an UnknownUpdateRequest, which is used
            // here only as a source of values.
            var request = base.Create();

            // ToList builds a new list holding the same Person objects, and UpdatedPerson is
            // shared. CurrentPerson is not copied, so the copy falls back to its first original
            // person.
            return new PersonUpdateRequest()
            {
                Action = request.Action,
                Applicant = request.Applicant,
                Id = request.Id,
                Note = request.Note,
                OriginalPersons = OriginalPersons.ToList(),
                ServerTime = request.ServerTime,
                CreateDate = request.CreateDate,
                Status = request.Status,
                UpdatedPerson = UpdatedPerson,
                Description = request.Description
            };
        }

        public PersonUpdateRequest()
        { }

    }
}
