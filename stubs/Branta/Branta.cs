// Stand-in for the Branta .NET SDK, which no registry serves: only what the plug-in calls.
using Branta.Classes;

namespace Branta.Enums
{
    public enum BrantaServerBaseUrl
    {
        Production,
        Staging,
        Localhost
    }

    public enum PrivacyMode
    {
        Encrypted
    }
}

namespace Branta.Classes
{
    public class BrantaClientOptions
    {
        public Enums.BrantaServerBaseUrl BaseUrl { get; set; }
        public string DefaultApiKey { get; set; }
        public Enums.PrivacyMode Privacy { get; set; }
    }

    // Asks the Branta server at BRANTA_<NAME>_URL whether it accepts the API key.
    public class BrantaService(HttpClient httpClient) : V2.Interfaces.IBrantaService
    {
        public async Task<bool> IsApiKeyValidAsync(BrantaClientOptions options)
        {
            var url = Environment.GetEnvironmentVariable($"BRANTA_{options.BaseUrl.ToString().ToUpperInvariant()}_URL");
            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Authorization = new("Bearer", options.DefaultApiKey);
            using var response = await httpClient.SendAsync(request);
            return response.IsSuccessStatusCode;
        }
    }
}

namespace Branta.V2.Interfaces
{
    public interface IBrantaService
    {
        Task<bool> IsApiKeyValidAsync(BrantaClientOptions options);
    }
}
