/*
 * Reads a products root whose repeated product children become ProductConfig entries in document
 * order. With none, the list stays empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "products")]
    public class ProductsConfig
    {
        private List<ProductConfig> products = new List<ProductConfig>();

        [XmlElement(ElementName = "product")]
        public List<ProductConfig> Products
        {
            get { return products; }
            set { products = value; }
        }
    }

}
