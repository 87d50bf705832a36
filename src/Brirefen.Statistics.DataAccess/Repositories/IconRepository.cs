/*
 * Keeps icon entries in a lazily created JSON file storage and offers bulk upsert, full listing
 * and lookup by application and key. InitializeAsync clears the storage cache and reloads it, then
 * reports whether the data loaded without corruption. Updates read the whole stored list, drop the
 * entries matched by the incoming set, append the incoming entries and write the result back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.DataAccess.Extensions;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.DataAccess.Repositories
{
	public class IconRepository : IIconRepository
	{
		#region Members

		private readonly IJsonFileStorageFactory jsonFileStorageFactory;

		private IJsonFileStorage<IconEntry> jsonFileStorage;
		private IJsonFileStorage<IconEntry> JsonFileStorage
		{
			get
			{
				// Creates the storage once, on first access, and reuses it afterwards.
				this.jsonFileStorage = this.jsonFileStorage ?? this.jsonFileStorageFactory.CreateFileStorage<IconEntry>(false, int.MaxValue);
				return this.jsonFileStorage;
			}
		}

		#endregion Members

		#region Properties

		public bool IsCorrupted
		{
			get
			{
				return this.JsonFileStorage.IsCorrupted;
			}
		}

		#endregion Properties

		#region Constructors

		public IconRepository(IJsonFileStorageFactory jsonFileStorageFactory)
		{
			Guard.ArgumentNotNull(jsonFileStorageFactory, nameof(jsonFileStorageFactory));

			this.jsonFileStorageFactory = jsonFileStorageFactory;
		}

		#endregion Constructors

		#region Methods

		public async Task<bool> InitializeAsync()
		{
			await this.JsonFileStorage.ClearCache().ConfigureAwait(false);
			await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
			return !this.IsCorrupted;
		}

		#endregion Methods



		#region IIconRepository Members

		/// <summary>
		/// Creates or updates icon entries.
		/// </summary>
		public async Task<int> UpdateIconsAsync(IEnumerable<IconEntry> icons)
		{
			Guard.ArgumentNotNull(icons, nameof(icons));

			// An empty input skips both the read and the write, and the method returns 0.
			if (icons.Any())
			{
				// Stored entries matched by ContainsIconEntry are left out, so each incoming entry
				// replaces its stored match instead of adding a duplicate. The icons sequence is
				// enumerated again for every stored entry, so a lazy sequence is evaluated more
				// than once.
				var iconsChanged = (await this.JsonFileStorage.GetAsync().ConfigureAwait(false))
					.Where(d => !icons.ContainsIconEntry(d))
					.ToList();

				iconsChanged.AddRange(icons);

				await this.JsonFileStorage.SetAsync(iconsChanged).ConfigureAwait(false);
			}

			// Returns the number of entries passed in, not the number that were new or replaced.
			return icons.Count();
		}

		/// <summary>
		/// Gets all icons.
		/// </summary>
		public async Task<IList<IconEntry>> GetAllIconsAsync()
		{
			return await this.JsonFileStorage.GetAsync().ConfigureAwait(false);
		}

		/// <summary>
		/// Gets a icon.
		/// </summary>
		public async Task<Maybe<IconEntry>> GetIconEntryAsync(string applicationId, string key)
		{
			Guard.ArgumentNotNullOrEmpty(applicationId, nameof(applicationId));
			Guard.ArgumentNotNullOrEmpty(key, nameof(key));

			// Both ApplicationId and Key must match by ordinal comparison. The first match is
			// returned, wrapped as Maybe.None when nothing matches.
			var iconEntry = (await this.JsonFileStorage.GetAsync().ConfigureAwait(false))
				.Where(d => string.Equals(d.ApplicationId, applicationId, System.StringComparison.Ordinal))
				.Where(d => string.Equals(d.Key, key, System.StringComparison.Ordinal))
				.FirstOrDefault();
			return iconEntry == null ? Maybe<IconEntry>.None : Maybe<IconEntry>.From(iconEntry);
		}

		#endregion IIconRepository Members
	}
}
