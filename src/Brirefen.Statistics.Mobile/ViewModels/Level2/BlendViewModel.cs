/*
 * Holds the editable state of one blend (material, process type, ratio and fineness) together with
 * the option lists and commands a host assigns, and raises change notifications so bindings
 * follow. Assigning an option list recomputes its paired Has and CanChange flags. Changing a bound
 * or the ratio re-announces the validator property, so bindings read a fresh validator. A ratio
 * change also calls the owner back through OnBlendRatioChanged. CopyTo and SetBlendRatioInternal
 * let the owner move values between instances or reset the ratio, and SetBlendRatioInternal does
 * so without that callback.
 */
using FFImageLoading.Forms;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Brirefen.Statistics.Mobile.ViewModels.Level2
{
    [DebuggerDisplay("BlendViewModel: Material={this.Material?.OriginalText}, ProcessType={this.ProcessType?.OriginalText}, BlendRatio:{this.BlendRatio}, Fineness={this.Fineness?.Value}")]
    public class BlendViewModel : BindableBase
    {
        private Guid id;

        public Guid Id
        {
            get => id;
            set => SetProperty(ref id, value);
        }

        private TranslatedItemWithIconViewModel material;

        public TranslatedItemWithIconViewModel Material
        {
            get => material;
            set
            {
                // IsMaterialDefined is derived from Material, so it is re-announced only when a
                // different material is assigned.
                if(SetProperty(ref material, value))
                {
                    RaisePropertyChanged(nameof(IsMaterialDefined));
                }
            }
        }

        private TranslatedItemWithIconViewModel processType;

        public TranslatedItemWithIconViewModel ProcessType
        {
            get => processType;
            set => SetProperty(ref processType, value);
        }

        private int? blendRatio;

        public int? BlendRatio
        {
            get => blendRatio;
            set
            {
                // SetProperty returns false for an unchanged value, so a repeated assignment
                // raises nothing and skips the callback. The validator is re-announced because its
                // validity depends on the ratio.
                if (SetProperty(ref blendRatio, value))
                {
                    RaisePropertyChanged(nameof(BlendRatioValidator));
                    // Runs after the property notifications; a null callback is skipped.
                    this.OnBlendRatioChanged?.Invoke(this);
                }
            }
        }

        /// <summary>
        /// Both bounds start inverted, with the minimum at int.MaxValue and the maximum at
        /// int.MinValue. Until both are set to real bounds, Range yields null and every non-null
        /// ratio fails validation, because no value is both at least int.MaxValue and at most
        /// int.MinValue.
        /// </summary>
        private int minBlendRatio = int.MaxValue;

        public int MinBlendRatio
        {
            get => minBlendRatio;
            set
            {
                if(SetProperty<int>(ref minBlendRatio, value))
                {
                    // Both the range text and the validity depend on the bounds.
                    RaisePropertyChanged(nameof(Range));
                    RaisePropertyChanged(nameof(BlendRatioValidator));
                }
            }
        }

        private int maxBlendRatio = int.MinValue;

        public int MaxBlendRatio
        {
            get => maxBlendRatio;
            set
            {
                if (SetProperty<int>(ref maxBlendRatio, value))
                {
                    RaisePropertyChanged(nameof(Range));
                    RaisePropertyChanged(nameof(BlendRatioValidator));
                }
            }
        }

        public string Range
        {
            get
            {
                // Text is produced only when both bounds lie within 0 to 100. For example, 30 and
                // 70 give "30-70%", 50 and 50 give "50%", and the initial inverted defaults give
                // null.
                if(MinBlendRatio >= 0 && MinBlendRatio <= 100 && MaxBlendRatio >= 0 && MaxBlendRatio <= 100)
                {
                    if (MinBlendRatio == MaxBlendRatio)
                    {
                        return $"{MinBlendRatio}%";
                    }
                    else
                    {
                        return $"{MinBlendRatio}-{MaxBlendRatio}%";
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Builds a new validator on every read. Raising a change for this name makes bindings
        /// fetch a new instance that sees the current ratio and bounds.
        /// </summary>
        public BlendRatioValidator BlendRatioValidator
            => new BlendRatioValidator(this);

        private FinenessViewModel fineness;

        public FinenessViewModel Fineness
        {
            get => fineness;
            set
            {
                // No equality check: every assignment raises a notification, even when the same
                // instance is assigned again.
                fineness = value;
                RaisePropertyChanged(nameof(Fineness));
            }
        }

        private bool canEditBlendRatio;

        public bool CanEditBlendRatio
        {
            get => canEditBlendRatio;
            set => SetProperty(ref canEditBlendRatio, value);
        }

        private IList<TranslatedItemWithIconViewModel> materials;

        public IList<TranslatedItemWithIconViewModel> Materials
        {
            get => materials;
            set
            {
                // The derived flags are recomputed only when a different list is assigned; adding
                // to or removing from the current list leaves them unchanged.
                if (SetProperty(ref materials, value))
                {
                    ReevaluateHasMaterials();
                    ReevaluateCanChangeMaterial();
                }
            }
        }


        private void ReevaluateCanChangeMaterial()
        {
            // A choice can be changed only when there is more than one option. For example, a
            // one-item list gives HasMaterials true but CanChangeMaterial false.
            CanChangeMaterial = Materials != null && Materials.Count > 1;
        }

        private void ReevaluateHasMaterials()
        {
            HasMaterials = Materials != null && Materials.Count > 0;
        }

        private IList<TranslatedItemWithIconViewModel> processTypes;

        public IList<TranslatedItemWithIconViewModel> ProcessTypes
        {
            get => processTypes;
            set
            {
                if (SetProperty(ref processTypes, value))
                {
                    ReevaluateHasProcessTypes();
                    ReevaluateCanChangeProcessType();
                }
            }
        }

        private void ReevaluateCanChangeProcessType()
        {
            // Same rule as for materials: more than one option is needed before the choice can be
            // changed.
            CanChangeProcessType = ProcessTypes != null && ProcessTypes.Count > 1;
        }

        private void ReevaluateHasProcessTypes()
        {
            HasProcessTypes = ProcessTypes != null && ProcessTypes.Count > 0;
        }

        private IList<FinenessViewModel> finenesses;

        public IList<FinenessViewModel> Finenesses
        {
            get => finenesses;
            set
            {
                if (SetProperty(ref finenesses, value))
                {
                    ReevaluateHasFinenesses();
                    ReevaluateCanChangeFineness();
                }
            }
        }

        private void ReevaluateCanChangeFineness()
        {
            // Same more-than-one rule applies to finenesses.
            CanChangeFineness = Finenesses != null && Finenesses.Count > 1;
        }

        private void ReevaluateHasFinenesses()
        {
            HasFinenesses = Finenesses != null && Finenesses.Count > 0;
        }

        private bool hasMaterials;

        public bool HasMaterials
        {
            get => hasMaterials;
            // The setter is private because this flag is derived only from the option list.
            private set => SetProperty(ref hasMaterials, value);
        }

        private bool canChangeMaterial;

        public bool CanChangeMaterial
        {
            get => canChangeMaterial;
            private set => SetProperty(ref canChangeMaterial, value);
        }

        private bool hasProcessTypes;

        public bool HasProcessTypes
        {
            get => hasProcessTypes;
            private set => SetProperty(ref hasProcessTypes, value);
        }

        private bool canChangeProcessType;

        public bool CanChangeProcessType
        {
            get => canChangeProcessType;
            private set => SetProperty(ref canChangeProcessType, value);
        }

        private bool hasFinenesses;

        public bool HasFinenesses
        {
            get => hasFinenesses;
            private set => SetProperty(ref hasFinenesses, value);
        }

        private bool canChangeFineness;

        public bool CanChangeFineness
        {
            get => canChangeFineness;
            private set => SetProperty(ref canChangeFineness, value);
        }

        public bool IsMaterialDefined
        {
            get
            {
                // Expects Material to be assigned; a material whose OriginalText is null counts as
                // not defined.
                return this.Material.OriginalText != null;
            }
        }

        private IAsyncCommand navigateToMaterialSelectorCommand;

        public IAsyncCommand NavigateToMaterialSelectorCommand
        {
            get => navigateToMaterialSelectorCommand;
            set => SetProperty(ref navigateToMaterialSelectorCommand, value);
        }

        private IAsyncCommand navigateToFinenessSelectorCommand;

        public IAsyncCommand NavigateToFinenessSelectorCommand
        {
            get => navigateToFinenessSelectorCommand;
            set => SetProperty(ref navigateToFinenessSelectorCommand, value);
        }

        private IAsyncCommand navigateToProcessTypeSelectorCommand;

        public IAsyncCommand NavigateToProcessTypeSelectorCommand
        {
            get => navigateToProcessTypeSelectorCommand;
            set => SetProperty(ref navigateToProcessTypeSelectorCommand, value);
        }

        private IAsyncCommand deleteBlendCommand;

        public IAsyncCommand DeleteBlendCommand
        {
            get => deleteBlendCommand;
            set => SetProperty(ref deleteBlendCommand, value);
        }

        private Action<BlendViewModel> onBlendRatioChanged;

        public Action<BlendViewModel> OnBlendRatioChanged
        {
            get => onBlendRatioChanged;
            set => SetProperty(ref onBlendRatioChanged, value);
        }

        public bool IsFullyQualified
        {
            get
            {
                // Fineness and process type are required only when options exist for them. With an
                // empty Finenesses list the fineness check passes without reading Fineness at all.
                // When options exist, Fineness must carry an operator other than Undefined.
                if (IsMaterialDefined && BlendRatio != null && (!HasFinenesses || Fineness.Operator != Core.Contract.Domain.ECoreOperator.Undefined) && (!HasProcessTypes || ProcessType.OriginalText != null))
                {
                    return true;
                }

                return false;
            }
        }

        public void CopyTo(BlendViewModel target)
        {
            // Id and BlendRatio go through the target's setters, so the target raises its own
            // notifications. Fineness is shared by reference, while Material and ProcessType are
            // copied into the target's existing objects, which must therefore already be assigned.
            // The ratio is set last, so any callback the target fires sees the copied material and
            // process type.
            target.Id = this.Id;
            target.Fineness = this.Fineness;
            this.Material.CopyTo(target.Material);
            this.ProcessType.CopyTo(target.ProcessType);
            target.BlendRatio = this.BlendRatio;
        }

        public bool IsEquals(BlendViewModel target)
        {
            // Id is not compared; equality rests only on material, process type, fineness and
            // ratio.
            return (target.Material == Material && target.ProcessType == ProcessType && target.Fineness == Fineness && target.BlendRatio == BlendRatio);
        }

        public void SetBlendRatioInternal(int? blendRatio = null)
        {
            // Writes the field directly, so OnBlendRatioChanged is not invoked and notifications
            // are raised even when the value is unchanged. Calling it without an argument clears
            // the ratio.
            this.blendRatio = blendRatio;
            RaisePropertyChanged(nameof(BlendRatio));
            RaisePropertyChanged(nameof(BlendRatioValidator));
        }
    }
}
