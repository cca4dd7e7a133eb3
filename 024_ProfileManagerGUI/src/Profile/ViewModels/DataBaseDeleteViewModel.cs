using Zenledex.Core.GUI;
using ProfileManager.GUI.Helper;
using ProfileManager.Models.Profile;
using ProfileManager.Service.Access;
using ProfileManager.Service.Access.User;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace ProfileManager.GUI.Profile.ViewModels
{
    public class DataBaseDeleteViewModel : ViewModelBase
    {
        #region public members

        /// <summary>
        /// Autoproperty to present the list of beam series in the view
        /// </summary>
        /// <value>
        /// Identifier
        /// </value>
        public ObservableCollection<DeleteViewModel> Identifier
        {
            get
            {
                return identifier;
            }
            set
            {
                identifier = value;
                OnPropertyChanged("Identifier");
            }
        }

        #endregion

        #region private members

        /// <summary>
        /// storage of the beam series of the database
        /// </summary>
        private ObservableCollection<DeleteViewModel> identifier = new ObservableCollection<DeleteViewModel>();
        #endregion

        #region public methods

        /// <summary>
        /// Initialize the class
        /// </summary>
        public DataBaseDeleteViewModel()
        {
            
            // Loading starts in the constructor, so the list fills in gradually after the view
            // appears.
            LoadData();
        }

        #endregion

        #region private methods
        
        /// <summary>
        /// Method to iterate over all beam series in the database
        /// </summary>
        private void LoadData()
        {
            //clear entries in list
            Identifier.Clear();
            //iterate over all beam series
            BackgroundWorker worker = new BackgroundWorker();
            // Database reads run on a background thread to keep the window responsive.
            worker.DoWork += new DoWorkEventHandler((s,e) =>
            {
                // Series are read distinct by series, so each row stands for one series rather
                // than for every beam identifier.
                foreach (BeamIdentifier item in BeamIdentifierController.GetBeamIdentifierDistinctBySeries())
                {
                    // Each item is added through the dispatcher because an ObservableCollection
                    // bound to the view must only change on the UI thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // LoadData is passed as the deletion callback, so deleting any series
                        // clears and reloads the whole list.
                        Identifier.Add(new DeleteViewModel(item, LoadData));
                    });
                }
            });
            worker.RunWorkerAsync();
        }

        #endregion
    }

    /// <summary>
    /// Class represents the viewmodel of the beam series in the administration tab
    /// </summary>
    public class DeleteViewModel
    {
        #region public members

        /// <summary>
        /// Autoproperty of the user selected beam identifier
        /// </summary>
        public BeamIdentifier Identifier { get; set; }

        #endregion

        /// <summary>
        /// BaseCommand to delete the selected view model
        /// </summary>
        public BaseCommand Delete { get; set; }
        private Action InformOnDeletion { get; set; }

        /// <summary>
        /// Initializes the viewmodel with the given beam identifier
        /// </summary>
        /// <param name="identifier">selected beam identifier</param>
        /// <param name="informOnDeletion">callback when the viewmodel get deleted</param>
        public DeleteViewModel(BeamIdentifier identifier, Action informOnDeletion)
        {
            
            InformOnDeletion = informOnDeletion;
            Delete = new BaseCommand(OnDelete);
            this.Identifier = identifier;
        }

        #region private methods
        
        /// <summary>
        /// Method delete the selected beam identifier and inform the creator about it
        /// </summary>
        private void OnDelete()
        {
            // The same resource is used for the title and for the formatted message, with the
            // series name filling its placeholder.
            DecisionWindow decision = new Helper.DecisionWindow(Properties.Resources.FacadeAdmin_Delete_DecisionMessage, string.Format(Properties.Resources.FacadeAdmin_Delete_DecisionMessage, Identifier.Series));
            decision.ShowDialog();

            // Nothing is deleted unless the user accepts the dialog.
            if (decision.IsAccepted)
            {
                // Wait blocks the UI thread until the deletion finishes, so the reload below never
                // runs against stale data. ID must have a value or this throws.
                BeamIdentifierController.DeleteBeamIdentifier(Identifier.ID.Value).Wait();
                // The callback is optional; without it the list keeps showing the deleted series.
                InformOnDeletion?.Invoke();
            }
        }
        #endregion
    }
}
