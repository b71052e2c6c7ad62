/*
 * Holds the options that the settings repository stores as one object, bound from form fields
 * named Settings.* and labelled by their display names. GetBrantaServerUrl maps a server choice to
 * its base address, and any choice other than Production or Staging gets the local one.
 */
using System.ComponentModel.DataAnnotations;
using Branta.Enums;
using BTCPayServer.Plugins.Branta.Classes;

namespace BTCPayServer.Plugins.Branta.Models;

public class BrantaSettings
{
    [Display(Name = "Enable Branta")]
    public bool BrantaEnabled { get; set; }

    [Display(Name = "Production API Key")]
    public string ProductionApiKey { get; set; }

    [Display(Name = "Staging API Key")]
    public string StagingApiKey { get; set; }

    [Display(Name = "Enable Staging")]
    public bool StagingEnabled { get; set; }

    [Display(Name = "Post Description")]
    public bool PostDescriptionEnabled { get; set; }

    /// <summary>
    /// New or never-saved settings start at OneDay, the enum's first value.
    /// </summary>
    [Display(Name = "Time to Live")]
    public TTLOptions TTL { get; set; }

    [Display(Name = "Show Verify Link")]
    public bool ShowVerifyLink { get; set; }

    public static string GetBrantaServerUrl(BrantaServerBaseUrl baseUrl) => baseUrl switch
    {
        BrantaServerBaseUrl.Production => "https://branta.pro",
        BrantaServerBaseUrl.Staging => "https://staging.branta.pro",
        _ => "http://localhost:3000"
    };
}
