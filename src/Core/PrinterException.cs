/*
 * Exception that pairs a message with a numeric printer error code, read back through errorCode.
 */
namespace ALNENORManager
{
    using System;

    public class PrinterException : Exception
    {
        public PrinterException(string message, int code) : base(message)
        {
            this.errorCode = code;
        }

        public int errorCode { get; private set; }
    }
}
