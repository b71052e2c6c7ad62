/*
 * Time-to-live choices: forms post their numbers 0 to 2 and show these labels.
 */
using System.ComponentModel.DataAnnotations;

namespace BTCPayServer.Plugins.Branta.Classes;

public enum TTLOptions
{
    [Display(Name = "1 Day")]
    OneDay,
    [Display(Name = "1 Week")]
    OneWeek,
    [Display(Name = "1 Month")]
    OneMonth
}
