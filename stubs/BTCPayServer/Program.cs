// Stand-in for the host web server.
WebApplication.CreateBuilder(args).Build().Run();
