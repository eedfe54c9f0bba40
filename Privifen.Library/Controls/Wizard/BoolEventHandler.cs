/*
 * Declares the callback signature for events that carry a BoolEventArgs payload.
 */
namespace Privifen.Library.Controls.Wizard
{
    public delegate void BoolEventHandler(object sender, BoolEventArgs e);
}
