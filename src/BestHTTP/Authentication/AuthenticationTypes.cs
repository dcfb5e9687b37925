/*
 * Authentication schemes a request may use, with Unknown as the zero default.
 */
namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown,

        Basic,

        Digest
    }
}
