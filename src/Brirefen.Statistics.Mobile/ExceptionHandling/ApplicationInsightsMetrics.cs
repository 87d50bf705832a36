/*
 * Sends page views, events, metrics and exceptions to Application Insights through one
 * TelemetryClient that is built in the constructor. Initialize must run before tracking: it
 * subscribes to language, instrumentation key and sign-in events, then fills the client's context
 * with the key, user, a new session id, device, app version, language and hardware properties.
 * Later changes to key, user and language are applied to that same context through the handlers.
 * Each Track call goes through TrackIfEnabled, which consults the developer service's log mode on
 * every call. Dispose removes the event handlers.
 */
namespace Brirefen.Statistics.Mobile.ExceptionHandling
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Globalization;
  using System.Threading.Tasks;
  using Core.Contract.Required;
  using Core.Contract.Services;
  using Brirefen.Statistics.Helpers;
  using Microsoft.ApplicationInsights;
  using Microsoft.ApplicationInsights.DataContracts;
  using Microsoft.ApplicationInsights.Extensibility;
  using Plugin.LatestVersion.Abstractions;
  using Brirefen.Statistics.Mobile.Extensions;
  using Brirefen.Statistics.Mobile.Wrappers;
  using CancellationToken = System.Threading.CancellationToken;

  public class ApplicationInsightsMetrics: IMetrics, IDisposable
  {
    private readonly IDevice device;

    private readonly ILatestVersion latestVersion;

    private readonly IUserSessionService userSessionService;

    private readonly ILocalizer localizer;

    private readonly IAppConfigurationService appConfigurationService;

    private readonly IDeveloperService developerService;

    private readonly TelemetryClient telemetryClient;

    public ApplicationInsightsMetrics(IDevice device, ILatestVersion latestVersion, IUserSessionService userSessionService, ILocalizer localizer, IAppConfigurationService appConfigurationService, IDeveloperService developerService)
    {
      Guard.ArgumentNotNull(device, nameof(device));
      Guard.ArgumentNotNull(latestVersion, nameof(latestVersion));
      Guard.ArgumentNotNull(userSessionService, nameof(userSessionService));
      Guard.ArgumentNotNull(localizer, nameof(localizer));
      Guard.ArgumentNotNull(appConfigurationService, nameof(appConfigurationService));
      Guard.ArgumentNotNull(developerService, nameof(developerService));

      this.device = device;
      this.latestVersion = latestVersion;
      this.userSessionService = userSessionService;
      this.localizer = localizer;
      this.appConfigurationService = appConfigurationService;
      this.developerService = developerService;

      // DeveloperMode follows whether a debugger is attached when the object is built; it is not
      // updated later.
      var configuration = new TelemetryConfiguration();
      configuration.TelemetryChannel.DeveloperMode = Debugger.IsAttached;
      this.telemetryClient = new TelemetryClient(configuration);
    }

    public void Initialize()
    {
      // Handlers are attached before the current key and user are read, so changes after this
      // point reach the client.
      this.localizer.CultureInfoChangedEvent += this.OnCultureInfoChanged;
      this.appConfigurationService.ApplicationInsightsInstrumentationKeyChanged += this.OnApplicationInsightsInstrumentationKeyChanged;
      this.SetInstrumentationKey(AsyncHelper.RunSync(() => this.appConfigurationService.GetApplicationInsightsInstrumentationKeyAsync()));

      this.userSessionService.UserLoggedInEvent += this.OnUserLoggedIn;
      this.userSessionService.UserLoggedOutEvent += this.UserLoggedOut;
      var isUserLoggedIn = AsyncHelper.RunSync(() => this.userSessionService.IsSignedInAsync());
      if (isUserLoggedIn)
      {
        var userId = AsyncHelper.RunSync(() => this.userSessionService.GetUserIdAsync());
        var userName = AsyncHelper.RunSync(() => this.userSessionService.GetUserNameAsync());
        this.SetUserSessionInfo(userId, userName);
      }
      else
      {
        this.SetUserSessionInfo(null, null);
      }

      // A new session id is created on each Initialize call.
      this.telemetryClient.Context.Session.Id = Guid.NewGuid().ToString();

      this.telemetryClient.Context.Device.Model = this.device.Manufacturer + " " + this.device.Model;
      this.telemetryClient.Context.Device.OperatingSystem = this.device.OperatingSystem;
      // A null idiom is stored as an empty string.
      this.telemetryClient.Context.Device.Type = this.device.Idiom ?? "";

      this.telemetryClient.Context.Component.Version = this.latestVersion.InstalledVersionNumber;

      this.SetLanguage(this.localizer.GetCurrentCulture());
      this.SetHardwareInfo();
    }

    private void SetHardwareInfo()
    {
      this.telemetryClient.Context.Properties["Manufacturer"] = this.device.Manufacturer;
      this.telemetryClient.Context.Properties["Model"] = this.device.Model;
      this.telemetryClient.Context.Properties["RuntimePlatform"] = this.device.RuntimePlatform;
      this.telemetryClient.Context.Properties["OperatingSystem"] = this.device.OperatingSystem;
      this.telemetryClient.Context.Properties["OperatingSystemVersion"] = this.device.OperatingSystemVersion;
      // InvariantCulture keeps these strings the same whatever the user's locale, for example a
      // dot as decimal separator in screen sizes.
      this.telemetryClient.Context.Properties["IsSimulator"] = Convert.ToString(this.device.IsSimulator, CultureInfo.InvariantCulture);
      this.telemetryClient.Context.Properties["IsTablet"] = Convert.ToString(this.device.IsTablet, CultureInfo.InvariantCulture);
      this.telemetryClient.Context.Properties["ScreenHeight"] = Convert.ToString(this.device.ScreenHeight, CultureInfo.InvariantCulture);
      this.telemetryClient.Context.Properties["ScreenWidth"] = Convert.ToString(this.device.ScreenWidth, CultureInfo.InvariantCulture);
    }

    private void OnApplicationInsightsInstrumentationKeyChanged(object sender, ApplicationInsightsInstrumentationKeyEventArgs eventArgs)
    {
      this.SetInstrumentationKey(eventArgs.InstrumentationKey);
    }

    /// <summary>
    /// The sign-in event is tracked first, then the user id and name become the context for later
    /// telemetry.
    /// </summary>
    private void OnUserLoggedIn(object sender, UserLoggedInEventArgs e)
    {
      this.TrackUserLoggedInEvent(e.UserId, e.UserName);
      this.SetUserSessionInfo(e.UserId, e.UserName);
    }

    /// <summary>
    /// The sign-out event is tracked while the user id is still set; the user fields are then
    /// cleared.
    /// </summary>
    private void UserLoggedOut(object sender, UserLoggedOutEventArgs e)
    {
      this.TrackUserLoggedOutEvent();
      this.SetUserSessionInfo(null, null);
    }

    private void SetInstrumentationKey(string instrumentationKey)
    {
      // A null key is stored as an empty string.
      this.telemetryClient.InstrumentationKey = instrumentationKey ?? string.Empty;
    }

    private void SetUserSessionInfo(string userId, string userName)
    {
      // The user name goes into AuthenticatedUserId; both fields are null when no user is signed
      // in.
      this.telemetryClient.Context.User.Id = userId;
      this.telemetryClient.Context.User.AuthenticatedUserId = userName;
    }

    private void OnCultureInfoChanged(object sender, CultureInfoChangedEventArgs e)
    {
      this.TrackLanguageChangedEvent(e.CultureInfo);
      this.SetLanguage(e.CultureInfo);
    }

    private void SetLanguage(CultureInfo cultureInfo)
    {
      // Only the two-letter language code is stored, for example "de" for de-CH.
      this.telemetryClient.Context.Properties["Language"] = cultureInfo.TwoLetterISOLanguageName;
    }

    public void TrackPageView(string pageName)
    {
      this.TrackIfEnabled(() => this.telemetryClient.TrackPageView(pageName));
    }

    public void TrackEvent(string eventName, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
    {
      this.TrackIfEnabled(() => this.telemetryClient.TrackEvent(eventName, properties, metrics));
    }

    public void TrackMetric(string metricName, double value, IDictionary<string, string> properties = null)
    {
      this.TrackIfEnabled(() => this.telemetryClient.TrackMetric(metricName, value, properties));
    }

    /// <summary>
    /// Unhandled exceptions are sent as Critical and others as Error. If building or sending the
    /// telemetry throws, the exception is wrapped with ToWrapperException and sent again; a second
    /// failure is dropped. The client is flushed inside the action, so an exception that is tracked
    /// is sent at once.
    /// </summary>
    public void TrackException(Exception exception, bool isUnhandledException = false)
    {
      this.TrackIfEnabled(() =>
      {
        // The extension's TrackException is called before the direct telemetry, whether or not
        // that telemetry succeeds.
        MetricsExtensions.TrackException(this, exception);
        try
        {
          var exceptionTelemetry = new ExceptionTelemetry(exception)
          {
            SeverityLevel = isUnhandledException ? SeverityLevel.Critical : SeverityLevel.Error
          };

          this.telemetryClient.TrackException(exceptionTelemetry);
        }
        catch (Exception)
        {
          var wrapperException = exception.ToWrapperException();
          try
          {
            var exceptionTelemetry = new ExceptionTelemetry(wrapperException)
            {
              SeverityLevel = isUnhandledException ? SeverityLevel.Critical : SeverityLevel.Error
            };

            this.telemetryClient.TrackException(exceptionTelemetry);
          }
          catch (Exception)
          {
            // swallow exception.
          }
        }

        this.telemetryClient.Flush();
      });
    }

    private void TrackIfEnabled(Action trackAction)
    {
      // The mode is read on every call, so a change in the developer service takes effect at once.
      // Disabled skips the action entirely, including the exception flush. Async also starts a
      // flush on TaskScheduler.Current after the action; any other enabled mode leaves sending to
      // the channel.
      var logMode = this.developerService.ApplicationInsightsLogMode;
      if (logMode != ApplicationInsightsLogMode.Disabled)
      {
        trackAction.Invoke();

        if (logMode == ApplicationInsightsLogMode.Async)
        {
          Task.Factory.StartNew(
            () => this.telemetryClient.Flush(),
            CancellationToken.None,
            TaskCreationOptions.None,
            TaskScheduler.Current);
        }
      }
    }

    /// <summary>
    /// Only the event handlers are detached; with disposing false nothing happens.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.appConfigurationService.ApplicationInsightsInstrumentationKeyChanged -= this.OnApplicationInsightsInstrumentationKeyChanged;
        this.localizer.CultureInfoChangedEvent -= this.OnCultureInfoChanged;
        this.userSessionService.UserLoggedInEvent -= this.OnUserLoggedIn;
        this.userSessionService.UserLoggedOutEvent -= this.UserLoggedOut;
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
