/*
 * Writes the tag, a colon and the exception's ToString text as one line to standard error.
 */
using System;

namespace Braveno.AppLog
{
    public static class LogManager
    {
        public static void Savelog(string tag, Exception ex)
        {
            Console.Error.WriteLine(tag + ": " + ex);
        }
    }
}
