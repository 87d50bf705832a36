/*
 * Tile view model typed by EActionType; the debugger display shows its Text.
 */
namespace Brirefen.Statistics.Mobile.ViewModels
{
    using System.Diagnostics;
    using Brirefen.Statistics.Mobile.Domain;

    [DebuggerDisplay("ActionBarTileViewModel: Text={this.Text}")]
    public class ActionBarTileViewModel : TileViewModel<EActionType>
    {
    }
}
