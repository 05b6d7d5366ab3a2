/*
 * Base for calculations: tracks whether Initilize has run and compares calculations by Id alone.
 */
using System;

using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common
{
    public abstract class SimpleCalculation: ICalculation
    {
        private bool m_init;

        #region Implementation of ICalculation

        public string Id { get; set; }
        public int Order { get; set; }

        public bool IsInitialized
        {
            get { return m_init; }
        }

        /// <summary>
        /// Overrides should call this base method so that IsInitialized becomes true.
        /// </summary>
        public virtual void Initilize()
        {
            m_init = true;
        }

        public abstract void Eval(object o, IDictionary<string, object> variables);
        #endregion


        public override bool Equals(object obj)
        {
            ICalculation op = obj as ICalculation;
            if (op == null)
                return false;
            
            // Any ICalculation with the same Id is equal, whatever its type. Id must be set first,
            // and because Equals and GetHashCode both use only Id, hashing stays consistent.
            return this.Id.Equals(op.Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
