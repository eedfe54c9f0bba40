/*
 * Declares the callback signature for events that carry a DownloadStatusEventArgs payload.
 */
namespace Privifen.Library.Security.WebService
{
    public delegate void DownloadStatusEventHandler(object sender, DownloadStatusEventArgs e);
}
