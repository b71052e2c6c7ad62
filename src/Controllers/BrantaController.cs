/*
 * Serves the plug-in's server-settings page. GET loads the saved BrantaSettings, or a default one
 * when nothing is saved, and renders it. POST saves the posted settings only for the
 * BrantaSaveSettings command and then puts a status message in TempData. It redirects to GET in
 * either case, so that message shows on the next load.
 */
using BTCPayServer.Abstractions.Contracts;
using BTCPayServer.Client;
using BTCPayServer.Plugins.Branta.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace BTCPayServer.Plugins.Branta.Controllers;

[Route("plugins/branta")]
[Authorize(Policy = Policies.CanModifyServerSettings)]
public class BrantaController(ISettingsRepository settingsRepository) : Controller
{
    [HttpGet]
    public async Task<IActionResult> EditBranta()
    {
        var settings = await settingsRepository.GetSettingAsync<BrantaSettings>() ?? new BrantaSettings();
        return View("/EditBranta.cshtml", new BrantaSettingsViewModel { Settings = settings });
    }

    [HttpPost]
    public async Task<IActionResult> EditBranta(BrantaSettingsViewModel model, string command)
    {
        if (command == "BrantaSaveSettings")
        {
            await settingsRepository.UpdateSetting(model.Settings);
            TempData["StatusMessage"] = "Branta settings saved.";
        }
        return RedirectToAction(nameof(EditBranta));
    }
}
