/*
 * Shows the application log on a page and offers commands to reload it, clear it and send it by
 * email. Loading reads the whole log file into LogContent; on a read error it shows the exception
 * text there instead. Sending builds a message of device details followed by the log content
 * currently shown, so what is sent is what was last loaded. On Android the text goes in the mail
 * body. On other platforms it is written to a text file under the database directory, attached to
 * the mail and deleted afterwards.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Plugin.Messaging;
using Prism.Navigation;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.DataAccess.Contract.Required;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Mobile.Helpers;
using Brirefen.Statistics.Mobile.Services;
using Brirefen.Statistics.Mobile.Wrappers;
using Brirefen.Statistics.Core.Wrappers;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.ViewModels
{
    public class LogPageViewModel : ViewModelBase
    {
        private readonly ILogFileReader logFileReader;
        private readonly IDevice device;
        private readonly IEmailTask emailTask;
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly IDatabaseDirectoryProvider databaseDirectoryProvider;

        public LogPageViewModel(
            ILoggerFactory loggerFactory,
            INavigationService navigationService,
            IUserDialogService userDialogService,
            ILogFileReader logFileReader,
            IIconService iconService,
            IMetrics metrics,
            IViewModeService viewModeService,
            IDevice device,
            IEmailTask emailTask,
            IFileSystemAccess fileSystemAccess,
            IDatabaseDirectoryProvider databaseDirectoryProvider)
            : base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
        {
            Guard.ArgumentNotNull(logFileReader, nameof(logFileReader));
            Guard.ArgumentNotNull(device, nameof(device));
            Guard.ArgumentNotNull(emailTask, nameof(emailTask));
            Guard.ArgumentNotNull(fileSystemAccess, nameof(fileSystemAccess));
            Guard.ArgumentNotNull(databaseDirectoryProvider, nameof(databaseDirectoryProvider));

            this.logFileReader = logFileReader;
            this.device = device;
            this.emailTask = emailTask;
            this.fileSystemAccess = fileSystemAccess;
            this.databaseDirectoryProvider = databaseDirectoryProvider;

            // Busy from construction so the page shows activity until the first load finishes.
            IsBusy = true;

            ReloadLogCommand = new AsyncCommand(OnReloadLogAsync);
            ClearLogFileCommand = new AsyncCommand(ClearLogFileAsync);
            SendLogMailCommand = new AsyncCommand(SendLogMail);
        }

        public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            IsBusy = true;

            try
            {
                // Emptied first so the view blanks while the file is read.
                LogContent = string.Empty;
                var logContent = await logFileReader.ReadLogFileAsync().ConfigureAwait(false);
                LogContent = logContent;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "");
                LogContent = ex.ToString();
            }

            IsBusy = false;
        }
        
        private string logContent;
        public string LogContent
        {
            get => logContent;
            set => SetProperty(ref logContent, value);
        }
        
        public IAsyncCommand ReloadLogCommand { get; }
        /// <summary>
        /// Command handler; the same as a non-first-time load with no parameters.
        /// </summary>
        public async Task OnReloadLogAsync()
        {
            await LoadDataAsync(false, null).ConfigureAwait(false);
        }
        public IAsyncCommand ClearLogFileCommand { get; }
        /// <summary>
        /// Clears the file and then reloads, so the page shows the file's new content. Errors are
        /// logged and not rethrown, and IsBusy ends false in either case.
        /// </summary>
        public async Task ClearLogFileAsync()
        {
            IsBusy = true;

            try
            {
                await logFileReader.ClearLogFileAsync().ConfigureAwait(false);
                Logger.Info("Log file cleared");
                await LoadDataAsync(false, null).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "");
            }
            IsBusy = false;
        }
        public IAsyncCommand SendLogMailCommand { get; }

        /// <summary>
        /// Unlike the other commands, failures here are logged and then rethrown to the caller.
        /// </summary>
        private async Task SendLogMail()
        {
            try
            {
                var message = new StringBuilder()
                    .AppendLine("Device Hardware: " + device.Manufacturer + " " + device.Model)
                    .AppendLine("Operating System:  " + Device.RuntimePlatform + " " + device.OperatingSystem)
                    .AppendLine()
                    .AppendLine()
                    .AppendLine(LogContent)
                    .ToString();

                // Android: the message goes as the mail body on the UI thread, and the method
                // returns without touching the file system.
                if (Device.RuntimePlatform.Equals("Android", StringComparison.Ordinal))
                {
                    ThreadHelper.InvokeOnUiThread(() =>
                    {
                        emailTask.SendEmail("logs@vendor.example", $"USP Log File ({DateTime.Now:G})", message);
                    });

                    return;
                }
               
                // Other platforms: the log is sent as an attachment stored at
                // LogFileFolder/logfile.txt under the database directory path.
                var systemRoot = databaseDirectoryProvider.GetDatabaseDirectoryPath();
                var directoryPath = Path.Combine(systemRoot, "LogFileFolder");
                var filename = "logfile.txt";
                var filePath = Path.Combine(directoryPath, filename);

                if (!fileSystemAccess.DirectoryExists(directoryPath))
                {
                    fileSystemAccess.CreateDirectory(directoryPath);
                }
                
                // Any earlier file is removed so the new one holds only this message.
                if (fileSystemAccess.FileExists(filePath))
                {
                    fileSystemAccess.DeleteFile(filePath);
                }

                try
                {
                    using (var streamWriter = fileSystemAccess.CreateFile(filePath))
                    {
                        // The message is written as UTF-8 bytes through the stream that CreateFile
                        // returns.
                        var bytes = Encoding.UTF8.GetBytes(message);
                        await streamWriter.WriteAsync(bytes, 0, bytes.Length).ConfigureAwait(false);

                        // The mail is composed on the UI thread with the file attached as
                        // text/plain.
                        ThreadHelper.InvokeOnUiThread(() =>
                        {
                            var messageBuilder = new EmailMessageBuilder();
                            messageBuilder.To("logs@vendor.example");
                            messageBuilder.Subject($"USP Log File ({DateTime.Now:G})");
                            messageBuilder.WithAttachment(filePath, "text/plain").Build();
                            emailTask.SendEmail(messageBuilder.Build());
                        });
                    }
                }
                finally
                {
                    // The file is deleted whether the write and send succeed or throw.
                    fileSystemAccess.DeleteFile(filePath);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to send log via email. " + Environment.NewLine + ex.Message);
                throw;
            }
        }
    }
}
