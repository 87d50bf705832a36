/*
 * Edits a raw-material blend filter: a list of up to two blend partners, each with a material,
 * process type, fineness and percentage. LoadDataAsync first applies any selection returned from
 * the list selector page, then builds the partners from the stored filter or from a single
 * unspecified partner at 100. It then repeatedly narrows each partner's choices against
 * specifications from the filter value provider, saving after every pass that changes something.
 * Each partner's commands open the shared list selector with the partner's index as the item id,
 * so the returned choice can be written back to the right partner. Every add, delete, ratio edit
 * or selection is written back through SaveFilterAsync, which removes the filter entirely when
 * only one empty partner is left.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Prism.Mvvm;
using Prism.Navigation;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Mobile.Extensions;
using Brirefen.Statistics.Mobile.Helpers;
using Brirefen.Statistics.Mobile.NavigationParameter;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Mobile.ViewModels.Level2
{
	public class BlendFilterControlViewModel : BindableBase, IFilterControlViewModel, ILoadable
	{
		/// <summary>
		/// Marks a min or max ratio that could not be worked out; UpdateBlendsAsync checks for it
		/// so an unknown range never fixes the ratio.
		/// </summary>
		private const int UnknownBlendRatio = -1;
		/// <summary>
		/// These tags are attached to the selector list items and come back in
		/// GenericListItemViewModel.Type, so HandleSelectionAsync knows which partner property the
		/// returned item sets.
		/// </summary>
		private const string MaterialSelectionType = "Blend-Material";
		private const string ProcessTypeSelectionType = "Blend-ProcessType";
		private const string FinenessSelectionType = "Blend-Fineness";
		/// <summary>
		/// Upper bound on Blends.Count, checked only when computing CanAddBlend.
		/// </summary>
		private const int MaxNumberOfBlendPartners = 2;
		private readonly IFilterValueProvider filterValueProvider;
		private readonly IFilterService filterService;
		private readonly ITranslationProvider translationProvider;
		private readonly INavigationService navigationService;
		private readonly IUserSettingsService userSettingsService;
		private readonly IMetrics metrics;
		private ObservableCollection<BlendViewModel> blends;
		private string title;
		private TexUnit unitSettingFiberFineness;
		private bool canAddBlend;

		public BlendFilterControlViewModel(IFilterValueProvider filterValueProvider, IFilterService filterService, ITranslationProvider translationProvider,
			INavigationService navigationService, IUserSettingsService userSettingsService, IMetrics metrics)
		{
			Guard.ArgumentNotNull(filterValueProvider, nameof(filterValueProvider));
			Guard.ArgumentNotNull(filterService, nameof(filterService));
			Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
			Guard.ArgumentNotNull(navigationService, nameof(navigationService));
			Guard.ArgumentNotNull(userSettingsService, nameof(userSettingsService));
			Guard.ArgumentNotNull(metrics, nameof(metrics));

            this.filterValueProvider = filterValueProvider;
			this.filterService = filterService;
			this.translationProvider = translationProvider;
			this.navigationService = navigationService;
			this.userSettingsService = userSettingsService;
			this.metrics = metrics;
		}

		public event EventHandler<EventArgs> FilterChanged;

		public EFilterType FilterType => EFilterType.RawMaterialBlendRatio;

        public bool HasFilterValues => true;

		/// <summary>
		/// Needs every partner to report IsFullyQualified; with an empty collection All returns
		/// true.
		/// </summary>
		public bool IsFilterSetAndFullyQualified => Blends.All(c => c.IsFullyQualified);

		public string Title
		{
			get { return title; }
			private set { SetProperty(ref title, value); }
		}

		public ObservableCollection<BlendViewModel> Blends
		{
			get { return blends; }
			private set { SetProperty(ref blends, value); }
		}

		public bool CanAddBlend
		{
			get { return canAddBlend; }
			private set { SetProperty(ref canAddBlend, value); }
		}

		/// <summary>
		/// A new command wrapping AddBlendAsync is created each time this property is read.
		/// </summary>
		public IAsyncCommand AddBlendCommand => new AsyncCommand(AddBlendAsync);

		/// <summary>
		/// The unit setting must be read before any FinenessViewModel is built, because the
		/// fineness view models created here and in the helpers take unitSettingFiberFineness.
		/// </summary>
		public async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
		{
			Title = translationProvider.GetFilterNameByType(FilterType);

			var unitSettings = await userSettingsService.GetUnitSettingsAsync().ConfigureAwait(false);
			unitSettingFiberFineness = unitSettings.UnitSettingFiberFineness;

			// The returned selection is applied and saved before the filter is reloaded, so the
			// reload below already contains the user's choice instead of overwriting it.
			if (parameters.GetNavigationMode() == NavigationMode.Back)
			{
				var selectedGenericListItemViewModel = parameters.GetSelectedGenericListItemViewModel();
				if (selectedGenericListItemViewModel != null)
				{
					await HandleSelectionAsync(selectedGenericListItemViewModel).ConfigureAwait(false);
				}
			}

			var blendFilter = await filterService.GetMaterialBlendFilterAsync(EFilterType.RawMaterialBlendRatio).ConfigureAwait(false);
			if (blendFilter != null)
			{
				var blendViewModels = await CreateBlendViewModelsFromFilterAsync(blendFilter).ConfigureAwait(false);
				// On first load the collection is assigned; on later loads both lists go to
				// ObservableCollectionUpdater keyed by Id, with CopyTo as the copy step, so the
				// bound collection object is kept.
				if (Blends == null)
				{
					Blends = blendViewModels;
				}
				else
				{
					ObservableCollectionUpdater.UpdateCollection(Blends, blendViewModels, c => c.Id,
						null, (source, target) => source.CopyTo(target));
				}
            }
			else
			{
				// No stored filter: the fallback is one unspecified partner at 100, and the
				// existing collection is only touched when it is not already exactly that one
				// equal partner.
				var initialBlends = CreateInitialBlend();
                if (Blends == null)
				{
					Blends = initialBlends;
				}
				else if (Blends.Count != 1 || !Blends.Single().IsEquals(initialBlends.Single()))
				{
					ObservableCollectionUpdater.UpdateCollection(Blends, initialBlends, c => c.Id,
						null, (source, target) => source.CopyTo(target));
				}

				// Persists the fallback so the value provider and the update passes below see a
				// stored filter.
				await SaveFilterAsync().ConfigureAwait(false);
			}

			// Each pass can change a selection, which changes the specifications the next pass
			// queries, so passes repeat until one reports no change; saving before the next pass
			// makes it work on the updated filter.
			var filterHasChanged = true;
			while (filterHasChanged)
			{
				filterHasChanged = await UpdateBlendsAsync().ConfigureAwait(false);
				if (filterHasChanged)
				{
					await SaveFilterAsync().ConfigureAwait(false);
                }
			}

			// Adding is allowed only below two partners and when some partner can go below 100
			// percent; a partner whose minimum is 100 blocks it, while an unknown minimum of -1
			// counts as below 100.
			CanAddBlend = Blends.Count < MaxNumberOfBlendPartners && Blends.Any(c => c.MinBlendRatio < 100);
		}

		/// <summary>
		/// Maps each stored item back to a view model. The material must match exactly one
		/// specification by ordinal text, since Single throws on zero or several matches; the
		/// process type takes the first match across all specifications and throws if none exists.
		/// The ratio is only editable when more than one item is stored.
		/// </summary>
		private async Task<ObservableCollection<BlendViewModel>> CreateBlendViewModelsFromFilterAsync(MaterialBlendFilter blendFilter)
		{
			var blendViewModels = new ObservableCollection<BlendViewModel>();

			var rawMaterialFilterSpecs = await filterValueProvider.GetRawMaterialFilterSpecificationsAsync(new List<EFilterType>
			{
				EFilterType.RawMaterialBlendRatio, EFilterType.RawMaterialBlendClearerCutterSelection, EFilterType.RawMaterialBlendVelmetroSensorSelection
			}, null).ConfigureAwait(false);

			foreach (var blend in blendFilter.MaterialBlends)
			{
				var id = blend.Id;
                var material = blend.YarnMaterial != null
					? rawMaterialFilterSpecs.Single(c => string.Equals(c.YarnMaterial.OriginalText, blend.YarnMaterial, StringComparison.Ordinal)).YarnMaterial.ToViewModel()
					: GetDefaultMaterial();
				var blendRatio = blend.BlendPercentage;
				var processType = blend.RawMaterialProcessType != null
					? rawMaterialFilterSpecs.SelectMany(c => c.ProcessTypes).First(c => string.Equals(c.OriginalText, blend.RawMaterialProcessType, StringComparison.Ordinal)).ToViewModel()
                    : GetDefaultProcessType();
				// A stored decitex value becomes a Tex; no stored value gives a fineness with a
				// null value and the stored operator.
				var fineness = new FinenessViewModel(translationProvider, unitSettingFiberFineness,
					blend.FinenessDtex.HasValue ? Tex.FromDecitex(blend.FinenessDtex.Value) : (Tex?)null,
					blend.Operator);

				var blendViewModel = new BlendViewModel
				{
					Id = id,
					Material = material,
					BlendRatio = blendRatio,
					ProcessType = processType,
					Fineness = fineness,
					CanEditBlendRatio = blendFilter.MaterialBlends.GetCount() > 1
				};
				AddBlendViewModelCommands(blendViewModel);

				blendViewModels.Add(blendViewModel);
			}

			return blendViewModels;
		}

		/// <summary>
		/// One partner with unspecified material, process type and fineness, its ratio set to 100
		/// through SetBlendRatioInternal.
		/// </summary>
		private ObservableCollection<BlendViewModel> CreateInitialBlend()
		{
			var initialBlends = new ObservableCollection<BlendViewModel>();
			var initialBlend = CreateInitialBlendViewModel();
			initialBlend.SetBlendRatioInternal(100);
			initialBlends.Add(initialBlend);
			return initialBlends;
		}

		/// <summary>
		/// For every partner, reloads the option lists and ratio range, then reconciles each
		/// selection: a single option is auto-selected, no options resets to the default, and a
		/// selection missing from several options also resets. Returns true if any selection or the
		/// ratio changed. The range is computed from the material as it stood before this pass, so
		/// a material change here only reaches the range on the next pass.
		/// </summary>
		private async Task<bool> UpdateBlendsAsync()
		{
			var filterHasChanged = false;
			foreach (var blendViewModel in Blends)
			{
				blendViewModel.Materials = await GetMaterialsAsync(blendViewModel).ConfigureAwait(false);
				blendViewModel.ProcessTypes = await GetProcessTypesAsync(blendViewModel).ConfigureAwait(false);
				blendViewModel.Finenesses = await GetFinenessesAsync(blendViewModel).ConfigureAwait(false);
				blendViewModel.MinBlendRatio = await GetMinBlendRatioAsync(blendViewModel).ConfigureAwait(false);
				blendViewModel.MaxBlendRatio = await GetMaxBlendRatioAsync(blendViewModel).ConfigureAwait(false);

				// Exactly one allowed material: it is taken, and a change is reported only when
				// its text differs from the current one.
				if (blendViewModel.Materials.Count == 1)
				{
					var material = blendViewModel.Materials.Single();
					filterHasChanged |= !string.Equals(material.OriginalText, blendViewModel.Material.OriginalText, StringComparison.Ordinal);
					blendViewModel.Material = material;
				}
				else if (blendViewModel.Materials.Count == 0)
				{
					var originalMaterial = blendViewModel.Material;
					blendViewModel.Material = GetDefaultMaterial();
					filterHasChanged |= !string.Equals(originalMaterial.OriginalText, blendViewModel.Material.OriginalText, StringComparison.Ordinal);
				}
				else if (blendViewModel.Material.OriginalText != null && blendViewModel.Materials.All(c => !string.Equals(c.OriginalText, blendViewModel.Material.OriginalText, StringComparison.Ordinal)))
				{
					blendViewModel.Material = GetDefaultMaterial();
					filterHasChanged = true;
				}

				// Process types follow the same three cases as materials.
				if (blendViewModel.ProcessTypes.Count == 1)
				{
					var processType = blendViewModel.ProcessTypes.Single();
					filterHasChanged |= !string.Equals(processType.OriginalText, blendViewModel.ProcessType.OriginalText, StringComparison.Ordinal);
					blendViewModel.ProcessType = processType;
				}
				else if (blendViewModel.ProcessTypes.Count == 0)
				{
					var originalProcessType = blendViewModel.ProcessType;
					blendViewModel.ProcessType = GetDefaultProcessType();
					filterHasChanged |= !string.Equals(originalProcessType.OriginalText, blendViewModel.ProcessType.OriginalText, StringComparison.Ordinal);
				}
				else if (blendViewModel.ProcessType.OriginalText != null && blendViewModel.ProcessTypes.All(c => !string.Equals(c.OriginalText, blendViewModel.ProcessType.OriginalText, StringComparison.Ordinal)))
				{
					blendViewModel.ProcessType = GetDefaultProcessType();
					filterHasChanged = true;
				}

				// Fineness options are compared by both value and operator.
				if (blendViewModel.Finenesses.Count == 1)
				{
					var fineness = blendViewModel.Finenesses.Single();
					filterHasChanged |= fineness.Value != blendViewModel.Fineness.Value || fineness.Operator != blendViewModel.Fineness.Operator;
					blendViewModel.Fineness = fineness;
				}
				else if (blendViewModel.Finenesses.Count == 0)
				{
					var originalFineness = blendViewModel.Fineness;
					blendViewModel.Fineness = GetDefaultFinenessViewModel();
					filterHasChanged |= originalFineness.Value != blendViewModel.Fineness.Value || originalFineness.Operator != blendViewModel.Fineness.Operator;
				}
				else if (blendViewModel.Fineness.Operator != ECoreOperator.Undefined && blendViewModel.Finenesses.All(c => c.Operator != blendViewModel.Fineness.Operator))
				{
					blendViewModel.Fineness = GetDefaultFinenessViewModel();
					filterHasChanged = true;
				}

				// A known range with equal ends fixes the ratio, for example min 100 and max 100
				// forces BlendRatio to 100 and flags a change if it was 60.
				if (blendViewModel.MinBlendRatio != UnknownBlendRatio && blendViewModel.MinBlendRatio == blendViewModel.MaxBlendRatio)
				{
					filterHasChanged |= blendViewModel.BlendRatio != blendViewModel.MinBlendRatio;
					blendViewModel.BlendRatio = blendViewModel.MinBlendRatio;
				}
			}

			return filterHasChanged;
		}

		/// <summary>
		/// Without a chosen material, returns the smallest MaterialPercentageMin among
		/// specifications whose material no other partner uses, or -1 if none remain; for example
		/// minimums 20 and 50 give 20. With a material, returns the matching specification's
		/// minimum, or -1 when there is no match. SingleOrDefault throws if two specifications
		/// share the material text.
		/// </summary>
		private async Task<int> GetMinBlendRatioAsync(BlendViewModel blendViewModel)
		{
			var rawMaterialFilterSpecs = await filterValueProvider.GetRawMaterialFilterSpecificationsAsync(new List<EFilterType>
			{
				EFilterType.RawMaterialBlendClearerCutterSelection, EFilterType.RawMaterialBlendVelmetroSensorSelection
			}, new RawMaterialFilterSpecificationFilter
			{
				Id = blendViewModel.Id,
				IgnoreAllBlendRatios = true
			}).ConfigureAwait(false);

			if (!blendViewModel.IsMaterialDefined)
			{
				var minBlendRatio = UnknownBlendRatio;
				if (rawMaterialFilterSpecs.Any())
				{
					var alreadyUsedMaterials = GetAlreadyUsedMaterialsExceptCurrent(blendViewModel);
					minBlendRatio = rawMaterialFilterSpecs.Where(c => !alreadyUsedMaterials.Contains(c.YarnMaterial.OriginalText)).Select(c => c.MaterialPercentageMin).DefaultIfEmpty(UnknownBlendRatio).Min();
				}

				return minBlendRatio;
			}

			var selectedSpecification = rawMaterialFilterSpecs.SingleOrDefault(c => string.Equals(c.YarnMaterial.OriginalText, blendViewModel.Material.OriginalText, StringComparison.Ordinal));
			if (selectedSpecification != null)
			{
				return selectedSpecification.MaterialPercentageMin;
			}

			return UnknownBlendRatio;
		}

		/// <summary>
		/// Mirrors GetMinBlendRatioAsync but takes the largest MaterialPercentageMax; for example
		/// maximums 60 and 100 give 100.
		/// </summary>
		private async Task<int> GetMaxBlendRatioAsync(BlendViewModel blendViewModel)
		{
			var rawMaterialFilterSpecs = await filterValueProvider.GetRawMaterialFilterSpecificationsAsync(new List<EFilterType>
			{
				EFilterType.RawMaterialBlendClearerCutterSelection, EFilterType.RawMaterialBlendVelmetroSensorSelection
			}, new RawMaterialFilterSpecificationFilter
			{
				Id = blendViewModel.Id,
				IgnoreAllBlendRatios = true
			}).ConfigureAwait(false);

			if (!blendViewModel.IsMaterialDefined)
			{
				var maxBlendRatio = UnknownBlendRatio;
				if (rawMaterialFilterSpecs.Any())
				{
					var alreadyUsedMaterials = GetAlreadyUsedMaterialsExceptCurrent(blendViewModel);
					maxBlendRatio = rawMaterialFilterSpecs.Where(c => !alreadyUsedMaterials.Contains(c.YarnMaterial.OriginalText)).Select(c => c.MaterialPercentageMax).DefaultIfEmpty(UnknownBlendRatio).Max();
				}

				return maxBlendRatio;
			}

			var selectedSpecification = rawMaterialFilterSpecs.SingleOrDefault(c => string.Equals(c.YarnMaterial.OriginalText, blendViewModel.Material.OriginalText, StringComparison.Ordinal));
			if (selectedSpecification != null)
			{
				return selectedSpecification.MaterialPercentageMax;
			}

			return UnknownBlendRatio;
		}

		/// <summary>
		/// Materials already picked by other partners are dropped so two partners cannot share one
		/// material. The "not specified" entry is put in front only when more than one real option
		/// remains, so a single option stays a one-item list and gets auto-selected in
		/// UpdateBlendsAsync.
		/// </summary>
		private async Task<IList<TranslatedItemWithIconViewModel>> GetMaterialsAsync(BlendViewModel blendViewModel)
		{
			var rawMaterialFilterSpecs = await filterValueProvider.GetRawMaterialFilterSpecificationsAsync(new List<EFilterType>
			{
				EFilterType.RawMaterialBlendClearerCutterSelection, EFilterType.RawMaterialBlendVelmetroSensorSelection
			}, new RawMaterialFilterSpecificationFilter
			{
				Id = blendViewModel.Id,
				IgnoreMaterialType = true,
				IgnoreAllFinenesses = true,
				IgnoreAllProcessTypes = true,
				IgnoreAllBlendRatios = true,
				EnsureBlendPartnerCount = true
			}).ConfigureAwait(false);

			var alreadyUsedMaterials = GetAlreadyUsedMaterialsExceptCurrent(blendViewModel);

			var materials = rawMaterialFilterSpecs.Select(c => c.YarnMaterial)
				.Where(c => !alreadyUsedMaterials.Contains(c.OriginalText))
				.Select(c => c.ToViewModel()).ToList();
			if (materials.Count > 1)
			{
				materials = materials.Prepend(GetDefaultMaterial()).ToList();
			}

			return materials;
		}

		/// <summary>
		/// Without a chosen material, offers the distinct process types of every specification;
		/// with one, only those of the matching specification, or none if it has no match.
		/// </summary>
		private async Task<IList<TranslatedItemWithIconViewModel>> GetProcessTypesAsync(BlendViewModel blendViewModel)
		{
			var rawMaterialFilterSpecs = await filterValueProvider.GetRawMaterialFilterSpecificationsAsync(new List<EFilterType>
			{
				EFilterType.RawMaterialBlendClearerCutterSelection, EFilterType.RawMaterialBlendVelmetroSensorSelection
			}, new RawMaterialFilterSpecificationFilter
			{
				Id = blendViewModel.Id,
				IgnoreAllBlendRatios = true,
				IgnoreAllProcessTypes = true,
				IgnoreAllFinenesses = true,
				EnsureBlendPartnerCount = true
			}).ConfigureAwait(false);

			List<TranslatedItemWithIconViewModel> processTypes = new List<TranslatedItemWithIconViewModel>();
			// Distinct here uses the default equality of the process type objects, before they are
			// turned into view models.
			if (!blendViewModel.IsMaterialDefined)
			{
				processTypes = rawMaterialFilterSpecs
					.SelectMany(c => c.ProcessTypes)
					.Distinct()
					.Select(c => c.ToViewModel()).ToList();
			}
			else
			{
				var selectedSpecification = rawMaterialFilterSpecs.SingleOrDefault(c => string.Equals(c.YarnMaterial.OriginalText, blendViewModel.Material.OriginalText, StringComparison.Ordinal));
				if (selectedSpecification != null)
				{
					processTypes = selectedSpecification.ProcessTypes.Select(c => c.ToViewModel()).ToList();
                }
			}

			if (processTypes.Count > 1)
			{
				processTypes = processTypes.Prepend(GetDefaultProcessType()).ToList();
			}

			return processTypes;
		}

		/// <summary>
		/// Fineness candidates come from all specifications when no material is chosen, otherwise
		/// from the matching one, and an empty list if there is no match; they are then grouped by
		/// CreateFinenessViewModels.
		/// </summary>
		private async Task<IList<FinenessViewModel>> GetFinenessesAsync(BlendViewModel blendViewModel)
		{
			var rawMaterialFilterSpecs = await filterValueProvider.GetRawMaterialFilterSpecificationsAsync(new List<EFilterType>
			{
				EFilterType.RawMaterialBlendClearerCutterSelection, EFilterType.RawMaterialBlendVelmetroSensorSelection
			}, new RawMaterialFilterSpecificationFilter
			{
				Id = blendViewModel.Id,
				IgnoreAllBlendRatios = true,
				IgnoreAllProcessTypes = true,
				IgnoreAllFinenesses = true,
				EnsureBlendPartnerCount = true
			}).ConfigureAwait(false);

			IEnumerable<Tex?> finenesses;
			if (!blendViewModel.IsMaterialDefined)
			{
				finenesses = rawMaterialFilterSpecs.SelectMany(c => c.Finenesses).Distinct().ToList();
			}
			else
			{
				var selectedSpecification = rawMaterialFilterSpecs.SingleOrDefault(c => string.Equals(c.YarnMaterial.OriginalText, blendViewModel.Material.OriginalText, StringComparison.Ordinal));
				if (selectedSpecification != null)
				{
					finenesses = selectedSpecification.Finenesses;
				}
				else
				{
					finenesses = new List<Tex?>();
				}
			}

			return CreateFinenessViewModels(finenesses);
		}

		/// <summary>
		/// List.Remove takes out only the first equal entry, so if two partners share the same
		/// text, for example both unspecified, one copy stays in the list.
		/// </summary>
		private IList<string> GetAlreadyUsedMaterialsExceptCurrent(BlendViewModel blendViewModel)
		{
			var alreadyUsedMaterials = Blends.Select(c => c.Material.OriginalText).ToList();
			alreadyUsedMaterials.Remove(blendViewModel.Material.OriginalText);
			return alreadyUsedMaterials;
		}

		/// <summary>
		/// Each new partner gets a fresh Guid, which is the key later used to merge collections and
		/// to filter specifications, and starts with no ratio.
		/// </summary>
		private BlendViewModel CreateInitialBlendViewModel()
		{
			var blendViewModel = new BlendViewModel
			{
				Id = Guid.NewGuid(),
				Material = GetDefaultMaterial(),
				ProcessType = GetDefaultProcessType(),
				Fineness = GetDefaultFinenessViewModel(),
				BlendRatio = null
			};
			AddBlendViewModelCommands(blendViewModel);

			return blendViewModel;
		}

		/// <summary>
		/// The commands capture this instance; its position is looked up with IndexOf only when a
		/// selector opens, so removing another partner first does not break them.
		/// </summary>
		private void AddBlendViewModelCommands(BlendViewModel blendViewModel)
		{
			blendViewModel.NavigateToMaterialSelectorCommand = new AsyncCommand(() => NavigateToMaterialSelectorAsync(blendViewModel));
			blendViewModel.NavigateToFinenessSelectorCommand = new AsyncCommand(() => NavigateToFinenessSelectorAsync(blendViewModel));
			blendViewModel.NavigateToProcessTypeSelectorCommand = new AsyncCommand(() => NavigateToProcessTypeSelectorAsync(blendViewModel));
			blendViewModel.DeleteBlendCommand = new AsyncCommand(() => DeleteBlendAsync(blendViewModel));
			blendViewModel.OnBlendRatioChanged = OnBlendRatioChanged;
        }

		/// <summary>
		/// Groups the candidate finenesses into at most two options around 1 dtex: at most 1, and
		/// above 1. For example 0.8 and 1.3 dtex give both options plus the default in front, three
		/// entries; a lone 1.3 gives just the "greater than" option. Null values are ignored.
		/// </summary>
		private IList<FinenessViewModel> CreateFinenessViewModels(IEnumerable<Tex?> finenesses)
		{
			var finenesseViewModels = new List<FinenessViewModel>();
			if (finenesses.Any(f => f != null && f.Value.Decitex <= 1))
			{
				finenesseViewModels.Add(new FinenessViewModel(translationProvider, unitSettingFiberFineness, Tex.FromDecitex(1), ECoreOperator.LessThanOrEqual));
			}

			if (finenesses.Any(f => f != null && f.Value.Decitex > 1))
			{
				finenesseViewModels.Add(new FinenessViewModel(translationProvider, unitSettingFiberFineness, Tex.FromDecitex(1), ECoreOperator.GreaterThan));
			}

			if (finenesseViewModels.Count > 1)
			{
				finenesseViewModels = finenesseViewModels.Prepend(GetDefaultFinenessViewModel()).ToList();
			}

			return finenesseViewModels;
		}

		/// <summary>
		/// The default fineness has no value and an Undefined operator, which NoFilterIsSet treats
		/// as unspecified.
		/// </summary>
		private FinenessViewModel GetDefaultFinenessViewModel()
		{
			return new FinenessViewModel(translationProvider, unitSettingFiberFineness, null, ECoreOperator.Undefined);
		}

		/// <summary>
		/// Material and process type defaults use the same translation key, and a new instance is
		/// built on every call.
		/// </summary>
		private TranslatedItemWithIconViewModel GetDefaultMaterial()
		{
			return new TranslatedItemWithIconViewModel
			{
				TranslatedText = translationProvider.GetApplicationTranslation("Filter_RawMaterialBlend_NotSpecified")
			};
		}

		private TranslatedItemWithIconViewModel GetDefaultProcessType()
		{
			return new TranslatedItemWithIconViewModel
			{
				TranslatedText = translationProvider.GetApplicationTranslation("Filter_RawMaterialBlend_NotSpecified")
			};
		}

		/// <summary>
		/// The selected item's Id is the partner's index, written as invariant text by the Navigate
		/// methods, so it still has to point at the same partner when the page returns. An unknown
		/// Type throws ArgumentException. Fineness items carry the view model itself, while the
		/// other two carry a DTO that is turned into a view model.
		/// </summary>
		private async Task HandleSelectionAsync(GenericListItemViewModel selectedListItemViewModel)
		{
			var blendIndex = int.Parse(selectedListItemViewModel.Id, CultureInfo.InvariantCulture);
			var blendViewModel = Blends[blendIndex];
			switch (selectedListItemViewModel.Type)
			{
				case MaterialSelectionType:
					blendViewModel.Material = ((TranslatedItemWithIcon)selectedListItemViewModel.Dto).ToViewModel();
					break;

				case ProcessTypeSelectionType:
					blendViewModel.ProcessType = ((TranslatedItemWithIcon)selectedListItemViewModel.Dto).ToViewModel();
					break;

				case FinenessSelectionType:
					blendViewModel.Fineness = ((FinenessViewModel)selectedListItemViewModel.Dto);
					break;

				default:
					throw new ArgumentException("Type is not defined.");
			}

			await SaveFilterAsync().ConfigureAwait(false);
        }

		/// <summary>
		/// Either removes the filter or writes all partners; metrics are tracked only when a filter
		/// is written.
		/// </summary>
		private async Task SaveFilterAsync()
		{
			if (NoFilterIsSet())
			{
				await filterService.RemoveFilterAsync(FilterType).ConfigureAwait(false);
            }
			else
			{
				var blendFilter = new MaterialBlendFilter
				{
					MaterialBlends = Blends.Select(c => new MaterialBlendFilterItem
					{
						Id = c.Id,
						BlendPercentage = c.BlendRatio,
						YarnMaterial = c.Material.OriginalText,
						FinenessDtex = c.Fineness.Value?.Decitex,
						Operator = c.Fineness.Operator,
						RawMaterialProcessType = c.ProcessType.OriginalText
					}).ToList()
				};

				metrics.TrackSelectedMaterialBlendEvent(blendFilter.MaterialBlends);

				await filterService.SetMaterialBlendFilterAsync(EFilterType.RawMaterialBlendRatio, blendFilter).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Two or more partners always count as a set filter. A single partner counts as unset only
		/// when material and process type have no text, the ratio is null and the fineness operator
		/// is Undefined. Single throws if Blends is empty, so at least one partner must exist.
		/// </summary>
		private bool NoFilterIsSet()
		{
			if (Blends.Count > 1)
			{
				return false;
			}

			var blend = Blends.Single();
			return blend.Material.OriginalText == null && blend.BlendRatio == null && blend.ProcessType.OriginalText == null && blend.Fineness.Operator == ECoreOperator.Undefined;
		}

		/// <summary>
		/// The three selector methods differ only in which list, current value and selection tag
		/// they pass to the same selector page.
		/// </summary>
		private async Task NavigateToMaterialSelectorAsync(BlendViewModel blendViewModel)
		{
			var title = translationProvider.GetApplicationTranslation("Filter_RawMaterialBlendRatio");
			var materials = blendViewModel.Materials.Select(c => c.ToDto());
			var selectedMaterialText = blendViewModel.Material.ToDto();
			var id = Blends.IndexOf(blendViewModel).ToString(CultureInfo.InvariantCulture);
			var genericListItemViewModels = materials.ToGenericListItemViewModels(selectedMaterialText, id, MaterialSelectionType);
			var navigationParameters = GenericListSelectorNavigationParameter.ToNavigationParameter(title, genericListItemViewModels);
			await navigationService.NavigateWithoutAnimationAsync("GenericListSelectorPage", navigationParameters).ConfigureAwait(false);
		}

		private async Task NavigateToFinenessSelectorAsync(BlendViewModel blendViewModel)
		{
			var title = translationProvider.GetApplicationTranslation("Filter_RawMaterialBlendRatio");
			var id = Blends.IndexOf(blendViewModel).ToString(CultureInfo.InvariantCulture);
			var genericListItemViewModels = blendViewModel.Finenesses.ToGenericListItemViewModels(blendViewModel.Fineness, id, FinenessSelectionType);
			var navigationParameters = GenericListSelectorNavigationParameter.ToNavigationParameter(title, genericListItemViewModels);
			await navigationService.NavigateWithoutAnimationAsync("GenericListSelectorPage", navigationParameters).ConfigureAwait(false);
		}

		private async Task NavigateToProcessTypeSelectorAsync(BlendViewModel blendViewModel)
		{
			var title = translationProvider.GetApplicationTranslation("Filter_RawMaterialBlendRatio");
			var rawMaterialProcessTypes = blendViewModel.ProcessTypes.Select(c => c.ToDto());
			var selectedRawMaterialProcessType = blendViewModel.ProcessType.ToDto();
			var id = Blends.IndexOf(blendViewModel).ToString(CultureInfo.InvariantCulture);
			var genericListItemViewModels = rawMaterialProcessTypes.ToGenericListItemViewModels(selectedRawMaterialProcessType, id, ProcessTypeSelectionType);
			var navigationParameters = GenericListSelectorNavigationParameter.ToNavigationParameter(title, genericListItemViewModels);
			await navigationService.NavigateWithoutAnimationAsync("GenericListSelectorPage", navigationParameters).ConfigureAwait(false);
		}

		/// <summary>
		/// Existing partners keep their material but lose their ratio, process type and fineness,
		/// since these depend on the partner count, and their ratios become editable. The new
		/// partner is appended unspecified and the filter is saved before listeners are told.
		/// </summary>
		private async Task AddBlendAsync()
		{
			foreach (var blendViewModel in Blends)
			{
				blendViewModel.SetBlendRatioInternal();
				blendViewModel.ProcessType = GetDefaultProcessType();
				blendViewModel.Fineness = GetDefaultFinenessViewModel();
				blendViewModel.CanEditBlendRatio = true;
			}

			var initialBlend = CreateInitialBlendViewModel();
			initialBlend.CanEditBlendRatio = true;
			Blends.Add(initialBlend);

			await SaveFilterAsync().ConfigureAwait(false);

			OnFilterChanged();
		}

		/// <summary>
		/// With several partners, the given one is removed; if one is then left, it goes back to
		/// 100 with default process type and fineness and a locked ratio. A lone partner is instead
		/// reset in place from a fresh initial partner, with its old Id restored so its identity in
		/// the collection is kept.
		/// </summary>
		private async Task DeleteBlendAsync(BlendViewModel blendViewModel)
		{
			if (Blends.Count > 1)
			{
				Blends.Remove(blendViewModel);
				if (Blends.Count == 1)
				{
					var remainingBlend = Blends.Single();
					remainingBlend.SetBlendRatioInternal(100);
					remainingBlend.ProcessType = GetDefaultProcessType();
					remainingBlend.Fineness = GetDefaultFinenessViewModel();
					remainingBlend.CanEditBlendRatio = false;
				}
			}
			else
			{
				var blend = Blends.Single();
				var id = blend.Id;
				var initialBlend = CreateInitialBlendViewModel();
				initialBlend.SetBlendRatioInternal(100);
				initialBlend.CopyTo(blend);
				blend.Id = id;
			}

			await SaveFilterAsync().ConfigureAwait(false);

			OnFilterChanged();
		}

		/// <summary>
		/// Runs as the partner's callback when its ratio changes. Invalid input is ignored without
		/// saving. A set ratio splits the rest evenly with integer division, for example 30 with
		/// two partners gives the other one 70. A cleared ratio, or a single partner, clears the
		/// others' ratios. Nothing happens before Blends exists.
		/// </summary>
		private async void OnBlendRatioChanged(BlendViewModel blendViewModel)
		{
			if (blendViewModel.BlendRatioValidator.IsInvalid)
			{
				return;
			}

			if (Blends != null)
			{
				if (blendViewModel.BlendRatio != null && Blends.Count > 1)
				{
					var blendRatioForRest = (100 - blendViewModel.BlendRatio.Value) / (Blends.Count - 1);
					foreach (var otherBlendViewModel in Blends.Where(c => c != blendViewModel))
					{
						otherBlendViewModel.SetBlendRatioInternal(blendRatioForRest);
					}
				}
				else
				{
					foreach (var otherBlendViewModel in Blends.Where(c => c != blendViewModel))
					{
						otherBlendViewModel.SetBlendRatioInternal();
					}
				}

				await SaveFilterAsync().ConfigureAwait(false);

				OnFilterChanged();
			}
        }

        /// <summary>
        /// Listeners are only told after the filter has been saved, by the add, delete and
        /// ratio-change paths.
        /// </summary>
        private void OnFilterChanged()
		{
			FilterChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
