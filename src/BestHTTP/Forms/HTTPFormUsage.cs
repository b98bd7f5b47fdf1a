using System;

namespace BestHTTP.Forms
{
    public enum HTTPFormUsage
    {
        /// <summary>
        /// Serializes the form as UrlEncoded when the request is using the HTTPMethods.Get method else uploads it as 
        /// </summary>
        Automatic,

        /// <summary>
        /// Form serialized as UrlEncoded. Values are encoded with Uri.EscapeDataString
        /// </summary>
        UrlEncoded,

        /// <summary>
        /// The HTTPManager.MultiPartForm will be used to serialize the fields.
        /// </summary>
        Multipart,

        #if !BESTHTTP_DISABLE_UNITY_FORM
        /// <summary>
        /// Uses Unity's HTTPMultiPartForm implementation. It will be used automatically on WebPlayer, WebGL, Stand-alone,WP8 (Silverlight and XNA) and WindowsPhone8.1 platforms.
        /// This option enables this form to be the chosen implementation for other platforms, like iOS or Android.
        /// </summary>
        Unity
        #endif
    }
}
