using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>A button drawn by the app's own style (CustomButtonPrimaryStyle, CustomButtonSecondaryStyle, LoginButtonStyle).</summary>
    public class CustomButton : Button
    {
    }
}
