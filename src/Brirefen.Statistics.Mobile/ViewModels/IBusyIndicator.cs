/*
 * Declares one IsBusy flag that can be read and written.
 */
namespace Brirefen.Statistics.Mobile.ViewModels
{
    public interface IBusyIndicator
    {
        bool IsBusy { get; set; }
    }
}
