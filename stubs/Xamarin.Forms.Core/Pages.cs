// Stand-in for Xamarin.Forms' pages, Application and Device (no registry serves Xamarin.Forms): the page types the
// project uses, a navigation stack, the application life cycle a platform drives (SendStart/SendSleep/SendResume).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page));

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    }

    /// <summary>Applies its ControlTemplate: the template's content is made for the page and becomes its child, inheriting
    /// its binding context; {TemplateBinding}s in it bind to the page, a ContentPresenter shows the page's Content.</summary>
    public class TemplatedPage : Page
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedPage), null,
            propertyChanged: (bindable, oldValue, newValue) => ((TemplatedPage)bindable).ApplyTemplate((ControlTemplate)newValue));

        private Element templateRoot;

        public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }

        private void ApplyTemplate(ControlTemplate template)
        {
            RemoveLogicalChild(templateRoot);
            templateRoot = (Element)template?.CreateContent(this);
            AddLogicalChild(templateRoot);
        }
    }

    /// <summary>Shows the Content of the page whose ControlTemplate holds it; the page keeps the Content as its own child.</summary>
    public class ContentPresenter : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPresenter));

        public ContentPresenter()
        {
            if (ControlTemplate.TemplatedParent != null)
            {
                SetBinding(ContentProperty, new Binding(nameof(Content), source: ControlTemplate.TemplatedParent));
            }
        }

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
        }
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: ChildPropertyChanged);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);

        private readonly List<Page> stack = new List<Page>();

        public NavigationPage()
        {
        }

        public NavigationPage(Page root)
        {
            Push(root);
        }

        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }

        public IReadOnlyList<Page> NavigationStack => stack;

        public Page CurrentPage => stack.LastOrDefault();

        public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);

        public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);

        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);

        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);

        public Task PushAsync(Page page)
        {
            Push(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            if (stack.Count < 2)
            {
                return Task.FromResult<Page>(null);
            }

            var page = CurrentPage;
            stack.Remove(page);
            RemoveLogicalChild(page);
            OnPropertyChanged(nameof(CurrentPage));
            return Task.FromResult(page);
        }

        private void Push(Page page)
        {
            stack.Add(page ?? throw new ArgumentNullException(nameof(page)));
            AddLogicalChild(page);
            OnPropertyChanged(nameof(CurrentPage));
        }
    }

    public class Application : Element
    {
        private static Application current;
        private Page mainPage;
        private ResourceDictionary resources;

        public Application()
        {
            current = this;
        }

        public static Application Current
        {
            get => current;
            set => current = value;
        }

        public Page MainPage
        {
            get => mainPage;
            set
            {
                RemoveLogicalChild(mainPage);
                mainPage = value;
                AddLogicalChild(value);
                OnPropertyChanged();
            }
        }

        public ResourceDictionary Resources
        {
            get => resources ?? (resources = new ResourceDictionary());
            set => resources = value;
        }

        internal ResourceDictionary ResourcesIfAny => resources;

        /// <summary>What a platform does once the application is loaded and shown.</summary>
        public void SendStart() => OnStart();

        /// <summary>What a platform does when the application goes to the background.</summary>
        public void SendSleep() => OnSleep();

        /// <summary>What a platform does when the application comes back to the foreground.</summary>
        public void SendResume() => OnResume();

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        protected virtual void OnResume()
        {
        }
    }

    /// <summary>The device as the stand-in platform has it: an Android phone with no UI thread of its own.</summary>
    public static class Device
    {
        public const string Android = "Android";
        public const string iOS = "iOS";

        private static readonly List<Uri> OpenedUriList = new List<Uri>();

        public static string RuntimePlatform => Android;

        public static TargetIdiom Idiom => TargetIdiom.Phone;

        /// <summary>The URIs handed to the system browser, in order (nothing is opened).</summary>
        public static IReadOnlyList<Uri> OpenedUris => OpenedUriList;

        /// <summary>There is no separate UI thread: the action runs at once on the calling thread, one UI action at a
        /// time (bindings applying a source's change and commands run under the same lock).</summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            lock (MainThread)
            {
                action();
            }
        }

        internal static readonly object MainThread = new object();

        public static void OpenUri(Uri uri)
        {
            lock (OpenedUriList)
            {
                OpenedUriList.Add(uri);
            }
        }
    }
}
