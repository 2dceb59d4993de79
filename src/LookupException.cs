using System;

/// <seealso cref="System.Exception" />
internal class LookupException : Exception
{
    /// <summary>
    ///  Initializes a new instance of the LookupException class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public LookupException(string message)
        : base(message)
    { }
}
