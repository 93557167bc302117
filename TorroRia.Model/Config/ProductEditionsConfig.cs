/*
 * Reads a product-editions root whose repeated product-edition children become
 * ProductEditionConfig entries in document order. The list is initialised empty, so a root without
 * children still gives a usable, empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "product-editions")]
    public class ProductEditionsConfig
    {
        private List<ProductEditionConfig> productEditions = new List<ProductEditionConfig>();

        [XmlElement(ElementName = "product-edition")]
        public List<ProductEditionConfig> ProductEditions
        {
            get { return productEditions; }
            set { productEditions = value; }
        }


    }
}
