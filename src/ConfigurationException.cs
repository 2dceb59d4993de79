/*
 * Exception type that adds nothing to Exception beyond a constructor passing its message to the
 * base class.
 */
using System;

internal class ConfigurationException : Exception
{
    /// <summary>
    ///  Initializes a new instance of the ConfigurationException class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public ConfigurationException(string message)
        : base(message)
    { }
}
