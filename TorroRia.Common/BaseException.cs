/*
 * An exception that carries a numeric error code, defaulting to the unknown-error value, plus an
 * optional cause kept apart from the base inner exception.
 */
using System;

namespace TorroRia.Common
{
    public class BaseException : Exception
    {
        public const int UNKNOW_ERRORCODE = 10999;
        /// <summary>
        /// Only the (int, Exception) constructor sets this, so Cause is null after the others,
        /// including (string, Exception), which passes its cause to InnerException instead.
        /// </summary>
        private Exception exception = null;
        /// <summary>
        /// Starts at 10999, so constructors given no code report the unknown-error code.
        /// </summary>
        protected int errorCode = 10999;

        public BaseException()
        {
        }

        public BaseException(int errorCode)
        {
            this.errorCode = errorCode;
        }

        public BaseException(string errorMessage) : base(errorMessage)
        {
        }

        public BaseException(string errorMessage, Exception exception) : base(errorMessage, exception)
        {
        }

        public BaseException(int errorCode, string errorMessage) : base(errorMessage)
        {
            this.errorCode = errorCode;
        }

        public BaseException(int errorCode, Exception exception) : this(errorCode)
        {
            this.exception = exception;
        }

        public Exception Cause
        {
            get
            {
                return this.exception;
            }
        }

        public int Code
        {
            get
            {
                return this.errorCode;
            }
        }
    }
}
