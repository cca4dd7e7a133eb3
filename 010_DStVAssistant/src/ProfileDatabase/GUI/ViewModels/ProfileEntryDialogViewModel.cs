/*
 * Backs a dialog for creating or editing a profile database entry. Every field property reads and
 * writes straight through to ProfileEntry, which is always a new ProfileDatabaseEntry, so edits
 * never reach an entry passed to the constructor. OK is tied to Validate, and both commands close
 * the window given as their parameter with the matching DialogResult.
 */
using Zenledex.NumericalControl.DSTV.BeamHandling;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Zenledex.NcCosting.GUI.Commands;

namespace DStVAssistant.ProfileDatabase.GUI.ViewModels
{
	public class ProfileEntryDialogViewModel
	{
		public ProfileDatabaseEntry ProfileEntry { get; private set; }
		public ObservableCollection<NcBeamType> ProfileTypes { get; private set; }
		private ICommand okButtonCommand;
		public ICommand OkButtonCommand
		{
			get
			{
				// Built on first read and cached; it pairs Validate as the can-execute check with
				// Accept, passing the command parameter along.
				if (okButtonCommand == null)
					okButtonCommand =
						new GenericCommand(new Func<object, bool>((obj) => Validate()),
											new Action<object>((obj) => { this.Accept(obj); return; }));
				return okButtonCommand;
			}
			set { okButtonCommand = value; }
		}
		private ICommand cancelButtonCommand;
		public ICommand CancelButtonCommand
		{
			get
			{
				if (cancelButtonCommand == null)
					cancelButtonCommand =
						new GenericCommand(new Func<object, bool>((obj) => true),
											new Action<object>((obj) => { this.Cancel(obj); return; }));
				return cancelButtonCommand;
			}
			set { cancelButtonCommand = value; }
		}

		public ProfileEntryDialogViewModel()
		{
			// Offers every NcBeamType value, Custom included, as the type choices.
			ProfileTypes = new ObservableCollection<NcBeamType>(Enum.GetValues(typeof(NcBeamType)).Cast<NcBeamType>());
			ProfileEntry = new ProfileDatabaseEntry();
		}

		public ProfileEntryDialogViewModel(ProfileDatabaseEntry profileEntry)
		{
			ProfileTypes = new ObservableCollection<NcBeamType>(Enum.GetValues(typeof(NcBeamType)).Cast<NcBeamType>());
			// Field values are copied into a fresh entry instead of keeping profileEntry, so
			// cancelling leaves the original untouched; a null profileEntry throws on the first
			// property read.
			ProfileEntry = new ProfileDatabaseEntry();
			this.Standard = profileEntry.Standard;
			this.BeamType = profileEntry.BeamType;
			this.Name = profileEntry.Name;
			this.Height = profileEntry.Height;
			this.Width = profileEntry.Width;
			this.FlangeThickness = profileEntry.FlangeThickness;
			this.WebThickness = profileEntry.WebThickness;
			this.WeightPerMeter = profileEntry.WeightPerMeter;
		}

		public string Standard
		{
			get
			{
				return ProfileEntry.Standard;
			}
			set
			{
				ProfileEntry.Standard = value;
			}
		}

		public NcBeamType BeamType
		{
			get
			{
				return ProfileEntry.BeamType;
			}
			set
			{
				ProfileEntry.BeamType = value;
			}
		}

		public string Name
		{
			get
			{
				return ProfileEntry.Name;
			}
			set
			{
				ProfileEntry.Name = value;
			}
		}

		public double Height
		{
			get
			{
				return ProfileEntry.Height;
			}
			set
			{
				ProfileEntry.Height = value;
			}
		}

		public double Width
		{
			get
			{
				return ProfileEntry.Width;
			}
			set
			{
				ProfileEntry.Width = value;
			}
		}

		public double FlangeThickness
		{
			get
			{
				return ProfileEntry.FlangeThickness;
			}
			set
			{
				ProfileEntry.FlangeThickness = value;
			}
		}

		public double WebThickness
		{
			get
			{
				return ProfileEntry.WebThickness;
			}
			set
			{
				ProfileEntry.WebThickness = value;
			}
		}

		public double WeightPerMeter
		{
			get
			{
				return ProfileEntry.WeightPerMeter;
			}
			set
			{
				ProfileEntry.WeightPerMeter = value;
			}
		}

		private void Accept(object args)
		{
			// Does nothing unless the parameter is a Window, for example when the binding supplies
			// no CommandParameter.
			if (args is Window window)
			{
				window.DialogResult = true;
				window.Close();
			}
		}

		private void Cancel(object args)
		{
			if (args is Window window)
			{
				window.DialogResult = false;
				window.Close();
			}
		}

		private bool Validate()
		{
			// Only null and empty strings are rejected, so whitespace-only values pass; numeric
			// fields are not checked, so zero or negative dimensions are accepted.
			return !string.IsNullOrEmpty(this.Standard) && !string.IsNullOrEmpty(Name);
		}
	}
}
