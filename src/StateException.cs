using System;

/// <seealso cref="System.Exception" />
internal class StateException : Exception
{
    /// <summary>
    /// Initializes a new instance of the StateException class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public StateException(string message)
        : base(message)
    { }
}
