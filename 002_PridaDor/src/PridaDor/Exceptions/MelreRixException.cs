/*
 * Application exception type with the standard constructor set. It includes the protected
 * serialization constructor, which lets instances be rebuilt from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

using PridaDor.Constants;

namespace PridaDor.Exceptions
{
    public class MelreRixException : ApplicationException
    {
        public MelreRixException()
            : base()
        {

        }

        public MelreRixException(string message)
            : base(message)
        {

        }

        public MelreRixException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        protected MelreRixException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
