/*
 * Registers BrantaService as IBrantaService, with a factory-made HttpClient injected into it, when
 * the host runs Execute.
 */
using Branta.Classes;
using Branta.V2.Interfaces;
using BTCPayServer.Abstractions.Contracts;
using Microsoft.Extensions.DependencyInjection;

namespace BTCPayServer.Plugins.Branta;

public class BrantaPlugin : IBTCPayServerPlugin
{
    public void Execute(IServiceCollection services)
    {
        services.AddHttpClient<IBrantaService, BrantaService>();
    }
}
