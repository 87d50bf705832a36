/*
 * Puts user dialogs in front of saving the current filter as a profile, renaming a profile and
 * deleting one. Reading, loading and clearing profiles, and the view mode and fully-defined state,
 * go straight to the filter profile service. Save and rename loop around a text prompt until a
 * name is stored or the user backs out. Each rejects empty names and asks before touching a
 * profile that already has the typed name. Every visible text is looked up by key in the
 * translation provider, and awaits use ConfigureAwait(false), so code after them may continue off
 * the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

using JetBrains.Annotations;

using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Mobile.Services
{
    /// <summary>
    /// The filter profile UI service.
    /// </summary>
    public class FilterProfileUiService : IFilterProfileUiService
    {
        /// <summary>
        /// The filter profile service.
        /// </summary>
        private readonly IFilterProfileService filterProfileService;

        /// <summary>
        /// The user dialog service.
        /// </summary>
        private readonly IUserDialogService userDialogService;

        /// <summary>
        /// The translation provider.
        /// </summary>
        private readonly ITranslationProvider translationProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterProfileUiService"/> class.
        /// </summary>
        /// <param name="filterProfileService">
        /// The filter profile service.
        /// </param>
        /// <param name="userDialogService">
        /// The user dialog service.
        /// </param>
        /// <param name="translationProvider">
        /// The translation provider.
        /// </param>
        public FilterProfileUiService(IFilterProfileService filterProfileService, IUserDialogService userDialogService, ITranslationProvider translationProvider)
        {
            // Each dependency passes through Guard.ArgumentNotNull with its parameter name before
            // any field is assigned.
            Guard.ArgumentNotNull(filterProfileService, nameof(filterProfileService));
            Guard.ArgumentNotNull(userDialogService, nameof(userDialogService));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));

            this.filterProfileService = filterProfileService;
            this.userDialogService = userDialogService;
            this.translationProvider = translationProvider;
        }

        /// <summary>
        /// Saves the current filter profile asynchronous.
        /// </summary>
        /// <returns>
        /// Returns a task with the save filter profile name result.
        /// </returns>
        public async Task<bool> SaveCurrentFilterProfileAsync()
        {
            // The first prompt is pre-filled with the current profile name; later rounds show
            // whatever the user typed last, which can be empty after an invalid entry.
            var filterProfileName = await this.filterProfileService.GetCurrentFilterProfileNameAsync().ConfigureAwait(false);
            var saveCanceled = false;
            var filterProfileSaved = false;

            // Two flags end the loop: Cancel sets saveCanceled, and a completed save sets
            // filterProfileSaved. An empty name or a declined overwrite sets neither, so the
            // prompt is shown again.
            while (!saveCanceled && !filterProfileSaved)
            {
                // No inputValidation is passed, so the prompt returns whatever text the user
                // entered, empty included.
                var promtResult = await this.userDialogService.PromptAsync(
                           this.translationProvider.GetApplicationTranslation("FilterProfiles_SaveDialog_Message"),
                           this.translationProvider.GetApplicationTranslation("FilterProfiles_SaveDialog_Title"),
                           this.translationProvider.GetApplicationTranslation("FilterProfiles_SaveDialog_Save"),
                           this.translationProvider.GetApplicationTranslation("FilterProfiles_SaveDialog_Cancel"),
                           text: filterProfileName).ConfigureAwait(false);

                // Ok is false when the prompt was dismissed with Cancel; that path ends the loop
                // and the method returns false.
                if (promtResult.Ok)
                {
                    filterProfileName = promtResult.Text;

                    // IsNullOrEmpty treats a null Text like an empty one; a name of only spaces is
                    // not caught here and goes on to the existence check.
                    if (string.IsNullOrEmpty(filterProfileName))
                    {
                        await this.userDialogService.AlertAsync(
                            this.translationProvider.GetApplicationTranslation("FilterProfiles_SaveAlertFilterNameInvalid_Message"),
                            this.translationProvider.GetApplicationTranslation("FilterProfiles_SaveAlertFilterNameInvalid_Title"),
                            this.translationProvider.GetApplicationTranslation("FilterProfiles_SaveAlertFilterNameInvalid_Confirm")).ConfigureAwait(false);
                    }
                    else
                    {
                        // The result carries both an Exists flag and the Id of the profile holding
                        // that name; the Id is used only on the overwrite path.
                        var filterNameExistsResult = await this.filterProfileService.FilterProfileNameExistsAsync(filterProfileName).ConfigureAwait(false);

                        if (filterNameExistsResult.Exists)
                        {
                            // The typed name fills the first format placeholder of the translated
                            // message, formatted with the invariant culture.
                            var overwriteSelected = await this.userDialogService.ConfirmAsync(
                                string.Format(CultureInfo.InvariantCulture, this.translationProvider.GetApplicationTranslation("FilterProfiles_SaveAlertFilterNameAlreadyExists_Message"), filterProfileName),
                                this.translationProvider.GetApplicationTranslation("FilterProfiles_SaveAlertFilterNameAlreadyExists_Title"),
                                this.translationProvider.GetApplicationTranslation("FilterProfiles_SaveAlertFilterNameAlreadyExists_Overwrite"),
                                this.translationProvider.GetApplicationTranslation("FilterProfiles_SaveAlertFilterNameAlreadyExists_Cancel")).ConfigureAwait(false);

                            // Declining leaves both flags false, so the loop prompts again with
                            // the same name for the user to edit.
                            if (overwriteSelected)
                            {
                                // The Id of the profile found by name is passed along with the
                                // name, so the existing profile is the target rather than a new
                                // one.
                                await this.filterProfileService.OverwriteExistingFilterProfileWithCurrentFilter(filterNameExistsResult.Id, filterProfileName).ConfigureAwait(false);
                                filterProfileSaved = true;
                            }
                        }
                        else
                        {
                            // No profile has this name, so the current filter is saved under it as
                            // a new profile.
                            await this.filterProfileService.SaveCurrentFilterProfileAsNewFilterProfileAsync(filterProfileName).ConfigureAwait(false);
                            filterProfileSaved = true;
                        }
                    }
                }
                else
                {
                    saveCanceled = true;
                }
            }

            // True only when one of the two save calls ran; false after Cancel.
            return filterProfileSaved;
        }

        /// <summary>
        /// Renames the filter profile.
        /// </summary>
        /// <param name="filterProfileId">
        /// The filter profile id.
        /// </param>
        /// <returns>
        /// Returns a task with the save filter profile name result.
        /// </returns>
        public async Task<bool> RenameFilterProfileAsync(int filterProfileId)
        {
            // originalFilterProfileName stays fixed for all comparisons, while filterProfileName
            // follows the latest typed text so that a repeated prompt shows it.
            var originalFilterProfileName = await this.filterProfileService.GetFilterProfileNameAsync(filterProfileId).ConfigureAwait(false);
            var filterProfileName = originalFilterProfileName;

            var saveCanceled = false;
            var filterProfileSaved = false;

            while (!saveCanceled && !filterProfileSaved)
            {
                // Declared inside the loop, but it captures only originalFilterProfileName, which
                // never changes, so every round validates against the same name.
                bool InputValidation(string c)
                {
                    // Input is invalid while its trimmed form equals the original name by ordinal,
                    // case-sensitive comparison. With an original name of Sales, typing Sales or '
                    // Sales ' is invalid, while sales is valid.
                    return !string.Equals(c.Trim(), originalFilterProfileName, StringComparison.Ordinal);
                }

                // The validator is handed to the dialog service, which in this program runs it
                // from the prompt's text-changed callback on each edit.
                var promtResult = await this.userDialogService.PromptAsync(
                           this.translationProvider.GetApplicationTranslation("FilterProfiles_RenameDialog_Message"),
                           this.translationProvider.GetApplicationTranslation("FilterProfiles_RenameDialog_Title"),
                           this.translationProvider.GetApplicationTranslation("FilterProfiles_RenameDialog_Rename"),
                           this.translationProvider.GetApplicationTranslation("FilterProfiles_RenameDialog_Cancel"),
                           text: filterProfileName,
                           inputValidation: InputValidation).ConfigureAwait(false);

                if (promtResult.Ok)
                {
                    filterProfileName = promtResult.Text;

                    // A name identical to the original is handled like Cancel: the loop ends and
                    // false is returned without any service call.
                    if (!string.Equals(filterProfileName, originalFilterProfileName, StringComparison.Ordinal))
                    {
                        // An empty or null Text shows an alert, and the prompt repeats pre-filled
                        // with that empty text.
                        if (string.IsNullOrEmpty(filterProfileName))
                        {
                            await this.userDialogService.AlertAsync(
                                this.translationProvider.GetApplicationTranslation("FilterProfiles_RenameAlertFilterNameInvalid_Message"),
                                this.translationProvider.GetApplicationTranslation("FilterProfiles_RenameAlertFilterNameInvalid_Title"),
                                this.translationProvider.GetApplicationTranslation("FilterProfiles_RenameAlertFilterNameInvalid_Confirm")).ConfigureAwait(false);
                        }
                        else
                        {
                            // Reached only for a non-empty name that differs from the original.
                            var filterNameExistsResult = await this.filterProfileService.FilterProfileNameExistsAsync(filterProfileName).ConfigureAwait(false);

                            if (filterNameExistsResult.Exists)
                            {
                                // Asks before a profile that already holds the new name is
                                // replaced; the name fills the translated message's first format
                                // placeholder.
                                var overwriteSelected = await this.userDialogService.ConfirmAsync(
                                    string.Format(CultureInfo.InvariantCulture, this.translationProvider.GetApplicationTranslation("FilterProfiles_RenameAlertFilterNameAlreadyExists_Message"), filterProfileName),
                                    this.translationProvider.GetApplicationTranslation("FilterProfiles_RenameAlertFilterNameAlreadyExists_Title"),
                                    this.translationProvider.GetApplicationTranslation("FilterProfiles_RenameAlertFilterNameAlreadyExists_Overwrite"),
                                    this.translationProvider.GetApplicationTranslation("FilterProfiles_RenameAlertFilterNameAlreadyExists_Cancel")).ConfigureAwait(false);

                                if (overwriteSelected)
                                {
                                    // Order matters: deleting the profile found by name is awaited
                                    // to completion before this profile is renamed to that same
                                    // name.
                                    await this.filterProfileService.DeleteFilterProfileAsyc(filterNameExistsResult.Id).ConfigureAwait(false);
                                    await this.filterProfileService.RenameFilterProfileAsync(filterProfileId, filterProfileName).ConfigureAwait(false);
                                    filterProfileSaved = true;
                                }
                            }
                            else
                            {
                                // The name is free, so only the profile given by filterProfileId
                                // is renamed.
                                await this.filterProfileService.RenameFilterProfileAsync(filterProfileId, filterProfileName).ConfigureAwait(false);
                                filterProfileSaved = true;
                            }
                        }
                    }
                    else
                    {
                        saveCanceled = true;
                    }
                }
                else
                {
                    saveCanceled = true;
                }
            }

            // True only when a rename call ran; false for Cancel or an unchanged name.
            return filterProfileSaved;
        }

        /// <summary>
        /// Clears the current filter profile asynchronous.
        /// </summary>
        /// <param name="exceptFilterTypes">
        /// The filter types which should not be taken from the filter profile container.
        /// </param>
        /// <returns>
        /// Returns the task object.
        /// </returns>
        public Task ClearCurrentFilterProfileAsync(IEnumerable<EFilterType> exceptFilterTypes)
        {
            // Only the argument is checked here; the collection of filter types to keep is handed
            // on as received.
            Guard.ArgumentNotNull(exceptFilterTypes, nameof(exceptFilterTypes));

            return this.filterProfileService.ClearCurrentFilterProfileAsync(exceptFilterTypes);
        }

        /// <summary>
        /// Gets the current filter name asynchronous.
        /// </summary>
        /// <returns>
        /// Returns a task with the current filter profile name.
        /// </returns>
        public Task<string> GetCurrentFilterProfileNameAsync()
        {
            // This method and the next two add no dialog and return the filter profile service's
            // task directly.
            return this.filterProfileService.GetCurrentFilterProfileNameAsync();
        }

        /// <summary>
        /// Gets the filter profiles async.
        /// </summary>
        /// <returns>
        /// Returns a task with a list of <see cref="FilterProfile"/>.
        /// </returns>
        public Task<IList<FilterProfile>> GetFilterProfilesAsync()
        {
            return this.filterProfileService.GetFilterProfilesAsync();
        }

        /// <summary>
        /// Loads the filter profile as active filter profile.
        /// </summary>
        /// <param name="filterProfileId">
        /// The filter profile id.
        /// </param>
        /// <returns>
        /// Returns a task.
        /// </returns>
        public Task LoadFilterProfileAsCurrentFilterProfileAsync(int filterProfileId)
        {
            return this.filterProfileService.LoadFilterProfileAsCurrentFilterProfileAsync(filterProfileId);
        }

        /// <summary>
        /// Deletes a filter profile asynchron.
        /// </summary>
        /// <param name="filterProfileId">
        /// The filter profile id.
        /// </param>
        /// <returns>
        /// Returns a task with the deletion result.
        /// </returns>
        public async Task<bool> DeleteFilterProfileAsyc(int filterProfileId)
        {
            // The name is read first so the confirmation message can show which profile will be
            // removed.
            var filterProfileName = await this.filterProfileService.GetFilterProfileNameAsync(filterProfileId).ConfigureAwait(false);
            var delete = await this.userDialogService.ConfirmAsync(
                             string.Format(
                                 CultureInfo.InvariantCulture,
                                 this.translationProvider.GetApplicationTranslation("FilterProfiles_DeleteDialog_Message"),
                                 filterProfileName),
                             this.translationProvider.GetApplicationTranslation("FilterProfiles_DeleteDialog_Title"),
                             this.translationProvider.GetApplicationTranslation("FilterProfiles_DeleteDialog_Delete"),
                             this.translationProvider.GetApplicationTranslation("FilterProfiles_DeleteDialog_Cancel")).ConfigureAwait(false);

            // The delete call is made only when the user confirms, so the returned answer also
            // says whether it was made.
            if (delete)
            {
                await this.filterProfileService.DeleteFilterProfileAsyc(filterProfileId).ConfigureAwait(false);
            }

            return delete;
        }

        /// <summary>
        /// These four methods await the filter profile service for the view mode and the
        /// fully-defined flag and pass its result through unchanged.
        /// </summary>
        public async Task SetCurrentFilterProfileViewModeAsync(EViewMode viewMode)
        {
            await filterProfileService.SetCurrentFilterProfileViewModeAsync(viewMode).ConfigureAwait(false);
        }

        public async Task<EViewMode> GetCurrentFilterProfileViewModeAsync()
        {
            return await filterProfileService.GetCurrentFilterProfileViewModeAsync().ConfigureAwait(false);
        }

        public async Task SetCurrentFilterProfileIsFullyDefinedAsync(bool isFullyDefined)
        {
            await filterProfileService.SetCurrentFilterProfileIsFullyDefinedAsync(isFullyDefined).ConfigureAwait(false);
        }

        public async Task<bool> GetCurrentFilterProfileIsFullyDefinedAsync()
        {
            return await filterProfileService.GetCurrentFilterProfileIsFullyDefinedAsync().ConfigureAwait(false);
        }
    }
}
