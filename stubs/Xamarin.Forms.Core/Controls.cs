// Stand-in for Xamarin.Forms' controls, cells and gestures the project uses (no registry serves Xamarin.Forms): their
// bindable properties and events. What a platform would report (a tap, a click, a search) comes through the Send* methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public enum SeparatorVisibility { Default, None }

    public enum ListViewCachingStrategy { RetainElement, RecycleElement, RecycleElementAndDataTemplate }

    public enum GestureStatus { Started, Running, Completed, Canceled }

    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Label), Color.Default);
        /// <summary>
        /// The default is a fixed 14 here. In Xamarin.Forms, a font size left unset takes the
        /// platform's default named size.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Label), 14d);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);
        public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(Label), LineBreakMode.WordWrap);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Label), FontAttributes.None);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }

        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }

        public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }

        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            OldTextValue = oldTextValue;
            NewTextValue = newTextValue;
        }

        public string OldTextValue { get; }

        public string NewTextValue { get; }
    }

    /// <summary>Base of the text inputs: Text is two-way by default and raises TextChanged.</summary>
    public abstract class InputView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InputView), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
                ((InputView)bindable).TextChanged?.Invoke(bindable, new TextChangedEventArgs((string)oldValue, (string)newValue)));

        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(InputView), Keyboard.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(InputView), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(InputView));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(InputView), Color.Default);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(InputView));

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }

        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }

        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
    }

    public class Entry : InputView
    {
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(Entry), false);
        public static readonly BindableProperty ReturnCommandProperty = BindableProperty.Create(nameof(ReturnCommand), typeof(ICommand), typeof(Entry));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Entry), TextAlignment.Start);

        public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }

        public ICommand ReturnCommand { get => (ICommand)GetValue(ReturnCommandProperty); set => SetValue(ReturnCommandProperty, value); }

        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }

        /// <summary>The user pressed return: runs ReturnCommand.</summary>
        public void SendCompleted() => Commands.Run(ReturnCommand, null);
    }

    public class Editor : InputView
    {
    }

    public class SearchBar : InputView
    {
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchBar));

        public ICommand SearchCommand { get => (ICommand)GetValue(SearchCommandProperty); set => SetValue(SearchCommandProperty, value); }

        /// <summary>The user pressed search: runs SearchCommand.</summary>
        public void OnSearchButtonPressed() => Commands.Run(SearchCommand, null);
    }

    public class Button : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Button));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Button));
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Button), 14d);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Button), Color.Default);

        public event EventHandler Clicked;

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

        /// <summary>The user clicked: runs Command and raises Clicked, as an enabled button does.</summary>
        public void SendClicked()
        {
            // IsEnabled here is not tied to Command.CanExecute as it is in Xamarin.Forms.
            // CanExecute is instead checked on each click inside Commands.Run, and the stub's
            // Command always allows it.
            if (IsEnabled)
            {
                Commands.Run(Command, CommandParameter);
                Clicked?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class BoxView : View
    {
    }

    public class ActivityIndicator : View
    {
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(ActivityIndicator), false);

        public bool IsRunning { get => (bool)GetValue(IsRunningProperty); set => SetValue(IsRunningProperty, value); }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item)
        {
            Group = group;
            Item = item;
        }

        public object Group { get; }

        public object Item { get; }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem) => SelectedItem = selectedItem;

        public object SelectedItem { get; }
    }

    /// <summary>Holds items and their template; cells are made by whoever shows them (DataTemplate.CreateContent).</summary>
    public class ListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ListView));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ListView));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
            propertyChanged: (bindable, oldValue, newValue) => ((ListView)bindable).ItemSelected?.Invoke(bindable, new SelectedItemChangedEventArgs(newValue)));

        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(ListView), SeparatorVisibility.Default);
        public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(ListView), Color.Default);

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }

        public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }

        public SeparatorVisibility SeparatorVisibility { get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }

        public Color SeparatorColor { get => (Color)GetValue(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }

        /// <summary>
        /// A plain settable property that changes nothing here. In Xamarin.Forms the caching
        /// strategy is given to the ListView constructor and cannot be set afterwards.
        /// </summary>
        public ListViewCachingStrategy CachingStrategy { get; set; }

        /// <summary>The user tapped the row at <paramref name="index"/>: selects its item and raises ItemTapped.</summary>
        public void NotifyRowTapped(int index)
        {
            var item = ItemsSource.Cast<object>().ElementAt(index);
            SelectedItem = item;
            // Group is always null because this stub has no grouping. An index past the items
            // makes ElementAt throw ArgumentOutOfRangeException.
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item));
        }
    }

    public abstract class Cell : Element
    {
        protected Cell()
        {
            ContextActions = new ChildCollection<MenuItem>(AddLogicalChild, RemoveLogicalChild);
        }

        public IList<MenuItem> ContextActions { get; }
    }

    [ContentProperty(nameof(View))]
    public class ViewCell : Cell
    {
        private View view;

        public View View
        {
            get => view;
            set
            {
                RemoveLogicalChild(view);
                view = value;
                AddLogicalChild(value);
            }
        }
    }

    public class MenuItem : Element
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItem));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuItem));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(MenuItem));
        public static readonly BindableProperty IsDestructiveProperty = BindableProperty.Create(nameof(IsDestructive), typeof(bool), typeof(MenuItem), false);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(MenuItem), true);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public bool IsDestructive { get => (bool)GetValue(IsDestructiveProperty); set => SetValue(IsDestructiveProperty, value); }

        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
    }

    public interface IGestureRecognizer
    {
    }

    public class GestureRecognizer : Element, IGestureRecognizer
    {
    }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer));

        public event EventHandler Tapped;

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        /// <summary>The user tapped <paramref name="sender"/>: runs Command and raises Tapped.</summary>
        public void SendTapped(View sender)
        {
            Commands.Run(Command, CommandParameter);
            // Tapped gets plain EventArgs here, where Xamarin.Forms raises it with TappedEventArgs
            // carrying CommandParameter.
            Tapped?.Invoke(sender, EventArgs.Empty);
        }
    }

    public class PanUpdatedEventArgs : EventArgs
    {
        public PanUpdatedEventArgs(GestureStatus type, int gestureId, double totalx, double totaly)
        {
            StatusType = type;
            GestureId = gestureId;
            TotalX = totalx;
            TotalY = totaly;
        }

        public GestureStatus StatusType { get; }

        public int GestureId { get; }

        public double TotalX { get; }

        public double TotalY { get; }
    }

    public sealed class PanGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<PanUpdatedEventArgs> PanUpdated;

        /// <summary>The user panned <paramref name="sender"/>.</summary>
        public void SendPan(View sender, PanUpdatedEventArgs e) => PanUpdated?.Invoke(sender, e);
    }

    public class Command : ICommand
    {
        private readonly Action<object> execute;

        public Command(Action<object> execute) => this.execute = execute ?? throw new ArgumentNullException(nameof(execute));

        public Command(Action execute) : this(o => execute())
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }
        }

        /// <summary>
        /// Handlers are dropped and the event is never raised. Xamarin.Forms' Command raises it
        /// from ChangeCanExecute, which this stub does not have.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Always true, since the stub has no constructor taking a canExecute function.
        /// Xamarin.Forms' Command evaluates that function here.
        /// </summary>
        public bool CanExecute(object parameter) => true;

        /// <summary>
        /// Runs through Device.BeginInvokeOnMainThread, so the action runs at once on the calling
        /// thread under the stub's single UI lock. Xamarin.Forms' Command calls the action
        /// directly.
        /// </summary>
        public void Execute(object parameter) => Device.BeginInvokeOnMainThread(() => execute(parameter));
    }

    public sealed class Command<T> : Command
    {
        /// <summary>
        /// The parameter is cast directly, so a wrong type throws InvalidCastException and null for
        /// a value-type T throws NullReferenceException. Xamarin.Forms' Command&lt;T&gt; skips
        /// invalid parameters and throws ArgumentNullException for a null execute, which here fails
        /// only when the command runs.
        /// </summary>
        public Command(Action<T> execute) : base(o => execute((T)o))
        {
        }
    }

    internal static class Commands
    {
        public static void Run(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
