/*
 * Provides static text and thread-culture helpers. StringToLines splits text on any mix of CR, LF
 * and CRLF breaks, and ReplaceXML HTML-encodes text through the current request's server utility.
 * The culture methods set the calling thread's UI culture and fall back to English. The nested
 * StringToKen keeps the unread rest of one string between NextToKen calls, so a caller makes one
 * instance per string and calls NextToKen until the rest is empty. No state is shared between the
 * static methods.
 */
using System;
using System.Collections;
using System.Resources;
using TorroRia.Common.Log;
using System.Globalization;
using System.Threading;
using System.Web;

namespace TorroRia.Common.Util {
    public class CommonBean {

        /// <summary>
        /// java translation
        /// 将String变成Array
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string[] StringToLines(string src) {
            // Null gives an empty array rather than an exception.
            if (src == null) return new string[0];

            ArrayList result = new ArrayList();

            //支持/r/ ，/n, /r/n
            int pos = 0;
            // delimChar holds a break character seen but not yet closed; zero means none is
            // pending. CR then LF, or LF then CR, closes one break. Two equal break characters in
            // a row close the line and add an empty one. Any other character closes the pending
            // break and starts the next line at i. For example "a\r\nb" gives ["a", "b"] and
            // "a\n\nb" gives ["a", "", "b"].
            char delimChar = (char)0;
            for (int i = 0; i < src.Length; i++) {
                char ch = src[i];
                if (ch == '\r') {
                    // The length i - 1 - pos stops the line just before the pending break at i -
                    // 1, so break characters never reach the output.
                    if (ch == delimChar) {
                        //Empty Line
                        result.Add(src.Substring(pos, i - 1 - pos));
                        result.Add("");
                        pos = i + 1;
                        delimChar = (char)0;
                    }
                    else if (delimChar == '\n') {
                        result.Add(src.Substring(pos, i - 1 - pos));
                        pos = i + 1;
                        delimChar = (char)0;
                    }
                    else {
                        delimChar = ch;
                    }
                }
                else if (ch == '\n') {
                    if (ch == delimChar) {
                        //Empty Line
                        result.Add(src.Substring(pos, i - 1 - pos));
                        result.Add("");
                        pos = i + 1;
                        delimChar = (char)0;
                    }
                    else if (delimChar == '\r') {
                        result.Add(src.Substring(pos, i - 1 - pos));
                        pos = i + 1;
                        delimChar = (char)0;
                    }
                    else {
                        delimChar = ch;
                    }
                }
                else {
                    if (delimChar != (char)0) {
                        result.Add(src.Substring(pos, i - 1 - pos));
                        pos = i;
                        delimChar = (char)0;
                    }
                }
            }
            // A break still pending at the end closes the last line without adding a trailing
            // empty line, so "a\n" gives ["a"]. Text after the last break is added as it is, and
            // an empty string gives an empty array.
            if (delimChar != (char)0) {
                result.Add(src.Substring(pos, src.Length - 1 - pos));
            }
            else if (pos < src.Length) {
                result.Add(src.Substring(pos));
            }
            // ArrayList.ToArray returns object[], so the items are copied into a typed string
            // array.
            object[] objs = result.ToArray();
            string[] lines = new string[objs.Length];
            Array.Copy(objs, 0, lines, 0, objs.Length);
            return lines;
        }

        /// <summary>
        /// 处理页面传参中的HTML代码
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string ReplaceXML(string s) {
            // Needs a live HTTP request, because HttpContext.Current is null outside one.
            // Characters such as <, > and & become HTML entities, so page parameters render as
            // text.
            s = HttpContext.Current.Server.HtmlEncode(s);
            return s;
        }

        /// <summary>
        /// 用于初始化后台资源文件的区域性(CurrentUICulture)
        /// </summary>
        public static void InitThreadCulture() {
            // Only the UI culture changes, which drives resource lookup; CurrentCulture, used for
            // number and date formatting, stays as it was.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
        }

        /// <summary>
        /// Null or empty names, and names the system rejects with an exception, fall back to "en".
        /// An unknown culture name therefore leaves the thread in English.
        /// </summary>
        public static void SetThreadCulture(string language) {
            if (string.IsNullOrEmpty(language)) {
                language = "en";
            }
            CultureInfo cultureInfo;
            try {
                cultureInfo = new CultureInfo(language);
            }
            catch {
                cultureInfo = new CultureInfo("en");
            }
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
        }

        public static string GetMessage(string messageID, string slip) {
            return "message";
        }

        #region ============ StringToKen ============

        /// <summary>
        /// A simple tokenizer that splits a string by sDot.
        /// </summary>
        public class StringToKen {
            /// <summary>
            /// sBefore holds the token last returned and sAfter the text not yet consumed; the
            /// constructor starts with the whole string unread.
            /// </summary>
            public string sBefore = "";
            public string sAfter = "";
            public StringToKen(string sStr) {
                sAfter = sStr;
            }
            public static StringToKen NewInstance(string sStr) {
                return new StringToKen(sStr);
            }
            /// <summary>
            /// Returns the text before the first sDot and drops that text plus the delimiter from
            /// sAfter. When no delimiter is left, it returns all remaining text and empties sAfter.
            /// Tracing "a,b" with "," gives "a", then "b", then "" on later calls. A delimiter at
            /// the very end also empties sAfter, so "a," gives "a" and then "".
            /// </summary>
            public string NextToKen(string sDot) {
                int pos = sAfter.IndexOf(sDot);
                if (pos >= 0) {
                    sBefore = sAfter.Substring(0, pos);
                }
                else {
                    sBefore = sAfter;
                    pos = sAfter.Length;
                }
                if (pos + sDot.Length >= sAfter.Length) {
                    sAfter = "";
                }
                else {
                    sAfter = sAfter.Substring(pos + sDot.Length);
                }
                return sBefore;
            }
        }

        #endregion

        #region ============ dataType ============

        /// <summary>
        /// Holds a SQL type code together with a class name, method name and Type; SetDataType
        /// fills every field except obj.
        /// </summary>
        private class dataType {

            internal int SqlType;
            internal string TypeName = "";
            internal string MethodName = "";
            internal Type type;
            internal object obj;

            public void SetDataType(int sqlType, string className, string methodName, Type type) {
                SqlType = sqlType;
                TypeName = className;
                MethodName = methodName;
                this.type = type;
            }

        }

        #endregion

    }

}
