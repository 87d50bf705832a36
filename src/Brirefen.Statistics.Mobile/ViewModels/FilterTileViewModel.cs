/*
 * Closes TileViewModel over EFilterType and adds nothing of its own; the debugger shows an
 * instance by its Text.
 */
namespace Brirefen.Statistics.Mobile.ViewModels
{
    using System.Diagnostics;
    using Brirefen.Statistics.Core.Contract.Domain;

    [DebuggerDisplay("FilterTileViewModel: Text={this.Text}")]
    public class FilterTileViewModel : TileViewModel<EFilterType>
    {
    }
}
