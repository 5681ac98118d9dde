/*
 * Declares a callback type that takes an Exception and returns nothing.
 */
using System;

namespace DarkLogger
{
    public delegate void HandleException(Exception e);
}
