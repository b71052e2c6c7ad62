// Stand-in for the host's abstractions that its plug-ins build on: only what this plug-in calls.
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace BTCPayServer.Abstractions.Extensions
{
    public static class ViewsRazor
    {
        public static void SetActivePage(this ViewDataDictionary viewData, Enum activePage, string title)
        {
            viewData["ActivePage"] = activePage;
            viewData["Title"] = title;
        }
    }
}

namespace BTCPayServer.Abstractions.Contracts
{
    public interface IBTCPayServerPlugin
    {
        void Execute(IServiceCollection services);
    }

    public interface ISettingsRepository
    {
        Task<T> GetSettingAsync<T>();
        Task UpdateSetting<T>(T obj);
    }
}

namespace BTCPayServer.Client
{
    public static class Policies
    {
        /// <summary>
        /// The host names this policy "btcpay.server.canmodifyserversettings"; this stub uses the
        /// bare name instead.
        /// </summary>
        public const string CanModifyServerSettings = "CanModifyServerSettings";
    }
}
