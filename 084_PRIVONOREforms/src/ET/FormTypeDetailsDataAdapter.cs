/*
 * Builds the form type detail list for one group. It loads all type details and the types in the
 * configured group. Each type that has a detail with the same Id is replaced by that detail, after
 * the detail is populated from the type. The result keeps the group's types in their order, and
 * details with no matching type are left out.
 */
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Domain;
using Dalnetix.EnumerationTables;
using Spring.Util;
using System.Collections.Generic;
using System.Linq;

namespace PRIVONOR.Eforms.ET
{
    public class FormTypeDetailsDataAdapter : IEnumerationDataAdapter<FormTypeDetailDto>
    {
        /// <summary>
        /// Must be set before GetData runs, since it selects which types are returned.
        /// </summary>
        public string GroupKey { get; set; }
        public ICoTypeDetailDao CoTypeDetailDao { get; set; }
        public IDramerexTypeDao DramerexTypeDao { get; set; }

        public IEnumerable<FormTypeDetailDto> GetData()
        {
            List<FormTypeDetailDto> coTypeDetails = CoTypeDetailDao.List().Select(x => x.CreateDto()).ToList();

            List<FormTypeDetailDto> dramerexTypes = DramerexTypeDao.FindByGroupKey(GroupKey).Select(x => x.CreateFormTypeDetailDto()).ToList();
            for (int i = 0; i < dramerexTypes.Count; i++)
            {
                FormTypeDetailDto t = dramerexTypes[i];
                // Linear search, so the work grows with the number of types times the number of
                // details.
                FormTypeDetailDto f = coTypeDetails.FirstOrDefault(x => x.Id == t.Id);
                if ( f != null )
                {
                    f.Populate(t);
                    // The detail object takes the type's slot, so the type's own DTO is discarded
                    // once its data has been copied in.
                    dramerexTypes[i] = f;
                }
            }

            return dramerexTypes;
        }
    }
}
