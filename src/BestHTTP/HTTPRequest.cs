/*
 * Declares the HTTP verbs and the callback signatures for upload and download progress, completion
 * and redirects. Upload progress counts are long while download counts are int. The redirect
 * callback returns a bool where the others return nothing.
 */
using System;
using BestHTTP.Authentication;
using BestHTTP.Cookies;
using BestHTTP.Forms;
using BestHTTP.Logger;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch
    }

    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
}
