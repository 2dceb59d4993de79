/*
 * Plain Exception subclass whose single constructor forwards the message to the base class, so
 * catch blocks can select it by type.
 */
using System;

internal class ProcessingException : Exception
{
    /// <summary>
    /// Initializes a new instance of the ProcessingException class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public ProcessingException(string message)
        : base(message)
    { }
}
