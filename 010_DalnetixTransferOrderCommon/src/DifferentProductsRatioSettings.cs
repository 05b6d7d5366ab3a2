/*
 * Holds a list of paid-to-free product ratio rules; each rule pairs paid and free product ids with
 * their two ratio counts and a validation message, and the constructor starts the list empty
 * rather than null.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.TransferOrder.Common
{
    public class DifferentProductsRatioSettings
    {
        public List<DifferentProductsRatio> List { get; set; }

        public DifferentProductsRatioSettings()
        {
            List = new List<DifferentProductsRatio>();
        }

        public class DifferentProductsRatio
        {
            public List<Guid> PaidProducts { get; set; }

            public List<Guid> FreeProducts { get; set; }

            public int PaidProductsRatio { get; set; }

            public int FreeProductsRatio { get; set; }

            public string ValidationMessage { get; set; }
        }
    }
}
