/*
 * Business object for catchment pharmacy records that adds static searches and updates to the
 * inherited BaseBO operations, calling CatchmentPharmacyDO.Instance directly. Each search wraps
 * the single data owner into a one-element list, because the data object takes a list of owners.
 * The search then returns the DataSet the data object builds.
 */
using System;
using System.Data;
using System.Collections.Generic;

using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
    public class CatchmentPharmacyBO : BaseBO<CatchmentPharmacyVO, CatchmentPharmacyDO>
    {
        public CatchmentPharmacyBO()
        {
        }

        public CatchmentPharmacyBO(CatchmentPharmacyVO vo) : base(vo)
        {
        }
              
        public bool IsNew
        {
            get { return Values.IsNew; }
        }

        public bool IsLoaded
        {
            get { return Values.IsLoaded; }
        }

        /// <summary>
        /// The parameter named Values shadows the inherited property, so this saves the passed
        /// value object, not an instance's values.
        /// </summary>
        public static bool add(CatchmentPharmacyVO Values, UserVO pChangeUser)
        {
            return CatchmentPharmacyDO.Instance.Save(Values, pChangeUser);
        }
        
        /// <summary>
        /// The optional selectedTargetId defaults to null and is passed through unchanged, as in
        /// the other search methods below.
        /// </summary>
        public static DataSet search_institutions(PersonVO pPerson, UserVO pDataOwner, List<string> columnNames, RoleDefinitionVO roleDef, Guid? selectedTargetId = null)
        {
            // Builds the one-element owner list; a null pDataOwner is still added as that single
            // element.
            List<UserVO> dataOwner = new List<UserVO>();
            dataOwner.Add(pDataOwner);
            return CatchmentPharmacyDO.Instance.search_institutions(pPerson, dataOwner, columnNames, roleDef, selectedTargetId);
        }
        
        public static DataSet search_persons(InstitutionVO pInstitution, UserVO pDataOwner, List<string> columnNames, RoleDefinitionVO roleDef, Guid? selectedTargetId = null)
        {
            List<UserVO> dataOwner = new List<UserVO>();
            dataOwner.Add(pDataOwner);
            return CatchmentPharmacyDO.Instance.search_persons(pInstitution, dataOwner, columnNames, roleDef, selectedTargetId);
        }

        public static DataSet SearchCooperativePersons(PersonVO pPerson, UserVO pDataOwner, List<string> columnNames, Guid? selectedTargetId = null)
        {
            List<UserVO> dataOwner = new List<UserVO>();
            dataOwner.Add(pDataOwner);
            return CatchmentPharmacyDO.Instance.SearchCooperativePersons(pPerson, dataOwner, columnNames, selectedTargetId);
        }
	
	/// <summary>
	/// Same wrapping pattern as the searches above, here for the cooperative institutions of an
	/// institution.
	/// </summary>
	public static DataSet SearchCooperativeInstitutions(InstitutionVO pInstitution, UserVO pDataOwner, List<string> columnNames, Guid? selectedTargetId = null)
        {
            List<UserVO> dataOwner = new List<UserVO>();
            dataOwner.Add(pDataOwner);
            return CatchmentPharmacyDO.Instance.SearchCooperativeInstitutions(pInstitution, dataOwner, columnNames, selectedTargetId);
        }

        public static DataSet SearchRecommendedPersons(PersonVO pPerson, UserVO pDataOwner, List<string> columnNames, Guid? selectedTargetId = null)
        {
            List<UserVO> dataOwner = new List<UserVO>();
            dataOwner.Add(pDataOwner);
            return CatchmentPharmacyDO.Instance.SearchRecommendedPersons(pPerson, dataOwner, columnNames, selectedTargetId);
        }

        /// <summary>
        /// Forwards the id, percentage, product group and change user unchanged and returns nothing
        /// to the caller.
        /// </summary>
        public static void UpdatePecentageAndProductGroup(Guid CatchID, Decimal Percentge, ProductGroupVO ProdGroup, UserVO pChangeUser)
        { 
            CatchmentPharmacyDO.Instance.UpdatePecentageAndProductGroup(CatchID, Percentge, ProdGroup, pChangeUser);
        }
    }
}
