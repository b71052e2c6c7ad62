/*
 * Drives the host end to end. Each test gets a fresh host with the Branta plug-in DLL loaded and
 * one admin account, signs in by HTTP Basic, and checks the settings page's HTML after GETs and
 * POSTs. Post submits the form and follows the redirect by hand so the status code can be checked.
 * One test also starts a Branta server from the aliased BrantaServer assembly on a real port to
 * check API-key validation.
 */
extern alias BrantaServer;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace BTCPayServer.Plugins.Branta.Tests;

public class EditBrantaTests : IDisposable
{
    private readonly WebApplicationFactory<Program> _host;
    private readonly HttpClient _client;

    public EditBrantaTests()
    {
        // These variables must be set before the factory builds the host, which reads them as
        // configuration for plug-in loading and sign-in.
        Environment.SetEnvironmentVariable("DEBUG_PLUGINS", Path.Combine(AppContext.BaseDirectory, "BTCPayServer.Plugins.Branta.dll"));
        Environment.SetEnvironmentVariable("ADMIN_USER", "admin");
        Environment.SetEnvironmentVariable("ADMIN_PASSWORD", "admin-password");
        _host = new WebApplicationFactory<Program>();
        // Redirects are not followed, so Post can assert the 302 before it fetches the page
        // itself.
        _client = _host.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        // Every request from this client carries admin:admin-password, which matches the account
        // set above.
        _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("admin:admin-password")));
    }

    public void Dispose()
    {
        _client.Dispose();
        _host.Dispose();
    }

    private async Task<string> Post(string command, params string[] fields)
    {
        // Each field is "name=value" split at the first '=' only, so a value may itself hold '='.
        // The command goes last.
        var form = fields.Select(field => field.Split('=', 2)).Select(pair => KeyValuePair.Create(pair[0], pair[1]))
            .Append(KeyValuePair.Create("command", command));
        var response = await _client.PostAsync("/plugins/branta", new FormUrlEncodedContent(form));
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        // The second GET to the Location header is the page that shows the TempData message, and
        // it consumes that message.
        return await _client.GetStringAsync(response.Headers.Location);
    }

    [Fact]
    public async Task OpensWithNothingSaved()
    {
        var page = await _client.GetStringAsync("/plugins/branta");

        // A new host for each test means nothing is saved yet, so the controller renders default
        // settings.
        Assert.Contains("Valid Production API Key is required", page);
        Assert.Contains("Branta must be enabled", page);
        Assert.Contains(">1 Week</option>", page);
        Assert.DoesNotContain("Heads Up", page);
    }

    [Fact]
    public async Task SavesTheFormAndShowsItAgain()
    {
        // TTL=2 binds to OneMonth by the enum's number. PostDescriptionEnabled is left out, so it
        // binds false.
        string[] fields = ["Settings.BrantaEnabled=true", "Settings.StagingEnabled=true", "Settings.ShowVerifyLink=true", "Settings.TTL=2"];

        // Any command other than BrantaSaveSettings saves nothing and sets no message, so the page
        // still shows the defaults.
        var page = await Post("Other", fields);
        Assert.DoesNotContain("Branta settings saved.", page);
        Assert.Contains("Branta must be enabled", page);

        page = await Post("BrantaSaveSettings", fields);
        Assert.Contains("Branta settings saved.", page);

        // A further load shows no message, because TempData was read by the previous page.
        page = await _client.GetStringAsync("/plugins/branta");
        Assert.DoesNotContain("Branta settings saved.", page);
        Assert.DoesNotContain("Branta must be enabled", page);
        Assert.Contains("Heads Up", page);
        Assert.Contains("Valid Staging API Key is required", page);
        Assert.Contains("<option selected=\"selected\" value=\"2\">1 Month</option>", page);
        // The checked attribute must sit in the same tag, before the field's id.
        Assert.Matches("checked=\"checked\"[^>]*Settings_ShowVerifyLink", page);
        Assert.DoesNotMatch("checked=\"checked\"[^>]*Settings_PostDescriptionEnabled", page);
    }

    [Fact]
    public async Task TurnsAwayAnyoneNotSignedInAsTheAdmin()
    {
        // This client shares the host, and so the saved state, but sends no credentials.
        using var visitor = _host.CreateClient();
        var form = new FormUrlEncodedContent([KeyValuePair.Create("Settings.BrantaEnabled", "true"), KeyValuePair.Create("command", "BrantaSaveSettings")]);
        // If this POST got through it would save BrantaEnabled=true, and the last check below
        // would catch that.
        Assert.Equal(HttpStatusCode.Unauthorized, (await visitor.PostAsync("/plugins/branta", form)).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await visitor.GetAsync("/plugins/branta")).StatusCode);
        // The right user name with a wrong password fails, because both must match.
        visitor.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("admin:wrong")));
        Assert.Equal(HttpStatusCode.Unauthorized, (await visitor.GetAsync("/plugins/branta")).StatusCode);

        // The admin's page still asks for Branta to be enabled, which shows the rejected POST
        // saved nothing.
        Assert.Contains("Branta must be enabled", await _client.GetStringAsync("/plugins/branta"));
    }

    [Fact]
    public async Task MarksTheApiKeysTheBrantaServerRejects()
    {
        // The Branta server reads its key list when it starts, so the key list must be set first.
        Environment.SetEnvironmentVariable("BRANTA_API_KEYS", "production-key");
        using var server = new WebApplicationFactory<BrantaServer::Program>();
        // A real port is needed because the plug-in's HttpClient calls the URL over the network,
        // not through the in-memory test server.
        server.UseKestrel(0);
        server.StartServer();
        var url = server.ClientOptions.BaseAddress.ToString();
        // BrantaService builds the variable name from the upper-cased enum name, so Production
        // reads BRANTA_PRODUCTION_URL. Both variables point at the same server.
        Environment.SetEnvironmentVariable("BRANTA_PRODUCTION_URL", url);
        Environment.SetEnvironmentVariable("BRANTA_STAGING_URL", url);

        var page = await Post("BrantaSaveSettings", "Settings.ProductionApiKey=production-key", "Settings.StagingApiKey=staging-key");

        // Only production-key is accepted, so exactly one "invalid" mark is expected, and it is
        // for the staging key.
        Assert.Single(Regex.Matches(page, "API Key is invalid"));
        Assert.Contains("<span class=\"text-danger\" style=\"margin-bottom: 3px;\">", page);
    }
}
