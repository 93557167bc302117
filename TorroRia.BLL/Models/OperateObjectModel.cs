/*
 * Pairs one base settings model with the list of component models chosen for an operation.
 */
using System.Collections.Generic;

namespace TorroRia.BLL.Models
{
    /// <summary>
    /// Operate object model.
    /// </summary>
    public class OperateObjectModel
    {
        #region Properties

        /// <summary>
        /// Gets or sets the base info model.
        /// </summary>
        /// <value>The value.</value>
        public BaseInfoModel BaseInfoModel
        {
            get { return this.baseInfoModel; }
            set { this.baseInfoModel = value; }
        }
        /// <summary>
        /// Gets or sets the component info models.
        /// </summary>
        /// <value>The value.</value>
        public List<ComponentInfoModel> ComponentInfoModels
        {
            get { return this.componentInfoModels; }
            set { this.componentInfoModels = value; }
        }
        private BaseInfoModel baseInfoModel;
        /// <summary>
        /// Starts as an empty list so ComponentInfoModels can be read and added to without a null
        /// check, until the setter assigns null.
        /// </summary>
        private List<ComponentInfoModel> componentInfoModels = new List<ComponentInfoModel>();

        #endregion
    }
}
