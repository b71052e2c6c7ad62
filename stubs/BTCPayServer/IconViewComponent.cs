// Stand-in for the host's icon sprite: shows the symbol's name in place of the icon.
using Microsoft.AspNetCore.Mvc;

namespace BTCPayServer.Components;

public class IconViewComponent : ViewComponent
{
    public IViewComponentResult Invoke(string symbol) => Content(symbol);
}
