using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.Core.Utils {
	/// <summary>
	/// Class that is able to validate the consistency of repositories via file hashes
	/// </summary>
	/// <seealso cref="Brirefen.Statistics.Core.Contract.IRepositoryConsistencyValidator" />
	public class RepositoryConsistencyValidator : IRepositoryConsistencyValidator {
		private readonly IDataSyncRepository dataSyncRepository;
		private readonly ILogger logger;
		private readonly ITranslationRepository translationRepository;
		private readonly IIconRepository iconRepository;
		private readonly IDocumentRepository documentRepository;
		private readonly IStatisticsRepository statisticsRepository;
		private readonly IChartRepository chartRepository;

		/// <summary>
		/// Initializes a new instance of the <see cref="RepositoryConsistencyValidator"/> class.
		/// </summary>
		/// <param name="dataSyncRepository">The data sync repository.</param>
		/// <param name="loggerFactory">The logger factory.</param>
		/// <param name="translationRepository">The translation repository.</param>
		/// <param name="iconRepository">The icon repository.</param>
		/// <param name="documentRepository">The document repository.</param>
		/// <param name="statisticsRepository">The statistics repository.</param>
		/// <param name="chartRepository">The chart repository.</param>
		/// <exception cref="ArgumentNullException">
		/// dataSyncRepository
		/// or
		/// loggerFactory
		/// or
		/// translationRepository
		/// or
		/// iconRepository
		/// or
		/// documentRepository
		/// or
		/// statisticsRepository
		/// or
		/// chartRepository
		/// </exception>
		public RepositoryConsistencyValidator(IDataSyncRepository dataSyncRepository, ILoggerFactory loggerFactory,
			ITranslationRepository translationRepository, IIconRepository iconRepository, IDocumentRepository documentRepository,
			IStatisticsRepository statisticsRepository, IChartRepository chartRepository) {
			Guard.ArgumentNotNull(dataSyncRepository, nameof(dataSyncRepository));
			Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));
			Guard.ArgumentNotNull(translationRepository, nameof(translationRepository));
			Guard.ArgumentNotNull(iconRepository, nameof(iconRepository));
			Guard.ArgumentNotNull(documentRepository, nameof(documentRepository));
			Guard.ArgumentNotNull(statisticsRepository, nameof(statisticsRepository));
			Guard.ArgumentNotNull(chartRepository, nameof(chartRepository));

			// The logger is created for the runtime type, so a subclass logs under its own name.
			this.logger = loggerFactory.CreateLogger(this.GetType());

			this.dataSyncRepository = dataSyncRepository;
			this.translationRepository = translationRepository;
			this.iconRepository = iconRepository;
			this.documentRepository = documentRepository;
			this.statisticsRepository = statisticsRepository;
			this.chartRepository = chartRepository;
		}

		/// <summary>
		/// Validates the repositories in the current environment.
		/// </summary>
		/// <returns></returns>
		public async Task ValidateRepositoriesAsync() {

			// Each check is independent and awaited in turn, so several corrupt repositories lead
			// to several separate metadata updates. If one update throws, the remaining checks are
			// skipped.
			if (this.translationRepository.IsCorrupted) {
				this.logger.Info("The translation repository data are corrupt. Enforce download of data.");
				await this.dataSyncRepository.UpdateDataSyncMetadataAsync(
					(DataSyncMetadata c) => {
						// Clearing the timestamp to null is what makes the next synchronization
						// download this data again. The corrupt data itself is not touched here.
						c.LastTranslationSynchronization = null;
					}).ConfigureAwait(false);
			}

			if (this.iconRepository.IsCorrupted) {
				this.logger.Info("The icon repository data are corrupt. Enforce download of data.");
				await this.dataSyncRepository.UpdateDataSyncMetadataAsync(
					(DataSyncMetadata c) => {
						c.LastIconSynchronization = null;
					}).ConfigureAwait(false);
			}

			if (this.documentRepository.IsCorrupted) {
				this.logger.Info("The document repository data are corrupt. Enforce download of data.");
				await this.dataSyncRepository.UpdateDataSyncMetadataAsync(
					(DataSyncMetadata c) => {
						c.LastDocumentSynchronization = null;
					}).ConfigureAwait(false);
			}

			// Statistics and charts share one synchronization timestamp, so corruption in either
			// one forces a fresh download of both.
			if (this.statisticsRepository.IsCorrupted || this.chartRepository.IsCorrupted) {
				this.logger.Info("The statistics repository or chart repository data are corrupt. Enforce download of data.");
				await this.dataSyncRepository.UpdateDataSyncMetadataAsync(
					(DataSyncMetadata c) => {
						c.LastStatisticsSynchronization = null;
					}).ConfigureAwait(false);
			}
		}
	}
}
