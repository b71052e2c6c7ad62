// Stand-in for the Branta server: accepts the Bearer API keys listed, comma separated, in BRANTA_API_KEYS.
var app = WebApplication.CreateBuilder(args).Build();
var apiKeys = (app.Configuration["BRANTA_API_KEYS"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

app.MapGet("/", (HttpRequest request) =>
    apiKeys.Any(key => request.Headers.Authorization == $"Bearer {key}") ? Results.Ok() : Results.Unauthorized());
app.Run();
