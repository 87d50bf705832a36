/*
 * Holds the bindable state of a selectable tile: its typed identity, text, command and icon. The
 * displayed icon key is derived from the base IconKey plus the enabled and selected flags. Each of
 * those three setters recomputes the derived key only when its value actually changed. CopyTo
 * copies state into another tile and holds back that recomputation until the end.
 */
using Prism.Mvvm;
using Brirefen.Statistics.Mobile.Extensions;

namespace Brirefen.Statistics.Mobile.ViewModels
{
    public abstract class TileViewModel<T> : BindableBase
    {
        private T type;
        public T Type
        {
            get => type;
            set => SetProperty(ref type, value);
        }

        public string Key { get; set; }

        private string text;
        public string Text
        {
            get => text;
            set => SetProperty(ref text, value);
        }

        /// <summary>
        /// Tiles start out enabled.
        /// </summary>
        private bool isEnabled = true;
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                if (SetProperty(ref isEnabled, value))
                {
                    ReevaluateFullyQualifiedIconKey();
                }
            }
        }

        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (SetProperty(ref isSelected, value))
                {
                    ReevaluateFullyQualifiedIconKey();
                }
            }
        }

        private string fullyQualifiedIconKey;
        public string FullyQualifiedIconKey
        {
            get => fullyQualifiedIconKey;
            private set => SetProperty(ref fullyQualifiedIconKey, value);
        }

        private string iconKey;
        public string IconKey
        {
            get => iconKey;
            set
            {
                if (SetProperty(ref iconKey, value))
                {
                    ReevaluateFullyQualifiedIconKey();
                }
            }
        }

        private IAsyncCommand selectedCommand;
        public IAsyncCommand SelectedCommand
        {
            get => selectedCommand;
            set
            {
                SetProperty(ref selectedCommand, value);
            }
        }

        private bool isCopying;
        /// <summary>
        /// isCopying is set on the target, not on this tile, so the target's setters skip their
        /// recomputation and the derived key is computed once at the end from the final values.
        /// With dontCopyIsEnabledFlag the target keeps its own enabled state. Key is never copied.
        /// </summary>
        public void CopyTo(TileViewModel<T> target, bool dontCopyIsEnabledFlag = false)
        {
            target.isCopying = true;

            target.Type = this.type;
            target.Text = this.text;
            target.IsSelected = this.isSelected;
            target.IconKey = this.iconKey;
            target.SelectedCommand = this.selectedCommand;
            if (!dontCopyIsEnabledFlag)
            {
                target.IsEnabled = this.isEnabled;
            }

            target.isCopying = false;
            target.ReevaluateFullyQualifiedIconKey();
        }

        /// <summary>
        /// An empty IconKey gives null. A disabled tile gets the disabled icon whatever its
        /// selection. An enabled tile gets the active icon when selected and the enabled icon
        /// otherwise; for example IsEnabled true with IsSelected false uses ToEnabledIcon.
        /// </summary>
        private void ReevaluateFullyQualifiedIconKey()
        {
            if (!this.isCopying)
            {
                if (string.IsNullOrEmpty(this.IconKey))
                {
                    this.FullyQualifiedIconKey = null;
                }
                else
                {
                    this.FullyQualifiedIconKey = this.IsEnabled ?
                                            (this.IsSelected ? this.IconKey.ToActiveIcon() : this.IconKey.ToEnabledIcon()) :
                                            this.IconKey.ToDisabledIcon();
                }
            }
        }
    }
}
