/*
 * Serves cities and streets to the business layer: it reads core CityBO and StreetBO records,
 * turns each into the tool's own view objects through AddressFactory, and can pass them through
 * the base class's ApplyChangesToList or ApplyChangesToItem. Callers share one instance through
 * Instance. MergeCities builds on the street listing: it moves every street of the merged cities
 * onto one target city and deletes those cities, all in one RpeSession transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.DAL;
using welvolor.dalnetix.Core.Objects;
using Welvolor.Dalnetix.AdminTool.VO.Address;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.BLL.Administration;
using Welvolor.Dalnetix.AdminTool.VO.Administration;


namespace Welvolor.Dalnetix.AdminTool.BLL.Address
{
    public class AddressBO : BaseBO
    {
        private static AddressBO instance;
        protected AddressBO() : base()
        { }

        public static AddressBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AddressBO();
                }
                return instance;
            }
        }

        /// <summary>
        /// Reads the core city records for the geo unit and maps each with
        /// AddressFactory.CreateCityVO. Only when pApplyRPEData is true is the list replaced by the
        /// result of ApplyChangesToList. Any failure is rethrown as BusinessException, keeping the
        /// original message and exception.
        /// </summary>
        public List<CityVO> ListCitiesForGeoUnit(Guid pGeoUnitId, bool pApplyRPEData)
        {
            try
            {
                List<CityVO> list = new List<CityVO>();
                foreach (welvolor.dalnetix.Core.Values.CityVO cityVOa in CityBO.ListForGeoUnit(pGeoUnitId))
                {
                    CityVO cityVO = AddressFactory.CreateCityVO(cityVOa);
                    list.Add(cityVO);
                }
                if (pApplyRPEData)
                {
                    list = ApplyChangesToList(list);
                }
                return list;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Maps streets the same way as the city listing, but with no ApplyChangesToList step, so
        /// the result is the core street records as read.
        /// </summary>
        public List<StreetVO> ListStreetsForGeoUnit(Guid geoUnitId)
        {
            try
            {
                return (from street
                            in StreetBO.ListStreetsForGeoUnit(geoUnitId)
                        select AddressFactory.CreateStreetVO(street))
                        .ToList();
            }
            catch (Exception ex)
            {               
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns null when no city has the Id. changes defaults to true, so callers get the
        /// ApplyChangesToItem result unless they opt out. Exceptions here are not wrapped in
        /// BusinessException.
        /// </summary>
        public CityVO GetCity(Guid Id, bool changes = true)
        {
            CityBO bo = new CityBO();
            if (!bo.find(Id)) { return null; }
            CityVO result = AddressFactory.CreateCityVO(bo.Values);

            if (changes) { result = ApplyChangesToItem(result); }
            return result;
        }

        public StreetVO GetStreet(Guid Id, bool changes = true)
        {
            StreetBO bo = new StreetBO();
            if (!bo.find(Id)) { return null; }
            StreetVO result = AddressFactory.CreateStreetVO(bo.Values);

            if (changes) { result = ApplyChangesToItem(result); }
            return result;
        }

        public CityVO GetCityForIdNo(String pIdNo1)
        {
            try
            {
                return AddressFactory.CreateCityVO(CityBO.FindByIdNo(pIdNo1));
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Same steps as ListCitiesForGeoUnit, for the streets of one city. MergeCities calls it
        /// with true, so the streets it moves start from their changed state.
        /// </summary>
        public List<StreetVO> ListStreetsForCity(Guid pCityId, bool pApplyRPEData)
        {
            try
            {
                List<StreetVO> list = new List<StreetVO>();
                foreach (welvolor.dalnetix.Core.Values.StreetVO cityVOa in StreetBO.ListForCity(pCityId))
                {
                    StreetVO cityVO = AddressFactory.CreateStreetVO(cityVOa);
                    list.Add(cityVO);
                }
                if (pApplyRPEData)
                {
                    list = ApplyChangesToList(list);
                }
                return list;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Returns without doing anything if either argument is null or the list is empty. An
        /// unknown target Id raises ArgumentException, which the catch turns into
        /// BusinessException.
        /// </summary>
        public void MergeCities(CityVO city, List<CityVO> cities)
        {
            try
            {
                if (city == null || cities == null || cities.Count == 0) return;

                CityBO cityBO = new CityBO();
                if (!cityBO.find(city.Id))
                {
                    throw new ArgumentException(string.Format("no city with such id : {0}", city.Id));
                }
                // Reloads the target with changes applied, so only the Id from the caller's object
                // is used after this.
                city = ApplyChangesToItem(AddressFactory.CreateCityVO(cityBO.Values));

                using (RequestBO.RpeSession session = RequestBO.BeginSession())
                {
                    using (RequestBO.RpeTransaction tr = session.BeginTransaction())
                    {
                        foreach (CityVO citi in cities)
                        {
                            // The target is skipped, so it may appear in cities. Example: merging
                            // [A, B, C] into B moves the streets of A and C to B, then deletes A
                            // and C.
                            if (citi.Id != city.Id)
                            {
                                List<StreetVO> list = ListStreetsForCity(citi.Id, true);
                                foreach (StreetVO street in list)
                                {
                                    // session.Update takes both the old and the new street, so a
                                    // clone with only CityId changed is built instead of editing
                                    // the listed object.
                                    StreetVO strNEW = (StreetVO)street.Clone(true);
                                    strNEW.CityId = city.Id;
                                    session.Update(street, strNEW);
                                }
                                session.Delete(citi);
                            }
                        }
                        // Commit is reached only after all cities are processed. An exception
                        // before it leaves the transaction uncommitted when the using block
                        // disposes it.
                        tr.Commit();
                    }
                }
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }
    }
}
