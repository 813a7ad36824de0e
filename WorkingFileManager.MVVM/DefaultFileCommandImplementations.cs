/*
 * Exposes a working-file owner's file menu actions as bindable RelayCommands, each created lazily
 * on first get. New, Open, Save As, Exit and Open Recent read the owner's current state when run.
 * They pack it, plus callbacks into the owner's Core methods, into a parameters object and send it
 * through the MVVM Light default Messenger. Save writes directly when a file name is already
 * known. Change events on the recent-files collection are raised as PropertyChanged for
 * RecentFileMenuItemViewModels, so a bound menu re-reads its items.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Collections.ObjectModel;

namespace WorkingFileManager.MVVM
{
    /// <summary>
    /// Only RecentFileMenuItemViewModels raises PropertyChanged; the command properties never
    /// change after their first get.
    /// </summary>
    public class DefaultFileCommandImplementations : INotifyPropertyChanged
    {
        /// <summary>
        /// All commands read state, dialog settings and Core operations from this owner only when
        /// they execute, so every message reflects the owner's values at that moment.
        /// </summary>
        private IWorkingFileOwner _workingFileOwner;

        #region Commands

        /// <summary>
        /// Backing fields for the command properties; each stays null until its property is first
        /// read.
        /// </summary>
        RelayCommand _CmdNew;
        RelayCommand _CmdOpen;
        RelayCommand _CmdSave;
        RelayCommand _CmdSaveAs;
        RelayCommand _CmdExit;
        RelayCommand _CmdOpenRecent;
         
        #endregion

        public DefaultFileCommandImplementations(IWorkingFileOwner workingFileOwner)
        {
            // The constructor casts RecentFiles to INotifyCollectionChanged, which throws if the
            // collection does not implement it. The handler also keeps this object reachable for
            // as long as the collection lives.
            _workingFileOwner = workingFileOwner;
            ((System.Collections.Specialized.INotifyCollectionChanged)_workingFileOwner.GetWorkingFileState().RecentFiles).CollectionChanged += (s, e) => NotifyPropertyChanged("RecentFileMenuItemViewModels");
            
        }

        #region New Command

        public RelayCommand CmdNew
        {
            get
            {
                // The same instance is returned on every get, so bindings and Save's call to
                // CmdSaveAs share one object. With no canExecute predicate, CanExecute is always
                // true.
                return _CmdNew ?? (_CmdNew = new RelayCommand(param => New()));
            }
        }

        private void New()
        {
            // The save-changes section is tagged SaveBeforeNew, so the owner can return a
            // directory, filter and popup texts specific to saving before a new file.
            var nfmparams = new NewFileMessageParameters()
            {
                saveFileInfo =
                {
                    promptSaveChanges = _workingFileOwner.GetWorkingFileState().OpenNewExit_ShouldPromptSaveChanges(),
                    currentWorkingFile = _workingFileOwner.GetWorkingFileState().WorkingFileName,
                    InitialDirectory = _workingFileOwner.GetInitialDirectory(FileActionTypes.SaveBeforeNew),
                    Filter = _workingFileOwner.GetFilter(FileActionTypes.SaveBeforeNew),
                    saveChangesPopupTitle =  _workingFileOwner.GetWindowTitle(FileActionTypes.SaveBeforeNew),
                    saveChangesPopupText = _workingFileOwner.GetWindowText(FileActionTypes.SaveBeforeNew),
                    WorkingFileSaveCallback = filename => _workingFileOwner.CoreSaveFile(filename),
                },
                FileNewCallback = () => _workingFileOwner.CoreNewFile()
            };
            var msg = new NewFileMessage { nfmparams = nfmparams };
            // MVVM Light delivers the message to recipients registered for NewFileMessage; if none
            // are registered, nothing happens and no callback runs.
            Messenger.Default.Send(msg);
        }

        #endregion

        #region Open Command

        public RelayCommand CmdOpen
        {
            get
            {
                return _CmdOpen ?? (_CmdOpen = new RelayCommand(param => Open()));
            }
        }

        private void Open()
        {
            // Open carries two directory/filter pairs. The top-level pair (Open) is for choosing
            // the file to open. The pair in saveFileInfo (SaveBeforeOpen) is for saving unsaved
            // changes first.
            var ofdparams = new OpenFileMessageParameters()
            {
                InitialDirectory = _workingFileOwner.GetInitialDirectory(FileActionTypes.Open),
                Filter = _workingFileOwner.GetFilter(FileActionTypes.Open),
                saveFileInfo =
                {
                    promptSaveChanges = _workingFileOwner.GetWorkingFileState().OpenNewExit_ShouldPromptSaveChanges(),
                    currentWorkingFile = _workingFileOwner.GetWorkingFileState().WorkingFileName,
                    InitialDirectory = _workingFileOwner.GetInitialDirectory(FileActionTypes.SaveBeforeOpen),
                    Filter = _workingFileOwner.GetFilter(FileActionTypes.SaveBeforeOpen),
                    saveChangesPopupTitle =  _workingFileOwner.GetWindowTitle(FileActionTypes.SaveBeforeOpen),
                    saveChangesPopupText = _workingFileOwner.GetWindowText(FileActionTypes.SaveBeforeOpen),
                    WorkingFileSaveCallback = filename => _workingFileOwner.CoreSaveFile(filename),
                },
                FileOpenCallback = filename => _workingFileOwner.CoreOpenFile(filename)
            };
            var msg = new OpenFileMessage { ofdparams = ofdparams };
            Messenger.Default.Send(msg);
        }
        #endregion

        #region Save Command

        public RelayCommand CmdSave
        {
            get
            {
                return _CmdSave ?? (_CmdSave = new RelayCommand(param => Save()));
            }
        }

        private void Save()
        {
            // A null or empty name means the file has never been saved. For example, "" goes
            // through CmdSaveAs and sends a SaveAs message, while "a.txt" calls
            // CoreSaveFile("a.txt") directly with no message at all.
            if (string.IsNullOrEmpty(_workingFileOwner.GetWorkingFileState().WorkingFileName))
            {
                CmdSaveAs.Execute(null);
            }
            else
            {
                _workingFileOwner.CoreSaveFile(_workingFileOwner.GetWorkingFileState().WorkingFileName);
            }
        }

        #endregion

        #region Save As Command

        public RelayCommand CmdSaveAs
        {
            get
            {
                return _CmdSaveAs ?? (_CmdSaveAs = new RelayCommand(param => SaveAs()));
            }
        }

        private void SaveAs()
        {
            // Unlike the other actions, Save As carries no save-changes section, because saving is
            // the action itself.
            var sfdParams = new SaveAsMessageParameters()
            {
                InitialDirectory = _workingFileOwner.GetInitialDirectory(FileActionTypes.SaveAs),
                Filter = _workingFileOwner.GetFilter(FileActionTypes.SaveAs),
                FileSaveCallBack = (fileName) => _workingFileOwner.CoreSaveFile(fileName)
            };
            var msg = new SaveAsFileMessage { sfdParams = sfdParams };
            Messenger.Default.Send(msg);
        }

        #endregion

        #region Exit Command

        public RelayCommand CmdExit
        {
            get { return _CmdExit ?? (_CmdExit = new RelayCommand(args => Exit(args))); }
        }

        private void Exit(object args)
        {
            // With shutdown already under way, this returns before sending a message or setting
            // Cancel, so the close request goes through.
            if (ViewMethods.ShuttingDown)
                return; //prevent loop of infinity.

            var msg = new ExitMessage()
            {
                exitParams = new ExitMessageParameters()
                {
                    saveFileInfo =
                    {
                        promptSaveChanges = _workingFileOwner.GetWorkingFileState().OpenNewExit_ShouldPromptSaveChanges(),
                        currentWorkingFile = _workingFileOwner.GetWorkingFileState().WorkingFileName,
                        InitialDirectory = _workingFileOwner.GetInitialDirectory(FileActionTypes.SaveBeforeExit),
                        Filter = _workingFileOwner.GetFilter(FileActionTypes.SaveBeforeExit),
                        saveChangesPopupTitle = _workingFileOwner.GetWindowTitle(FileActionTypes.SaveBeforeExit),
                        saveChangesPopupText = _workingFileOwner.GetWindowText(FileActionTypes.SaveBeforeExit),
                        WorkingFileSaveCallback = filename => _workingFileOwner.CoreSaveFile(filename),
                    }
                }
            };
            Messenger.Default.Send(msg);
            // When args is a CancelEventArgs, as from a window closing event, the close is always
            // cancelled after the message is sent. The window stays open unless whatever handles
            // ExitMessage closes it.
            if (args is System.ComponentModel.CancelEventArgs)
            {
                (args as System.ComponentModel.CancelEventArgs).Cancel = true;
            }
        }

        #endregion

        #region Open Recent Command
        public RelayCommand CmdOpenRecent
        {
            get
            {
                // A non-string parameter becomes a null path, which is later passed to
                // CoreOpenFile unchanged.
                return _CmdOpenRecent ?? (_CmdOpenRecent = new RelayCommand(param => OpenRecent(param as string)));
            }
        }

        private void OpenRecent(string path)
        {
            // The path is captured by the closure, so FileOpenCallback takes no argument, unlike
            // Open's callback, which receives the chosen file name.
            var orfparams = new OpenRecentFileMessageParameters()
            {
                saveFileInfo =
                {
                    promptSaveChanges = _workingFileOwner.GetWorkingFileState().OpenNewExit_ShouldPromptSaveChanges(),
                    currentWorkingFile = _workingFileOwner.GetWorkingFileState().WorkingFileName,
                    InitialDirectory = _workingFileOwner.GetInitialDirectory(FileActionTypes.SaveBeforeOpenRecent),
                    Filter = _workingFileOwner.GetFilter(FileActionTypes.SaveBeforeOpenRecent),
                    saveChangesPopupTitle =  _workingFileOwner.GetWindowTitle(FileActionTypes.SaveBeforeOpenRecent),
                    saveChangesPopupText = _workingFileOwner.GetWindowText(FileActionTypes.SaveBeforeOpenRecent),
                    WorkingFileSaveCallback = filename => _workingFileOwner.CoreSaveFile(filename),
                },
                FileOpenCallback = () => _workingFileOwner.CoreOpenFile(path)
            };
            var msg = new OpenRecentFileMessage { orfparams = orfparams };
            Messenger.Default.Send(msg);
        }

        /// <summary>
        /// New view models are built on every get; the menu refreshes only because the constructor
        /// raises PropertyChanged for this name.
        /// </summary>
        public ReadOnlyCollection<MenuItemViewModel> RecentFileMenuItemViewModels
        {
            get
            {
                // Only the first four paths are shown, in collection order. For example, six
                // recent files give four items. Each item's CommandParameter is its path, which
                // CmdOpenRecent receives as param.
                return _workingFileOwner.GetWorkingFileState().RecentFiles.Select(rf=> new MenuItemViewModel()
                    {
                        Header = rf,
                        Command = CmdOpenRecent,
                        CommandParameter = rf
                    }).Take(4).ToList().AsReadOnly();
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="property">The property that has a new value.</param>
        private void NotifyPropertyChanged(string property)
        {
            // Because VerifyPropertyName is marked Conditional("DEBUG"), this call is removed in
            // builds without DEBUG defined.
            VerifyPropertyName(property);
            // The null check avoids a NullReferenceException when nothing has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// The name is looked up among the object's properties through TypeDescriptor, and a
        /// mistyped name throws. The one name used here, RecentFileMenuItemViewModels, is a public
        /// property, so it passes.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName + ".";

                // The generic Exception makes a misspelled name fail loudly in debug builds
                // instead of silently never updating a binding.
                throw new Exception(msg);
            }
        }
        #endregion
    }
}
