/*
 * Adds missing-sales details to an institution update request: a sales date, a distributor, a list
 * of products and a missing amount. These fields are serialized only on the updated side. After
 * the inherited institution data, they go into a missingsaleinfo element, and loading reads them
 * back from that same element. Dates and amounts are written and parsed with the invariant
 * culture, so the text stays the same whatever the thread culture is.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// Overrides only the updated-data hooks, so the original-data side keeps the inherited
    /// behavior.
    /// </summary>
    public class MissingSalesUpdateRequestBO : InstitutionUpdateRequestBO
    {
        #region Constructors
        public MissingSalesUpdateRequestBO() : base()
        {
        }

        public MissingSalesUpdateRequestBO(UpdateRequestVO vo) : base(vo)
        {
        }
        #endregion Constructors

        #region Properties
        public DateTime Date { get; set; }

        private DistributorVO _distributor;
        public DistributorVO Distributor
        {
            set { _distributor = value; }
            get { return _distributor; }
        }

        /// <summary>
        /// Starts empty and not null, so generateUpdatedData can enumerate it even when no products
        /// were set.
        /// </summary>
        private List<ProductVO> _products = new List<ProductVO>();
        public List<ProductVO> Products
        {
            set { _products = value; }
            get { return _products; }
        }

        public decimal MissingAmount { get; set; }


        #endregion Properties

        #region UpdateRequestBO implementation

        /// <summary>
        /// Inherited data is written first. If the base returns false, nothing missing-sales
        /// related is added.
        /// </summary>
        protected override bool generateUpdatedData(XmlNode pNode)
        {
            if (!base.generateUpdatedData(pNode))
            {
                return false;
            }

            XmlNode missingSalesInfo = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "missingsaleinfo", "");

            if (missingSalesInfo != null)
            {
                pNode.AppendChild(missingSalesInfo);
            }

            // Invariant formatting keeps a round trip exact. An amount of 12.5 is written as
            // "12.5" even under a culture that uses a comma, and loadUpdatedData parses it back to
            // 12.5.
            XmlHelper.setNodeSubNodeCDataValue(missingSalesInfo, "sales-date", Date.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XmlHelper.setNodeSubNodeCDataValue(missingSalesInfo, "missing-amount", MissingAmount.ToString(System.Globalization.CultureInfo.InvariantCulture));

            XmlNode distributorNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "distributor", "");

            // The distributor element is added only when a Distributor is set. Otherwise the XML
            // has no distributor node.
            if (distributorNode != null && Distributor != null)
            {
                missingSalesInfo.AppendChild(distributorNode);
                XmlHelper.setNodeAttribute(distributorNode, "id", Distributor.Id);
                XmlHelper.setNodeAttribute(distributorNode, "name", Distributor.Name);
            }

            // The products container is always written, even when it is empty, with one product
            // child per list entry in list order.
            XmlNode productsNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "products", "");

            if (productsNode != null)
            {
                missingSalesInfo.AppendChild(productsNode);

                foreach (ProductVO prod in Products)
                {
                    XmlNode productNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "product", "");
                    if (productNode != null)
                    {
                        productsNode.AppendChild(productNode);
                        XmlHelper.setNodeAttribute(productNode, "id", prod.Id);
                        XmlHelper.setNodeAttribute(productNode, "product-name", prod.ProductName);
                    }
                }
            }
            

            return true;
        }

        /// <summary>
        /// Returns false when the base load fails or when the missingsaleinfo element is absent. In
        /// the second case the base data has already been loaded.
        /// </summary>
        protected override bool loadUpdatedData(XmlNode pNode)
        {
            if (!base.loadUpdatedData(pNode))
            {
                return false;
            }

            XmlNode missingSalesInfo = pNode.SelectSingleNode("missingsaleinfo");
            if (missingSalesInfo == null)
            {
                return false;
            }

            // The fallback strings are formatted with the invariant culture, so a missing
            // sales-date parses to DateTime.MinValue and a missing missing-amount parses to 0.
            Date = DateTime.Parse(XmlHelper.getNodeSubNodeValue(missingSalesInfo, "sales-date",DateTime.MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture)),System.Globalization.CultureInfo.InvariantCulture);
            MissingAmount = decimal.Parse(XmlHelper.getNodeSubNodeValue(missingSalesInfo, "missing-amount", decimal.Zero.ToString(System.Globalization.CultureInfo.InvariantCulture)), System.Globalization.CultureInfo.InvariantCulture);


            // With no distributor node, Distributor is not reassigned and keeps its current value.
            XmlNode distributorNode = missingSalesInfo.SelectSingleNode("distributor");
            if (distributorNode != null)
            {
                Distributor = new DistributorVO();
                Distributor.Id = XmlHelper.getNodeGuidAttributeValue(distributorNode, "id");
                Distributor.Name = XmlHelper.getNodeStringAttributeValue(distributorNode, "name", "");
            }

            // Clearing first makes the list reflect only the products in this XML, rather than
            // adding to the entries from an earlier load.
            Products.Clear();

            XmlNodeList productNodes = missingSalesInfo.SelectNodes("products/product");
            foreach (XmlNode productNode in productNodes)
            {
                ProductVO prod = new ProductVO();
                prod.Id = XmlHelper.getNodeGuidAttributeValue(productNode, "id");
                prod.ProductName = XmlHelper.getNodeStringAttributeValue(productNode, "product-name", "");
                Products.Add(prod);
            }

            return true;

        }

        #endregion UpdateRequestBO implementation
    }
}
