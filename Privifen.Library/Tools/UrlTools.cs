using System;

namespace Privifen.Library.Tools
{
    /// <summary>
    /// URL helpers.
    /// </summary>
    public sealed class UrlTools
    {
        private UrlTools()
        {
        }

        /// <summary>
        /// Determines whether a text is a whole URL with its scheme, such as "tcp://host:80".
        /// </summary>
        public static bool IsUrl(string url)
        {
            Uri uri;
            return url != null && url.IndexOf(Uri.SchemeDelimiter) > 0 && Uri.TryCreate(url, UriKind.Absolute, out uri);
        }
    }
}
