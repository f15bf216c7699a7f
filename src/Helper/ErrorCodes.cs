/*
 * Holds the OAuth 2 error code a token endpoint returns for rejected credentials.
 */
using System;

namespace Melvavel.Helper
{
    public static class ErrorCodes
    {
        public static String InvalidLogin = "invalid_grant";
    }
}
