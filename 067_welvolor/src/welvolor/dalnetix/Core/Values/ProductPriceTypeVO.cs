/*
 * Type value for product prices. It reports the ProductPrice group and converts between the nested
 * Types enum and its string key.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class ProductPriceTypeVO : TypeVO
    {

        public enum Types
        {
            ProductionPrice,
            AveragePrice,
            CostPrice,
            Regular,
        }


        /// <summary>
        /// Returns the member name, so Types.Regular gives "Regular", which mapKeyToTypes turns
        /// back.
        /// </summary>
        public static String mapTypesToString(Types type)
        {
            return type.ToString();

        }

        /// <summary>
        /// Enum.Parse here is case-sensitive and throws on a null key or on text that is not a
        /// member name. "CostPrice" parses, but "costprice" fails. A numeric string parses to that
        /// value even if no member has it.
        /// </summary>
        public static Types mapKeyToTypes(String key)
        {
            return (Types)Enum.Parse(typeof(Types), key);
        }

        public ProductPriceTypeVO()
        {

        }

        public ProductPriceTypeVO(Guid id): base(id)
        {

        }


        public override TelsaVio.Core.Values.TypeVO.TypeGroup Group
        {
            get
            {
                return TelsaVio.Core.Values.TypeVO.TypeGroup.ProductPrice;
            }
        }
    }
}
