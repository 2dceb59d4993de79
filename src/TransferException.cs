using System;

/// <seealso cref="System.Exception" />
internal class TransferException : Exception
{
    /// <summary>
    /// Initializes a new instance of the TransferException class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public TransferException(string message)
        : base(message)
    { }
}
