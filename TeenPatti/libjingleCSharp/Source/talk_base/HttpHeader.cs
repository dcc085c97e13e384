namespace libjingleCSharp.Source.talk_base
{
    enum HttpVerb
    {
        HV_GET,
        HV_POST,
        HV_PUT,
        HV_DELETE,
        HV_CONNECT,
        HV_HEAD,
        /// <summary>
        /// Alias for the final verb, so code that loops from zero to HV_LAST reaches every verb. A
        /// verb added after HV_HEAD needs HV_LAST moved with it.
        /// </summary>
        HV_LAST = HV_HEAD
    };



    enum HttpVersion
    {
        HVER_1_0,
        HVER_1_1,
        HVER_UNKNOWN,
        /// <summary>
        /// HVER_UNKNOWN counts as a version, so a range up to HVER_LAST includes it.
        /// </summary>
        HVER_LAST = HVER_UNKNOWN
    };

    enum HttpAuthResult
    {
        HAR_RESPONSE,
        HAR_IGNORE,
        HAR_CREDENTIALS,
        HAR_ERROR
    };

    enum HttpHeader
    {
        HH_AGE,
        HH_CACHE_CONTROL,
        HH_CONNECTION,
        HH_CONTENT_DISPOSITION,
        HH_CONTENT_LENGTH,
        HH_CONTENT_RANGE,
        HH_CONTENT_TYPE,
        HH_COOKIE,
        HH_DATE,
        HH_ETAG,
        HH_EXPIRES,
        HH_HOST,
        HH_IF_MODIFIED_SINCE,
        HH_IF_NONE_MATCH,
        HH_KEEP_ALIVE,
        HH_LAST_MODIFIED,
        HH_LOCATION,
        HH_PROXY_AUTHENTICATE,
        HH_PROXY_AUTHORIZATION,
        HH_PROXY_CONNECTION,
        HH_RANGE,
        HH_SET_COOKIE,
        HH_TE,
        HH_TRAILERS,
        HH_TRANSFER_ENCODING,
        HH_UPGRADE,
        HH_USER_AGENT,
        HH_WWW_AUTHENTICATE,
        /// <summary>
        /// Must stay equal to the final header, as with HV_LAST; new headers go before it or move
        /// it.
        /// </summary>
        HH_LAST = HH_WWW_AUTHENTICATE
    };

    enum HttpError
    {
        /// <summary>
        /// HE_NONE is zero, so a default HttpError means no error.
        /// </summary>
        HE_NONE,
        HE_PROTOCOL,      // Received non-valid HTTP data
        HE_DISCONNECTED,  // Connection closed unexpectedly
        HE_OVERFLOW,      // Received too much data for internal buffers
        HE_CONNECT_FAILED,  // The socket failed to connect.
        HE_SOCKET_ERROR,  // An error occurred on a connected socket
        HE_SHUTDOWN,      // Http object is being destroyed
        HE_OPERATION_CANCELLED,  // Connection aborted locally
        HE_AUTH,          // Proxy Authentication Required
        HE_CERTIFICATE_EXPIRED,
        HE_STREAM,        // Problem reading or writing to the document
        HE_CACHE,         // Problem reading cache
        HE_DEFAULT
    };
    enum HttpCode
    {
        /// <summary>
        /// Values match the HTTP status numbers, so a parsed status casts straight to HttpCode,
        /// e.g. 404 to HC_NOT_FOUND.
        /// </summary>
        HC_OK = 200,
        HC_NON_AUTHORITATIVE = 203,
        HC_NO_CONTENT = 204,
        HC_PARTIAL_CONTENT = 206,
        HC_MULTIPLE_CHOICES = 300,
        HC_MOVED_PERMANENTLY = 301,
        HC_FOUND = 302,
        HC_SEE_OTHER = 303,
        HC_NOT_MODIFIED = 304,
        HC_MOVED_TEMPORARILY = 307,
        HC_BAD_REQUEST = 400,
        HC_UNAUTHORIZED = 401,
        HC_FORBIDDEN = 403,
        HC_NOT_FOUND = 404,
        HC_PROXY_AUTHENTICATION_REQUIRED = 407,
        HC_GONE = 410,
        HC_INTERNAL_SERVER_ERROR = 500,
        HC_NOT_IMPLEMENTED = 501,
        HC_SERVICE_UNAVAILABLE = 503
    };
}
