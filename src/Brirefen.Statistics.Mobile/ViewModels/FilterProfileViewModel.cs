namespace Brirefen.Statistics.Mobile.ViewModels
{
    using System.Diagnostics;
    using System.Windows.Input;

    /// <summary>
    /// One line of the filter profiles page: a saved profile (renamed and deleted through its context actions), the new or the last query.
    /// </summary>
    [DebuggerDisplay("FilterProfileViewModel: Name={this.Name}")]
    public class FilterProfileViewModel
    {
        /// <summary>
        /// Set only for saved profiles, and used by rename and delete. The new-query and last-query
        /// lines keep 0 and have no rename or delete commands.
        /// </summary>
        public int Id { get; set; }

        public string Name { get; set; }

        public string IconKey { get; set; }

        public IAsyncCommand SelectedCommand { get; set; }

        public ICommand RenameCommand { get; set; }

        public ICommand DeleteCommand { get; set; }
    }
}
