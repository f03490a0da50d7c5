/*
 * Exception that carries a numeric device error code next to its message; Errors.Throw creates
 * these.
 */
namespace EvleDor
{
    using System;

    public class DeviceException : Exception
    {
        public DeviceException(string message, int code) : base(message)
        {
            this.errorCode = code;
        }

        public int errorCode { get; private set; }
    }
}
