/*
 * Carries an operation outcome: status code, message text or a code with parameters, severity, an
 * optional tooltip or link, and nested results in SubList. Each constructor fills a different
 * subset; fields it skips keep their defaults, such as null strings or a StatusCode of 0, which
 * names no StatusCodeEnum member.
 */
using TorroRia.Common.Util;
using System.Collections.Generic;

namespace TorroRia.BLL.Models
{
    /// <summary>
    /// ResultMsg.
    /// </summary>
    public class ResultMsg
    {
        #region Construct

        /// <summary>
        /// Init ResultMsg Class.
        /// </summary>
        public ResultMsg() { }

        /// <summary>
        /// For plain success or failure reports; Tooltip, the link fields and SubList stay unset.
        /// </summary>
        public ResultMsg(StatusCodeEnum statusCode, string message, MessageTypeEnum type)
        {
            StatusCode = statusCode;
            Message = message;
            Type = type;
        }

        /// <summary>
        /// The parameter order puts type first; StatusCode is left at its default.
        /// </summary>
        public ResultMsg( MessageTypeEnum type,string message, string tooltip)
        {
           
            Message = message;
            Type = type;
            Tooltip = tooltip;
        }

        /// <summary>
        /// Link form: stores isLink and linkUrl with the message; StatusCode is left at its
        /// default.
        /// </summary>
        public ResultMsg(MessageTypeEnum type, string message, bool isLink,string linkUrl)
        {
            Message = message;
            Type = type;
            IsLink = isLink;
            LinkUrl = linkUrl;

        }
        #endregion

        #region Propetites

        /// <summary>
        /// Gets or sets the status code.
        /// </summary>
        /// <value>The value.</value>
        public StatusCodeEnum StatusCode { get; set; }
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The value.</value>
        public string Message { get; set; }
        public string MessageCode { get; set; }

        public string[] MessagePara { get; set; }

        public string Tooltip { get; set; }
        public bool IsLink { get; set; }
        public string LinkUrl { get; set; }
        public string RegKey { get; set; }
        public int Platform { get; set; }
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The value.</value>
        public MessageTypeEnum Type { get; set; }
        /// <summary>
        /// Gets or sets the sub list.
        /// </summary>
        /// <value>The value.</value>
        public List<ResultMsg> SubList { get; set; } 

        #endregion

        #region override method
        /// <summary>
        /// Return a string that represents the current object.
        /// </summary>
        /// <returns>The value.</returns>
        public override string ToString()
        {
           // Leaves the text entirely to CommonUtil.GetAllFields on this object.
           return CommonUtil.GetAllFields(this);            
        } 
        #endregion
    }
}
