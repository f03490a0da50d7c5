/*
 * Exception with a numeric code; emsrGetReadTracks catches this type and reports zero tracks.
 */
namespace ALNENORManager
{
    using System;

    public class EMSRException : Exception
    {
        public EMSRException(string message, int code) : base(message)
        {
            this.errorCode = code;
        }

        public int errorCode { get; private set; }
    }
}
