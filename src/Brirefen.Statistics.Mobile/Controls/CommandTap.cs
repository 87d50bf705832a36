/*
 * Builds a tap recognizer whose Command, and CommandParameter when a path is given, are bound by
 * name to properties of the given control. Later changes to those properties therefore reach the
 * tap.
 */
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>The tap of a control that runs one of its own command properties.</summary>
    internal static class CommandTap
    {
        public static TapGestureRecognizer For(BindableObject control, string commandPath, string parameterPath = null)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: control));
            // Without a parameter path the command runs with the recognizer's default null
            // parameter.
            if (parameterPath != null)
            {
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(parameterPath, source: control));
            }

            return tap;
        }
    }
}
