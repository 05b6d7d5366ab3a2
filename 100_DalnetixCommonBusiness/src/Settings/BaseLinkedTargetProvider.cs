/*
 * Template for linked-target providers: GetData creates a fresh LinkedTargetContext per call and
 * hands the same object to LoadData and then ProcessData, which turns the raw TData rows into T
 * results. Save writes one result back, and LinkedTypeKey and CatchmentPharmacyDao are available
 * to subclasses.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Settings;

namespace Dalnetix.Common.Business.Settings
{
    public abstract class BaseLinkedTargetProvider<T, TData, TParam> : ILinkedTargetProvider<T, TParam>
        where T : class // could be anything maybe not implementing ObjectWithId<Guid>
    {
        public virtual string LinkedTypeKey { get; set; }

        public ICatchmentPharmacyDao CatchmentPharmacyDao { get; set; }

        public virtual List<T> GetData(TParam param)
        {
            LinkedTargetContext ctx = new LinkedTargetContext();
            List<TData> data = LoadData(param, ctx);
            return ProcessData(data, ctx);
        }

        public abstract List<TData> LoadData(TParam param, LinkedTargetContext ctx);

        public abstract List<T> ProcessData(List<TData> o, LinkedTargetContext ctx);

        public abstract void Save(T o, TParam param);
    }
}
