/*
 * Checks a blend's ratio against that blend's own minimum and maximum, reading the view model on
 * every access; a missing ratio counts as valid.
 */
namespace Brirefen.Statistics.Mobile.ViewModels.Level2
{
    public class BlendRatioValidator
    {
        private readonly BlendViewModel blendViewModel;

        public bool IsValid
            => blendViewModel.BlendRatio.HasValue ? blendViewModel.BlendRatio.Value >= blendViewModel.MinBlendRatio && blendViewModel.BlendRatio.Value <= blendViewModel.MaxBlendRatio : true;

        public bool IsInvalid
            => !IsValid;

        public BlendRatioValidator(BlendViewModel blendViewModel)
        {
            this.blendViewModel = blendViewModel;
        }
    }
}
