// Stand-in for Xamarin.Forms' element tree (no registry serves Xamarin.Forms): elements, visual elements, views and
// the layouts the project uses. Children get their parent and the inherited binding context; elements measure by their own
// OnMeasure and are placed by their layout's code only (no platform measuring), no drawing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public abstract class Element : BindableObject
    {
        private readonly List<Element> logicalChildren = new List<Element>();
        private Element parent;

        public Element Parent
        {
            get => parent;
            set
            {
                if (parent == value)
                {
                    return;
                }

                parent = value;
                SetInheritedBindingContext(this, value?.BindingContext);
                OnParentSet();
                OnPropertyChanged();
            }
        }

        public string StyleId { get; set; }

        public ReadOnlyCollection<Element> LogicalChildren => logicalChildren.AsReadOnly();

        protected virtual void OnParentSet()
        {
        }

        protected virtual void OnChildAdded(Element child)
        {
            child.Parent = this;
        }

        protected virtual void OnChildRemoved(Element child)
        {
            child.Parent = null;
        }

        protected override void OnBindingContextChanged()
        {
            foreach (var child in logicalChildren.ToArray())
            {
                SetInheritedBindingContext(child, BindingContext);
            }

            base.OnBindingContextChanged();
        }

        internal static void ChildPropertyChanged(BindableObject owner, object oldValue, object newValue)
        {
            ((Element)owner).RemoveLogicalChild(oldValue as Element);
            ((Element)owner).AddLogicalChild(newValue as Element);
        }

        internal void AddLogicalChild(Element child)
        {
            if (child != null)
            {
                logicalChildren.Add(child);
                OnChildAdded(child);
            }
        }

        internal void RemoveLogicalChild(Element child)
        {
            if (child != null && logicalChildren.Remove(child))
            {
                OnChildRemoved(child);
            }
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            for (Element e = element; e != null; e = e.Parent)
            {
                var scope = NameScope.GetNameScope(e);
                if (scope != null)
                {
                    return (T)scope.FindByName(name);
                }
            }

            return default(T);
        }
    }

    /// <summary>A list that tells its owner of each item added and removed.</summary>
    public class ChildCollection<T> : Collection<T>
    {
        private readonly Action<T> added;
        private readonly Action<T> removed;

        internal ChildCollection(Action<T> added, Action<T> removed)
        {
            this.added = added;
            this.removed = removed;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            added(item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            removed(item);
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            removed(old);
            added(item);
        }

        protected override void ClearItems()
        {
            var old = this.ToList();
            base.ClearItems();
            old.ForEach(removed);
        }
    }

    public class VisualElement : Element
    {
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty InputTransparentProperty = BindableProperty.Create(nameof(InputTransparent), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create(nameof(MinimumWidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty TranslationXProperty = BindableProperty.Create(nameof(TranslationX), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(VisualElement), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((Style)oldValue)?.UnApply(bindable);
                ((Style)newValue)?.Apply(bindable);
            });

        private ResourceDictionary resources;

        public VisualElement()
        {
            Behaviors = new ChildCollection<Behavior>(b => b.AttachTo(this), b => b.DetachFrom(this));
            Triggers = new ChildCollection<TriggerBase>(t => t.AttachTo(this), t => t.DetachFrom(this));
        }

        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }

        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }

        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }

        public bool InputTransparent { get => (bool)GetValue(InputTransparentProperty); set => SetValue(InputTransparentProperty, value); }

        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }

        public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }

        public double MinimumWidthRequest { get => (double)GetValue(MinimumWidthRequestProperty); set => SetValue(MinimumWidthRequestProperty, value); }

        public double Height => (double)GetValue(HeightProperty);

        public double Width => (double)GetValue(WidthProperty);

        public double TranslationX { get => (double)GetValue(TranslationXProperty); set => SetValue(TranslationXProperty, value); }

        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }

        public ResourceDictionary Resources
        {
            get => resources ?? (resources = new ResourceDictionary());
            set => resources = value;
        }

        public IList<Behavior> Behaviors { get; }

        public IList<TriggerBase> Triggers { get; }

        internal ResourceDictionary ResourcesIfAny => resources;

        /// <summary>
        /// Passes the constraints straight to OnMeasure, unlike Xamarin.Forms, whose Measure also
        /// applies WidthRequest, HeightRequest and MinimumWidthRequest to the result and can add
        /// the Margin.
        /// </summary>
        public SizeRequest Measure(double widthConstraint, double heightConstraint) => OnMeasure(widthConstraint, heightConstraint);

        /// <summary>A layout places the element: it gets its size.</summary>
        internal void Place(Rectangle bounds)
        {
            SetValue(WidthProperty, bounds.Width);
            SetValue(HeightProperty, bounds.Height);
            OnSizeAllocated(bounds.Width, bounds.Height);
        }

        /// <summary>
        /// Gives WidthRequest and HeightRequest as they stand, so each is -1 when unset.
        /// Xamarin.Forms asks the platform for the native size once a renderer is attached, so a
        /// view that does not override this gets no real size here.
        /// </summary>
        protected virtual SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(new Size(WidthRequest, HeightRequest));
        }

        protected virtual void OnSizeAllocated(double width, double height)
        {
        }

        /// <summary>
        /// Empty in this stub. Xamarin.Forms raises MeasureInvalidated here, so the parent layout
        /// lays its children out again; here nothing is laid out again.
        /// </summary>
        protected void InvalidateMeasure()
        {
        }
    }

    public class View : VisualElement
    {
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);

        public View()
        {
            GestureRecognizers = new ChildCollection<IGestureRecognizer>(g => AddLogicalChild(g as Element), g => RemoveLogicalChild(g as Element));
        }

        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }

        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }

        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }

        public IList<IGestureRecognizer> GestureRecognizers { get; }
    }

    public abstract class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness));

        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        /// <summary>No layout engine: invalidating runs the layout of the children at once with the current size.</summary>
        protected virtual void InvalidateLayout()
        {
            // The full Width and Height are passed with no padding subtracted, while Xamarin.Forms
            // hands the layout the size less the padding's thickness.
            LayoutChildren(Padding.Left, Padding.Top, Width, Height);
        }

        protected abstract void LayoutChildren(double x, double y, double width, double height);

        /// <summary>
        /// Only sets Width and Height from the region. The position is dropped and no Margin or
        /// Horizontal/VerticalOptions alignment is applied, whereas Xamarin.Forms measures the
        /// child and aligns it within the region by its options and margin.
        /// </summary>
        protected static void LayoutChildIntoBoundingRegion(VisualElement child, Rectangle region) => child.Place(region);
    }

    [ContentProperty(nameof(Children))]
    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout()
        {
            Children = new ChildCollection<T>(AddLogicalChild, RemoveLogicalChild);
        }

        public IList<T> Children { get; }
    }

    [ContentProperty(nameof(Content))]
    public class ContentView : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null,
            propertyChanged: ChildPropertyChanged);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        /// <summary>
        /// Empty, so the Content is never placed and its Width and Height stay -1, unlike
        /// Xamarin.Forms, which lays the Content out over the area inside the padding.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
        }
    }

    [ContentProperty(nameof(Content))]
    public class ScrollView : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), null,
            propertyChanged: ChildPropertyChanged);

        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(ScrollOrientation), typeof(ScrollView), ScrollOrientation.Vertical);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        public ScrollOrientation Orientation { get => (ScrollOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }

        /// <summary>
        /// Empty, so the Content is never placed, unlike Xamarin.Forms, which sizes it along the
        /// scroll orientation.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
        }
    }

    public class StackLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackLayout), 6d);

        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }

        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }

        /// <summary>
        /// Empty, so no child is placed, unlike Xamarin.Forms, which stacks the children by
        /// Orientation with Spacing between them.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
        }
    }

    public interface IGridList<T> : IList<T> where T : View
    {
        void Add(View view, int left, int top);
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 6d);
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 6d);

        public Grid()
        {
            Children = new GridChildren(base.Children);
            RowDefinitions = new ChildCollection<RowDefinition>(d => SetInheritedBindingContext(d, BindingContext), d => { });
            ColumnDefinitions = new ChildCollection<ColumnDefinition>(d => SetInheritedBindingContext(d, BindingContext), d => { });
        }

        public new IGridList<View> Children { get; }

        public IList<RowDefinition> RowDefinitions { get; }

        public IList<ColumnDefinition> ColumnDefinitions { get; }

        public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }

        public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }

        public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);

        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);

        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);

        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);

        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

        protected override void OnBindingContextChanged()
        {
            foreach (var definition in RowDefinitions.Cast<BindableObject>().Concat(ColumnDefinitions))
            {
                SetInheritedBindingContext(definition, BindingContext);
            }

            base.OnBindingContextChanged();
        }

        /// <summary>
        /// Empty, so no child is placed, unlike Xamarin.Forms, which sizes rows and columns from
        /// their definitions and places each child by its Row, Column and spans.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
        }

        private sealed class GridChildren : Collection<View>, IGridList<View>
        {
            public GridChildren(IList<View> children) : base(children)
            {
            }

            public void Add(View view, int left, int top)
            {
                SetRow(view, top);
                SetColumn(view, left);
                Add(view);
            }
        }
    }

    public sealed class RowDefinition : BindableObject
    {
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star);

        public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
    }

    public sealed class ColumnDefinition : BindableObject
    {
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star);

        public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
    }
}
