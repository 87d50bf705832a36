/*
 * Routes to the platform effect registered under this id.
 */
namespace Brirefen.Statistics.Mobile.Effects
{
  using Xamarin.Forms;

  public class NoSelectionEffect : RoutingEffect
  {
    public NoSelectionEffect() : base("Brirefen.Statistics.Mobile.NoSelectionEffect")
    {
    }
  }
}
