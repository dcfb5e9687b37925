/*
 * Ways to encode form data: automatic, URL-encoded, multipart, or through Unity's form.
 */
namespace BestHTTP.Forms
{
    public enum HTTPFormUsage
    {
        Automatic,
        UrlEncoded,
        Multipart,
        Unity
    }
}
