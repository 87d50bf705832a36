using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>A scroll view the platform lets bounce even when its content fits.</summary>
    public class AlwaysScrollView : ScrollView
    {
    }
}
