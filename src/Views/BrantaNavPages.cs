/*
 * Keys for marking the plug-in's active navigation page.
 */
namespace BTCPayServer.Plugins.Branta.Views;

public enum BrantaNavPages
{
    Index
}
