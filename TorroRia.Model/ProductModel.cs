/*
 * Describes a product by name, versions, description and product name. Only MajorVersion has
 * logic: it derives its value from InnerVersion when that is set, and otherwise returns whatever
 * was stored through its setter.
 */
using System;

namespace TorroRia.Model
{
    public class ProductModel
    {
        private String name;

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        
        private String displayVersion;

        public String DisplayVersion
        {
            get { return displayVersion; }
            set { displayVersion = value; }
        }
        private string majorVersion;

        /// <summary>
        /// 取5.2.1.1341(x.x.x.xxxx)中的前两段5.2,保存到本地的版本号
        /// </summary>
        public string MajorVersion
        {
            get {
                // A non-empty InnerVersion always wins, so a value assigned to MajorVersion is
                // hidden until InnerVersion is null or empty. Only the first two dot-separated
                // parts are joined, so "7.0.3" gives "7.0"; a version without a dot is returned whole.
                if (this.innerVersion != null && !"".Equals(innerVersion))
                {
                    String[] str = this.innerVersion.Split('.');
                    return str.Length > 1 ? str[0] + "." + str[1] : innerVersion;
                }
                else 
                {
                    return majorVersion;
                }
            }
            set { majorVersion = value; }
        }

        private string innerVersion;

        public string InnerVersion
        {
            get { return innerVersion; }
            set { innerVersion = value; }
        }
        private String description;

        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        private string productName;

        public string ProductName
        {
            get { return productName; }
            set { productName = value; }
        }
    }
}
