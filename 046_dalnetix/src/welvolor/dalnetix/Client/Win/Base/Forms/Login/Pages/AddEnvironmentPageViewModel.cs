/*
 * A page where the user adds an environment, either by typing a code to download or by picking a
 * local archive. The two inputs exclude each other. Install pushes a progress page that runs the
 * matching operation. Connect remotely pushes a tunnel page that carries the typed code.
 */
using Dalnetix.Client.Win.Environments;
using System;
using System.IO;
using System.Reactive;
using ReactiveUI;
using LoginViewModel = welvolor.dalnetix.Client.Win.Base.Forms.Login.LoginViewModel;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages
{
	public class AddEnvironmentPageViewModel : LoginPageViewModel
	{
		string _dbCode;
		string _fileName;
		bool _installTraining;

		public AddEnvironmentPageViewModel(LoginViewModel shell) : base(shell, "add-environment")
		{
			BackCommand = IdleCommand(Shell.GoBack);
			BrowseCommand = IdleCommand(Browse);
			ClearFileCommand = IdleCommand(() => FileName = null);
			// Install is enabled when either input is present. Both setters call
			// RaiseCanExecuteChanged so this is re-evaluated.
			InstallCommand = IdleCommand(Install, () => !string.IsNullOrWhiteSpace(DbCode) || !string.IsNullOrWhiteSpace(FileName));
			ConnectRemotelyCommand = IdleCommand(() => Shell.Push(new TunnelPageViewModel(Shell, DbCode)));
		}

		public ReactiveCommand<Unit, Unit> ConnectRemotelyCommand { get; }
		
		public ReactiveCommand<Unit, Unit> BackCommand { get; }
		
		public ReactiveCommand<Unit, Unit> BrowseCommand { get; }
		
		public ReactiveCommand<Unit, Unit> ClearFileCommand { get; }
		
		public ReactiveCommand<Unit, Unit> InstallCommand { get; }

		public string DbCode
		{
			get => _dbCode;
			set
			{
				_dbCode = value;
				// A code and a loose file are alternatives; picking one discards the other.
				if (!string.IsNullOrWhiteSpace(value) && _fileName != null)
				{
					FileName = null;
				}
				RaisePropertyChanged(nameof(DbCode), nameof(HasDbCode));
				RaiseCanExecuteChanged();
			}
		}

		public bool HasDbCode => !string.IsNullOrWhiteSpace(DbCode);

		public string FileName
		{
			get => _fileName;
			set
			{
				_fileName = value;
				// A whitespace-only code is cleared when a file is picked, but typing whitespace
				// leaves a file in place. Setting DbCode to null here does not recurse back into
				// this setter.
				if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(_dbCode))
				{
					DbCode = null;
				}
				RaisePropertyChanged(nameof(FileName), nameof(FileCaption), nameof(HasFile));
				RaiseCanExecuteChanged();
			}
		}
		public string FileCaption => string.IsNullOrEmpty(FileName) ? null : Path.GetFileName(FileName);

		public bool HasFile => !string.IsNullOrEmpty(FileName);

		public bool InstallTraining
		{
			get => _installTraining;
			set
			{
				_installTraining = value;
				RaisePropertyChanged(nameof(InstallTraining));
			}
		}

		void Browse()
		{
			var filter = Dalnetix.Client.Win.Environments.Resources.EnvironmentTexts.ArchiveFiles + " (*.zip, *.exe)|*.zip;*.exe";
			// When the host supplied no picker, or the picker returns null, the current file
			// stays.
			var picked = Shell.PickFile?.Invoke(filter);
			if (picked != null)
			{
				FileName = picked;
			}
		}

		void Install()
		{
			// A non-blank code wins and is trimmed, for example " ab " becomes "ab". Otherwise the
			// file is installed.
			var operation = string.IsNullOrWhiteSpace(DbCode)
				? EnvironmentOperations.FromFile(FileName, InstallTraining)
				: EnvironmentOperations.Download(DbCode.Trim(), InstallTraining);

			Shell.Push(new ProgressPageViewModel(Shell, operation));
		}
	}
}
