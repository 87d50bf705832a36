/*
 * Base view model for Prism-navigated pages that ties page lifetime to logging, metrics and a
 * shared view-mode menu. On each arrival, OnNavigatedTo starts a stopwatch, records a page view
 * and closes the menu. It then loads the back icon, runs the overridable LoadDataAsync on the
 * thread pool, sets IsLoaded and reports the load duration. OnNavigatedFrom clears IsActive and
 * IsLoaded and reports the visit duration from the same stopwatch. Each view-mode command stores
 * the chosen mode in IViewModeService, closes the menu and navigates to one shared overview route.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Prism.Mvvm;
using Prism.Navigation;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Mobile.Extensions;
using Brirefen.Statistics.Mobile.Services;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.ViewModels
{
	public abstract class ViewModelBase : BindableBase, INavigatedAware, ILoadable, IBusyIndicator
	{
		#region private fields
		private bool isBusy;
		private bool isLoaded;
		/// <summary>
		/// Starts true so NavigateBackCommand's can-execute predicate, which reads CanGoBack,
		/// allows going back unless a subclass sets CanGoBack to false.
		/// </summary>
		private bool canGoBack = true;
		private string title;
		private ImageSource backIcon;
		private bool isViewModeMenuOpened;
		/// <summary>
		/// Created in OnNavigatedTo and read in OnNavigatedFrom; it stays null until the first
		/// arrival, so a departure before any arrival reports no visit duration.
		/// </summary>
		private Stopwatch navigationStopwatch;
		// Used to correctly call loadDataAsync() if first time initialization.
		private bool isFirstTimeInitialization = true;
		private bool isViewModeMenuVisible = true;
		private bool hasTitleBar = true;
		#endregion
		#region public properties
		/// <summary>IsActive is true if the GUI is currently active in the foreground</summary>
		public bool IsActive { get; private set; }

		protected Core.Contract.Required.IUserDialogService UserDialogService { get; }
		
		protected INavigationService NavigationService { get; }

		protected IIconService IconService { get; }

		protected Core.Contract.Required.IMetrics Metrics { get; }

		protected ILogger Logger { get; }

		protected ILoggerFactory LoggerFactory { get; }

		protected IViewModeService ViewModeService { get; }

		public string Title
		{
			get => title;
            protected set => SetProperty(ref title, value);
        }

		public ImageSource BackIcon
		{
			get => backIcon;
            private set => SetProperty(ref backIcon, value);
        }

		public bool IsLoaded
		{
			get => isLoaded;
            private set => SetProperty(ref isLoaded, value);
        }

		public bool CanGoBack
		{
			get => canGoBack;
            protected set => SetProperty(ref canGoBack, value);
        }

		public IAsyncCommand NavigateBackCommand { get; }

		public IAsyncCommand NavigateToSettingsCommand { get; }

		public IAsyncCommand ToggleIsViewModeMenuOpenedCommand { get; }

		public IAsyncCommand SetViewModeChartAndTableCommand { get; }

		public IAsyncCommand SetViewModeProcessingCommand { get; }

		public IAsyncCommand SetViewModeInteractiveTableCommand { get; }

		private async Task NavigateBackAsync()
		{
			await NavigationService.GoBackWithoutAnimationAsync().ConfigureAwait(false);
		}

		private async Task NavigateToSettingsAsync()
		{
			await NavigationService.NavigateWithoutAnimationAsync("Settings").ConfigureAwait(false);
		}

		private async Task OnSetViewModeChartAndTableCommandAsync()
		{
			// The mode is stored before navigating so the target page can read it from the shared
			// service while it loads.
			ViewModeService.SetCurrentViewMode(EViewMode.ChartAndTable);
			IsViewModeMenuOpened = false;
			await NavigateToChartsAndTablesOverviewAsync().ConfigureAwait(false);
		}

		private async Task OnSetViewModeProcessingCommandAsync()
        {
			ViewModeService.SetCurrentViewMode(EViewMode.Processing);
			IsViewModeMenuOpened = false;
			await NavigateToProcessingOverviewAsync().ConfigureAwait(false);
		}

		private async Task OnSetViewModeInteractiveTableCommandAsync()
		{
			ViewModeService.SetCurrentViewMode(EViewMode.InteractiveTable);
			IsViewModeMenuOpened = false;
			await NavigateToInteractiveTablesOverviewAsync().ConfigureAwait(false);
		}

		private async Task NavigateToChartsAndTablesOverviewAsync()
		{
			Logger.Info($"{nameof(NavigateToChartsAndTablesOverviewAsync)}");
			// All three view-mode navigations use this same route; only the mode stored in
			// ViewModeService tells them apart. In Prism, the leading slash makes the route
			// absolute, so it replaces the navigation stack instead of pushing onto it.
			await NavigationService.NavigateWithoutAnimationAsync("/Level1FilterOverview").ConfigureAwait(false);
		}

		private async Task NavigateToProcessingOverviewAsync()
		{
			Logger.Info($"{nameof(NavigateToProcessingOverviewAsync)}");
			await NavigationService.NavigateWithoutAnimationAsync("/Level1FilterOverview").ConfigureAwait(false);
		}

		private async Task NavigateToInteractiveTablesOverviewAsync()
		{
			Logger.Info($"{nameof(NavigateToInteractiveTablesOverviewAsync)}");
			await NavigationService.NavigateWithoutAnimationAsync("/Level1FilterOverview").ConfigureAwait(false);
		}

		private void OnToggleIsViewModeMenuOpened()
		{
			// Menu state is only flipped here; OnNavigatedTo and the view-mode commands force it
			// back to false.
			IsViewModeMenuOpened = !IsViewModeMenuOpened;
		}

		public bool IsViewModeMenuOpened
		{
			get => isViewModeMenuOpened;
            private set => SetProperty(ref isViewModeMenuOpened, value);
        }

		public bool IsViewModeMenuVisible
		{
			get => isViewModeMenuVisible;
            protected set => SetProperty(ref isViewModeMenuVisible, value);
        }

		/// <summary>
		/// Reads through to the service on every get; no change notification is raised here when
		/// the service's mode changes.
		/// </summary>
		public EViewMode CurrentViewMode => ViewModeService.CurrentViewMode;

		public bool HasTitleBar
		{
			get => hasTitleBar;
            protected set => SetProperty(ref hasTitleBar, value);
        }

		public bool IsBusy
		{
			get => isBusy;
		    set
			{
			    // SetProperty returns true only when the value actually changes, so IsNotBusy is
			    // notified only on a real transition.
			    if (SetProperty(ref isBusy, value))
			    {
			        RaisePropertyChanged(nameof(IsNotBusy));
			    }
			}
		}

		public bool IsNotBusy => !IsBusy;

		#endregion
		#region construction and destruction
		protected ViewModelBase(INavigationService navigationService, Core.Contract.Required.IUserDialogService userDialogService, IIconService iconService, Core.Contract.Required.IMetrics metrics, ILoggerFactory loggerFactory, IViewModeService viewModeService)
		{
			Guard.ArgumentNotNull(navigationService, nameof(navigationService));
			Guard.ArgumentNotNull(userDialogService, nameof(userDialogService));
			Guard.ArgumentNotNull(iconService, nameof(iconService));
			Guard.ArgumentNotNull(metrics, nameof(metrics));
			Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));
			Guard.ArgumentNotNull(viewModeService, nameof(viewModeService));

			NavigationService = navigationService;
			UserDialogService = userDialogService;
			IconService = iconService;
			Metrics = metrics;
			// Built from the runtime type, so log entries from a subclass carry the derived class
			// rather than ViewModelBase.
			Logger = loggerFactory.CreateLogger(GetType());
			LoggerFactory = loggerFactory;
			ViewModeService = viewModeService;
			var message = $"Initialize '{GetType().Name}'";
			Logger.Info(message);

			NavigateBackCommand = new AsyncCommand(NavigateBackAsync, () => CanGoBack);
			NavigateToSettingsCommand = new AsyncCommand(NavigateToSettingsAsync);
			// The toggle is synchronous and is only wrapped so that it shares the command type
			// used by the other commands.
			ToggleIsViewModeMenuOpenedCommand = new AsyncCommand(() => OnToggleIsViewModeMenuOpened());
			SetViewModeChartAndTableCommand = new AsyncCommand(OnSetViewModeChartAndTableCommandAsync);
			SetViewModeProcessingCommand = new AsyncCommand(OnSetViewModeProcessingCommandAsync);
			SetViewModeInteractiveTableCommand = new AsyncCommand(OnSetViewModeInteractiveTableCommandAsync);
		}
		~ViewModelBase()
		{
			// The null-conditional is needed because the finalizer also runs on an instance whose
			// constructor threw in a Guard call before Logger was assigned.
			Logger?.Debug($"Destroy '{GetType().Name}'");
		}
		#endregion

		#region INavigationAware

		/// <summary>
		/// Called every time the user navigates away from this page (Either forwards or backwards).
		/// </summary>
		public virtual void OnNavigatedFrom(INavigationParameters parameters)
		{
			var name = GetType().Name;
			var message = $"Navigate from '{name}'";
			Logger.Info(message);

			IsActive = false;
			IsLoaded = false; // Make sure the view will be reloaded if we navigate away from it.

			// Null only if this instance was never navigated to.
			if (navigationStopwatch != null)
			{
				navigationStopwatch.Stop();
				// Elapsed spans the time since the matching OnNavigatedTo, so it includes that
				// arrival's load time as well as the time spent on the page.
				Metrics.TrackViewVisitDurationMetric(navigationStopwatch.Elapsed, name);
			}
		}

		/// <summary>
		/// Called every time the user navigates to this page (Either forwards or backwards)
		/// </summary>
		public virtual async void OnNavigatedTo(INavigationParameters parameters)
		{
			// A new stopwatch is created on every arrival, so each visit is timed separately;
			// Prism invokes this async void method without awaiting it.
			navigationStopwatch = new Stopwatch();
			navigationStopwatch.Start();

			var viewModelName = GetType().Name;
			var message = $"Navigate to '{viewModelName}'";

			Metrics.TrackPageView(viewModelName);
			Logger.Info(message);

			IsActive = true;
            // Each arrival starts with the view-mode menu closed, even if it was left open on an
            // earlier visit.
            IsViewModeMenuOpened = false;

			await StartLoadDataAsync(isFirstTimeInitialization, parameters).ConfigureAwait(false);
			// Cleared only after loading completes, so only the first arrival passes true. If
			// loading throws, the flag stays true and the next arrival passes true again.
			isFirstTimeInitialization = false;

			message = $"Navigate to '{GetType().Name}' finished.";
			Logger.Info(message);

			// Used to track the page load duration time.
			// In ViewModelBase all time spent to load all resources, icons and data is tracked.
			// Override LoadDataAsync->Down the inheritance if unwanted resources and data are tracked.
			Metrics.TrackPageLoadDurationMetric(navigationStopwatch.Elapsed, viewModelName);
		}
		#endregion

		#region private implementation
		private async Task StartLoadDataAsync(bool firstTimeInitialization, INavigationParameters parameters)
		{
			// The icon loads before the inner stopwatch starts, so the logged time below covers
			// data loading only. The page-load metric in OnNavigatedTo still includes the icon.
			await LoadIconsAsync().ConfigureAwait(false);
			var stopwatch = new Stopwatch();
			stopwatch.Start();
			// Task.Run moves the override onto the thread pool, so synchronous work before its
			// first await does not block the caller. The Func<Task> overload unwraps the inner
			// task, so this waits for the override's whole task.
			await Task.Run(() => LoadDataAsync(firstTimeInitialization, parameters)).ConfigureAwait(false);
			// Reached only when LoadDataAsync completes without throwing, so a failed load leaves
			// IsLoaded false.
			IsLoaded = true;
			stopwatch.Stop();
			Logger.Info($"Loading data for '{GetType().Name}' took {stopwatch.ElapsedMilliseconds}ms");
		}

		public virtual Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
		{
			// The base implementation only clears IsBusy; an override that does not call base is
			// responsible for resetting it.
			IsBusy = false;
			return Task.CompletedTask;
		}

		private async Task LoadIconsAsync()
		{
			const string backName = "Back-01";
			var icon = await IconService.GetIconAsync(backName).ConfigureAwait(false);
			BackIcon = icon;
		}
		#endregion
	}
}
