/*
 * Builds a PersonUpdateRequest from a stored request. Load supplies the request's XML document;
 * the person as it was is read from its original side and the changed person from its updated
 * side. Profiles are attached afterwards, and then the request's action reshapes the result. The
 * Description is built last, from the final updated person.
 */
using welvolor.dalnetix.Core.Objects;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService;

namespace Welvolor.Dalnetix.AdminTool.BLL.UpdateRequest
{
    public static partial class UpdateRequestServiceParser
    {
        /// <summary>
        /// Reads a person request like ParseInstitutionRequest reads an institution one: the
        /// &lt;original&gt; side holds one &lt;person&gt; (or &lt;duplicit-persons&gt;), the
        /// &lt;updated&gt; side the changed person, and both may carry &lt;profiles&gt;. A new
        /// person gets fresh ids and has no originals; for a merge the merge target is not also
        /// listed as an original.
        /// </summary>
        private static PersonUpdateRequest ParsePersonRequest(UpdateRequestVO requestVO)
        {
            // OriginalPersons starts empty, so the Add calls and FirstOrDefault below work even
            // when the document has no original side.
            var req = new PersonUpdateRequest { OriginalPersons = new List<Person>() };
            var doc = Load(req, requestVO);

            var origEl = doc.Element("original");
            // A single person wins over a duplicit-persons list. With neither, or with no original
            // element at all, the list stays empty.
            if (origEl?.Element("person") != null)
            {
                req.OriginalPersons.Add(LoadRequestPerson(origEl));
            }
            else if (origEl?.Element("duplicit-persons") != null)
            {
                // Each duplicit-person is read in document order, so the first one listed becomes
                // firstOriginal further down.
                foreach (var el in origEl.Element("duplicit-persons").Elements("duplicit-person"))
                {
                    req.OriginalPersons.Add(LoadRequestPerson(el));
                }
            }

            var updEl = doc.Element("updated");
            if (updEl?.Element("person") != null)
            {
                req.UpdatedPerson = LoadRequestPerson(updEl);
            }
            else if (updEl?.Element("duplicit-persons")?.Element("duplicit-person") != null)
            {
                // From a duplicit-persons list on the updated side, only the first duplicit-person
                // is read; any others are ignored.
                req.UpdatedPerson = LoadRequestPerson(updEl.Element("duplicit-persons").Element("duplicit-person"));
            }

            var upDynProfs = updEl?.Element("profiles");
            // Original profiles are read only along with updated ones, and neither is read without
            // an updated person.
            if (upDynProfs != null && req.UpdatedPerson != null)
            {
                LoadProfiles(upDynProfs, req.UpdatedPerson);
                var origDynProfs = origEl?.Element("profiles");
                var firstOriginal = req.OriginalPersons.FirstOrDefault();
                // Only the first original gets profiles, and only while its DynProfiles is null,
                // so profiles it already has are kept.
                if (origDynProfs != null && firstOriginal != null && firstOriginal.DynProfiles == null)
                {
                    LoadProfiles(origDynProfs, firstOriginal);
                }
            }

            switch (req.Action)
            {
                case VO.UpdateRequest.UpdateRequestAction.ADD_DUPLICIT_PERSON:
                    // The person read from the updated side is discarded in favour of
                    // CurrentPerson.
                    req.UpdatedPerson = req.CurrentPerson;
                    break;
                case VO.UpdateRequest.UpdateRequestAction.NewPerson:
                    // A new person has no originals, so any persons read from the original side
                    // are dropped.
                    req.CurrentPerson = PersonUpdateRequest.NewPerson();
                    req.OriginalPersons = new List<Person>();
                    if (req.UpdatedPerson != null)
                    {
                        // The ids taken from the XML are replaced by new ones for the person, its
                        // workplace and the workplace address.
                        req.UpdatedPerson.Id = Guid.NewGuid();
                        if (req.UpdatedPerson.Workplace != null)
                        {
                            req.UpdatedPerson.Workplace.Id = Guid.NewGuid();
                            if (req.UpdatedPerson.Workplace.Address != null)
                                req.UpdatedPerson.Workplace.Address.Id = Guid.NewGuid();
                        }
                    }
                    break;
                case VO.UpdateRequest.UpdateRequestAction.MERGE_DUPLICIT_PERSON:
                    // Originals A and B with an updated person carrying A's id leave only B. If no
                    // original matches, the list is unchanged.
                    var target = req.UpdatedPerson == null ? null : req.OriginalPersons.FirstOrDefault(p => p.Id == req.UpdatedPerson.Id);
                    if (target != null)
                    {
                        req.OriginalPersons.Remove(target);
                    }
                    break;
            }

            if (req.UpdatedPerson != null)
            {
                // Trim drops the joining space when a name part is empty: a null first name and
                // the last name "Smith" give "Smith".
                req.Description = $"{req.UpdatedPerson.FirstName} {req.UpdatedPerson.LastName}".Trim();
            }

            return req;
        }
    }
}
