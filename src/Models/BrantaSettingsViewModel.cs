/*
 * Wraps BrantaSettings so that form fields bind under the Settings prefix.
 */
namespace BTCPayServer.Plugins.Branta.Models;

public class BrantaSettingsViewModel
{
    public BrantaSettings Settings { get; set; }
}
