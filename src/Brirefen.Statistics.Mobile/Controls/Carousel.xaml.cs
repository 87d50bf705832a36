/*
 * Shows one item of a bound list at a time and moves between items by horizontal pan gestures or
 * by the ScrollLeft and ScrollRight commands. Pan events fill a PanData record. When the
 * horizontal travel crosses a threshold or the gesture ends, its sign picks the previous or next
 * index. SetItemAtPosition then writes SelectedItem, recomputes the navigation flags and the index
 * text, and shows a view built from ItemTemplate. Views are cached per item;
 * SyncLocalDataWithItemSource prunes that cache when ItemsSource is replaced or raises
 * CollectionChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Input;
using Brirefen.Statistics.Mobile.Extensions;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    public partial class Carousel : Grid
    {
        /// <summary>
        /// Cumulative gesture totals for the pan in progress; Started creates a fresh record and a
        /// completed swipe sets it back to null.
        /// </summary>
        private class PanData
        {
            public double TransitionX { get; set; }
            public double TransitionY { get; set; }
        }

        #region ItemTemplate Property

        /// <summary>
        /// SetFirstItem runs on change, and it clears the view cache, so no view made from an older
        /// template is reused.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Carousel), null,
                BindingMode.OneWay, null, OnItemTemplateChanged);

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate) GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        #endregion

        #region ItemSource Property

        /// <summary>
        /// Replacing the source moves the CollectionChanged subscription from the old collection to
        /// the new one and then resyncs the cache and selection.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(ICollection), typeof(Carousel), null,
                BindingMode.TwoWay, null, OnItemsSourceChanged);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable) GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        #endregion
        
        #region SelectedItem Property

        /// <summary>
        /// Navigation reads the position from this value through IList.IndexOf, so it must be an
        /// element of ItemsSource; otherwise the position is -1.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Carousel), null,
                BindingMode.TwoWay, null, OnSelectedItemChanged);

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        #endregion
        
        #region NavigationBack Property

        /// <summary>
        /// The setter is private; EvaluateNavigation recomputes this after every selection or
        /// collection change.
        /// </summary>
        public static readonly BindableProperty CanNavigationBackProperty =
            BindableProperty.Create(nameof(CanNavigateBack), typeof(bool), typeof(Carousel), false, BindingMode.TwoWay);

        public bool CanNavigateBack
        {
            get => (bool) GetValue(CanNavigationBackProperty);
            private set => SetValue(CanNavigationBackProperty, value);
        }

        #endregion
        
        #region NavigationForward Property

        public static readonly BindableProperty CanNavigationForwardProperty =
            BindableProperty.Create(nameof(CanNavigateForward), typeof(bool), typeof(Carousel), false, BindingMode.TwoWay);

        public bool CanNavigateForward
        {
            get => (bool) GetValue(CanNavigationForwardProperty);
            private set => SetValue(CanNavigationForwardProperty, value);
        }

        #endregion
        
        #region SwipeAnimation Property

        /// <summary>
        /// When true, the content view follows the finger horizontally during a pan; the default is
        /// false.
        /// </summary>
        public static readonly BindableProperty SwipeAnimationProperty =
            BindableProperty.Create(nameof(SwipeAnimation), typeof(bool), typeof(Carousel), false, BindingMode.TwoWay);

        public bool SwipeAnimation
        {
            get => (bool) GetValue(SwipeAnimationProperty);
            private set => SetValue(SwipeAnimationProperty, value);
        }

        #endregion

        #region IndexText Property
        /// <summary>
        /// A plain backed property that raises PropertyChanged itself; EvaluateNavigation sets it
        /// to a one-based "position/total" text, e.g. the third of five items gives "3/5", or to
        /// null when the selected item is not in the list.
        /// </summary>
        public string IndexText
        {
            get => _indexText;
            set
            {
                _indexText = value;
                OnPropertyChanged(nameof(IndexText));
            }
        }
        #endregion

        /// <summary>
        /// Horizontal travel under 10 is ignored when a pan completes; reaching 50 while the pan is
        /// still running navigates at once, without waiting for release.
        /// </summary>
        private const int SwipeIgnoredThreshold = 10;
        private const int SwipeExecuteThreshold = 50;
        private readonly ContentView _contentView;
        private string _indexText;

        private PanData _panData;
        /// <summary>
        /// Keyed by the item itself, so returning to an item reuses its view instead of inflating
        /// the template again.
        /// </summary>
        private readonly IDictionary<object, View> _bindingContextToViewMapping = new Dictionary<object, View>();

        /// <summary>
        /// Each read builds a new Command with no CanExecute, so the bounds checks inside the
        /// scroll methods are what stop navigation at either end.
        /// </summary>
        public ICommand ScrollLeftCommand => new Command(ScrollLeft);
        public ICommand ScrollRightCommand => new Command(ScrollRight);

        public Carousel()
        {
            InitializeComponent();
            _contentView = GetContentView();
        }

        public void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    _panData = new PanData();
                    break;
                case GestureStatus.Running:
                    if (_panData != null)
                    {
                        _panData.TransitionX = e.TotalX;
                        _panData.TransitionY = e.TotalY;
                        HandlePanRunning();
                        // Not awaited: after one second, if no later Running update has changed
                        // the stored X, the pan is treated as finished. For example, a drag held
                        // at X 30 for a second navigates back without a release.
                        HandleOutOfBoundPansAsync(e.TotalX);
                    }
                    break;
                case GestureStatus.Completed:
                    if (_panData != null)
                    {
                        _panData.TransitionX = e.TotalX;
                        _panData.TransitionY = e.TotalY;
                    }
                    // Called even without a record; in that case it only resets the translation.
                    HandlePanCompleted();
                    break;
                case GestureStatus.Canceled:
                    HandlePanCanceled();
                    break;
            }
        }
        
        private async Task HandleOutOfBoundPansAsync(double currentX)
        {
            await Task.Delay(TimeSpan.FromMilliseconds(1000));
            if (_panData != null && currentX == _panData.TransitionX)
            {
                HandlePanCompleted();
            }
        }

        private void HandlePanRunning()
        {
            if (_panData != null)
            {
                // Acts only in a direction where navigation is possible: positive X, a rightward
                // drag, goes back and negative X goes forward.
                if (_panData.TransitionX > 0 && CanNavigateBack || _panData.TransitionX < 0 && CanNavigateForward)
                {
                    if (SwipeAnimation)
                    {
                        _contentView.TranslationX = _panData.TransitionX;
                    }
                    // Completing here sets _panData to null, so later Running and Completed events
                    // of the same gesture do nothing and one pan moves at most one item.
                    if (Math.Abs(_panData.TransitionX) >= SwipeExecuteThreshold)
                    {
                        HandlePanCompleted();
                    }
                }
            }
        }

        private void HandlePanCanceled()
        {
            _contentView.TranslationX = 0.0;
        }
        
        private void HandlePanCompleted()
        {
            _contentView.TranslationX = 0.0;
            if (_panData != null)
            {
                // Mostly vertical pans navigate nowhere, e.g. X 40 with Y 60 returns here.
                if (Math.Abs(_panData.TransitionX) < Math.Abs(_panData.TransitionY))
                {
                    return;
                }
                
                if (Math.Abs(_panData.TransitionX) < SwipeIgnoredThreshold)
                {
                    return;
                }

                // A leftward drag (negative X) shows the next item. A completed swipe at either
                // end of the list changes nothing, because the scroll methods check their bounds.
                if (_panData.TransitionX < 0)
                {
                    ScrollRight(null);
                }
                else
                {
                    ScrollLeft(null);
                }

                _panData = null;
            }
        }

        /// <summary>
        /// The unused parameter lets this method serve as a Command action; it moves to the
        /// previous index only when one exists.
        /// </summary>
        private void ScrollLeft(object obj)
        {
            var position = GetCurrentPosition();
            if (position > 0)
            {
                position--;
                SetItemAtPosition(position); 
            }
        }
        
        private void ScrollRight(object obj)
        {
            var position = GetCurrentPosition();
            // Stops at the last index, e.g. with four items position 3 is not advanced.
            if (position < ItemsSource.GetCount()-1)
            {
                position++;
                SetItemAtPosition(position);
            }
        }

        /// <summary>
        /// Casts ItemsSource to IList, so position-based navigation needs a list source.
        /// </summary>
        private int GetCurrentPosition()
        {
            return ((IList) ItemsSource).IndexOf(SelectedItem);
        }
        
        private static void OnItemsSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var thisCarousel = (Carousel) bindable;
            if (oldvalue is INotifyCollectionChanged oldBindingList)
            {
                thisCarousel.UnregisterObservableCollectionEvents(oldBindingList);
            }

            if (newvalue is INotifyCollectionChanged newBindingList)
            {
                thisCarousel.RegisterObservableCollectionEvents(newBindingList);
            }

            thisCarousel.SyncLocalDataWithItemSource();
        }
        
        private void RegisterObservableCollectionEvents(INotifyCollectionChanged observableCollection)
        {
            observableCollection.CollectionChanged += ObservableCollectionOnCollectionChanged;
        }

        private void UnregisterObservableCollectionEvents(INotifyCollectionChanged observableCollection)
        {
            observableCollection.CollectionChanged -= ObservableCollectionOnCollectionChanged;
        }

        private void ObservableCollectionOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs eventArgs)
        {
            SyncLocalDataWithItemSource();
        }

        /// <summary>
        /// A source that is not an IList, null included, clears both the cache and the selection.
        /// For a list, cached views of removed items are evicted first. An empty list then clears
        /// the shown content, a missing or evicted selection restarts at the first item, and
        /// otherwise only the flags and text are refreshed, since positions may have shifted.
        /// </summary>
        private void SyncLocalDataWithItemSource()
        {
            var itemsSource = ItemsSource;
            if (!(itemsSource is IList iList))
            {
                _bindingContextToViewMapping.Clear();
                SelectedItem = null;
            }
            else
            {
                // Materialized with ToList so that the entries can be removed from the dictionary
                // while looping over them.
                var removableCachedData = _bindingContextToViewMapping
                    .Where(c => !iList.Contains(c.Key))
                    .ToList(); 
                foreach (var removableData in removableCachedData)
                {
                    _bindingContextToViewMapping.Remove(removableData.Key);
                }

                if (iList.Count == 0)
                {
                    SelectedItem = null;
                    _contentView.Content = null;
                    EvaluateNavigation();
                }
                else if (SelectedItem == null || removableCachedData.Any(c => c.Key == SelectedItem))
                {
                    // The eviction check compares object references, so an equal but distinct
                    // instance still counts as evicted.
                    SetFirstItem();
                }
                else
                {
                    EvaluateNavigation();
                }
            }
        }
        
        private static void OnItemTemplateChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((Carousel) bindable).SetFirstItem();
        }

        private static void OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
        {

        }

        /// <summary>
        /// Does nothing unless a template is set and the source has items; otherwise the current
        /// content and cache are left as they are.
        /// </summary>
        private void SetFirstItem()
        {
            if (ItemTemplate != null && ItemsSource != null && ItemsSource.GetCount() > 0)
            {
                _bindingContextToViewMapping.Clear();
                SetItemAtPosition(0);
            }
        }

        /// <summary>
        /// SelectedItem is written before EvaluateNavigation because the flags and index text are
        /// derived from that value's index.
        /// </summary>
        private void SetItemAtPosition(int position)
        {

            var selectedItem = ItemsSource.GetItem(position);
            SelectedItem = selectedItem;
            EvaluateNavigation();

            View view;
            if (!_bindingContextToViewMapping.ContainsKey(selectedItem))
            {
                view = CreateView(selectedItem);
                _bindingContextToViewMapping.Add(selectedItem, view);
            }
            else
            {
                view = _bindingContextToViewMapping[selectedItem];
            }

            _contentView.Content = view;
        }

        /// <summary>
        /// The template's root element must be a View for this cast to succeed.
        /// </summary>
        private View CreateView(object bindingContext)
        {
            var view = (View)ItemTemplate.CreateContent();
            view.BindingContext = bindingContext;
            return view;
        }

        /// <summary>
        /// With five items at position 0 this gives back false, forward true and "1/5". For an
        /// empty list the position is -1 and the count 0, so both flags are false and the text is
        /// null.
        /// </summary>
        private void EvaluateNavigation()
        {
            var position = GetCurrentPosition();
            var totalCount = ItemsSource.GetCount();

            CanNavigateBack = position > 0;
            CanNavigateForward = position < totalCount-1;
            if (position >= 0)
            {
                IndexText = $"{position+1}/{totalCount}"; 
            }
            else
            {
                IndexText = null;
            }
        }

        /// <summary>
        /// The constructor reads this once, after InitializeComponent; every content swap and
        /// translation then goes through that view.
        /// </summary>
        private ContentView GetContentView()
        {
            return ContentView;
        }
    }
}
