/*
 * Static argument checks for the Barchart layer: a null, empty or whitespace API key raises
 * InvalidOperationException, and a null response object raises a general Exception with a fixed
 * message.
 */
using FinanceLib;
using System;

namespace Barchart
{
    internal static class Guards
    {
        internal static void ThrowExceptionIfApiKeyInvalid(string apiKey)
        {
            if (string.IsNullOrWhiteSpace(apiKey))
            {
                throw new InvalidOperationException("No API key was given.");
            }
        }

        internal static void ThrowExceptionIfResponseNull(Object result)
        {
            if (result == null)
            {
                throw new Exception("Null results returned for the request.");
            }
        }
    }
}
