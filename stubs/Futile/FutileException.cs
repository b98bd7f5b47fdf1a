// Stands in for Futile's FutileException (outside code).
using System;

/// <summary>
/// Thrown by Futile for a missing element, font or atlas file.
/// </summary>
public class FutileException : Exception
{
    public FutileException(string message) : base(message)
    {
    }
}
