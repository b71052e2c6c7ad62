// Stand-in for the host web server: it loads the plug-ins named in DEBUG_PLUGINS and serves their pages.
using System.Collections.Concurrent;
using System.Reflection;
using System.Security.Claims;
using System.Text.Json;
using BTCPayServer.Abstractions.Contracts;
using BTCPayServer.Client;
using idunno.Authentication.Basic;

var builder = WebApplication.CreateBuilder(args);
var mvc = builder.Services.AddControllersWithViews();
// Sign-in stand-in: the one account, the server admin's, is ADMIN_USER with ADMIN_PASSWORD, sent by HTTP Basic.
builder.Services.AddAuthentication(BasicAuthenticationDefaults.AuthenticationScheme).AddBasic(options =>
{
    options.AllowInsecureProtocol = true;
    options.Events = new BasicAuthenticationEvents
    {
        OnValidateCredentials = context =>
        {
            if (context.Username == builder.Configuration["ADMIN_USER"] && context.Password == builder.Configuration["ADMIN_PASSWORD"])
            {
                context.Principal = new ClaimsPrincipal(new ClaimsIdentity([new Claim(ClaimTypes.Name, context.Username)], context.Scheme.Name));
                context.Success();
            }
            return Task.CompletedTask;
        }
    };
});
builder.Services.AddAuthorization(options => options.AddPolicy(Policies.CanModifyServerSettings, policy => policy.RequireAuthenticatedUser()));
builder.Services.AddSingleton<ISettingsRepository, InMemorySettingsRepository>();
foreach (var path in (builder.Configuration["DEBUG_PLUGINS"] ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
{
    var assembly = Assembly.LoadFrom(path);
    mvc.AddApplicationPart(assembly);
    foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && typeof(IBTCPayServerPlugin).IsAssignableFrom(t)))
        ((IBTCPayServerPlugin)Activator.CreateInstance(type)).Execute(builder.Services);
}

var app = builder.Build();
app.UseStaticFiles();
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();
app.Run();

// Keeps each setting, by its type's name, for the life of the process.
class InMemorySettingsRepository : ISettingsRepository
{
    private readonly ConcurrentDictionary<string, string> _settings = new();

    public Task<T> GetSettingAsync<T>() =>
        Task.FromResult(_settings.TryGetValue(typeof(T).FullName, out var json) ? JsonSerializer.Deserialize<T>(json) : default);

    public Task UpdateSetting<T>(T obj)
    {
        _settings[typeof(T).FullName] = JsonSerializer.Serialize(obj);
        return Task.CompletedTask;
    }
}
