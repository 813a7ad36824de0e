using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace WorkingFileManager
{
    public class WorkingFileState : INotifyPropertyChanged
    {
        #region Constructors

        public WorkingFileState()
        {
            // Set explicitly because the enum's default value, NoWorkingFile_Dirty, would
            // otherwise make a fresh instance ask about saving.
            this._FileState = FileStates.NoWorkingFile_Clean;
        }

        #endregion Constructors

        /// <summary>
        /// private member variables
        /// </summary>
        private string _WorkingFileName;

        /// <summary>
        /// public get/set for WorkingFileName property
        /// </summary>
        public string WorkingFileName
        {
            get
            {
                return this._WorkingFileName;
            }
            private set
            {
                // Equal assignments are skipped, so PropertyChanged and the changed action fire
                // only on a real change. PropertyChanged is raised before the action runs.
                if (this._WorkingFileName != value)
                {
                    this._WorkingFileName = value;
                    NotifyPropertyChanged("WorkingFileName");
                    if (FileStateOrWorkingFileChangedAction != null)
                        FileStateOrWorkingFileChangedAction();
                }
            }
        }

        /// <summary>
        /// private member variables
        /// </summary>
        private FileStates _FileState;

        /// <summary>
        /// public get/set for FileState property
        /// </summary>
        public FileStates FileState
        {
            get
            {
                return this._FileState;
            }
            private set
            {
                if (this._FileState != value)
                {
                    this._FileState = value;
                    NotifyPropertyChanged("FileState");
                    if (FileStateOrWorkingFileChangedAction != null)
                        FileStateOrWorkingFileChangedAction();
                }
            }
        }

        /// <summary>
        /// This method should be called before any 'opening' of the GUI. Specifically,
        /// before anything like 'open new file', 'open an existing file', 'show the default
        /// file instread of a new file' or 'app is closing'. This method examines FileState.
        /// If there are unsaved changes and it indicates that the user should be/has been 
        /// prompted to save those changes, it returns true.
        /// </summary>
        /// <returns>True if FileState/user intent should result in the app prompting the
        /// user to save the current file if any.</returns>
        public bool OpenNewExit_ShouldPromptSaveChanges()
        {
            switch (this.FileState)
            {
                case FileStates.NoWorkingFile_Dirty:
                case FileStates.WorkingFile_Dirty:
                    return true; //Yes, there are unsaved changes, and yes, the user should be prompted to save.
                case FileStates.NoWorkingFile_Clean:
                case FileStates.WorkingFile_Clean:
                    return false; //No, there are no unsaved changes.
                default:
                    // This is reached only for a value cast outside the four defined states.
                    throw new Exception();
            }
        }

        /// <summary>
        /// This method should be called whenever "life events" occur such as the dirtying
        /// or cleaning of the file state from an internal action. The
        /// general use should be ReportPerformedFileEvent with the major actions 1) after file
        /// state is "dirtied" ( Optional, recommended ), 2) after file state is "cleaned"
        /// ( Optional, recommended ), 3) after SaveFile is performed ( Mandatory ), 4) after NewFile
        /// is performed ( Optional and not recommended ), 5) after OpenFile has succeeded ( Mandatory 
        /// ), 6) after OpenFile has failed ( Mandatory ).
        /// </summary>
        /// <param name="fileEvent">Gives which event has occured.</param>
        /// <param name="filename">The filename parameter should be the absolute path and filename
        /// of the new working file after the event. "fileEvent" will dictate whether this value is
        /// null or not in a given call to ReportPerformedFileEvent.</param>
        public void ReportPerformedFileEvent(PerformedFileEvents fileEvent, string filename)
        {
            // An event value outside the defined ones is ignored without error.
            switch (fileEvent)
            {
                case PerformedFileEvents.Dirtied:
                    if (filename != null) throw new ArgumentException("fileName must be null when reporting a Dirtied event.");
                    // Reporting Dirtied while already dirty changes nothing and raises no
                    // notification, because the setter ignores equal values.
                    if (this.FileState == FileStates.NoWorkingFile_Clean)
                        this.FileState = FileStates.NoWorkingFile_Dirty;
                    else if (this.FileState == FileStates.WorkingFile_Clean)
                        this.FileState = FileStates.WorkingFile_Dirty;
                    break;

                case PerformedFileEvents.Cleaned:
                    if (filename != null) throw new ArgumentException("fileName must be null when reporting a Cleaned event.");
                    if (this.FileState == FileStates.NoWorkingFile_Dirty)
                        this.FileState = FileStates.NoWorkingFile_Clean;
                    else if (this.FileState == FileStates.WorkingFile_Dirty)
                        this.FileState = FileStates.WorkingFile_Clean;
                    break;

                case PerformedFileEvents.Save:
                    if (filename == null) throw new ArgumentException("fileName must be given when reporting a Save event.");
                    // The name is set before the state, so the changed action can run twice: first
                    // with the new name and the old state, then with both new.
                    this.WorkingFileName = filename;
                    this.FileState = FileStates.WorkingFile_Clean;
                    AddToRecentFiles(filename);
                    break;

                case PerformedFileEvents.New:
                    if (filename != null) throw new ArgumentException("fileName must be null when reporting a New event.");
                    this.WorkingFileName = null;
                    this.FileState = FileStates.NoWorkingFile_Clean;
                    break;

                case PerformedFileEvents.Open:
                    if (filename == null) throw new ArgumentException("fileName must be given when reporting a Open event.");
                    this.WorkingFileName = filename;
                    this.FileState = FileStates.WorkingFile_Clean;
                    AddToRecentFiles(filename);
                    break;
                // filename is not checked here. A null removes only null entries, since a null
                // string compares equal only to null.
                case PerformedFileEvents.OpenFailed:
                    RemoveFromRecentFiles(filename);
                    break;
            }
        }

        /// <summary>
        /// Gives the list of recently used files.
        /// </summary>
        public ReadOnlyObservableCollection<string> RecentFiles
        {
            get
            {
                // The read-only wrapper is created once and reused. It reflects later changes to
                // the inner list, so bindings to it stay current.
                if (_roRecentFiles == null)
                    _roRecentFiles = new ReadOnlyObservableCollection<string>(_RecentFiles);
                return _roRecentFiles;
            }
        }
        private ObservableCollection<string> _RecentFiles = new ObservableCollection<string>();
        private ReadOnlyObservableCollection<string> _roRecentFiles;

        /// <summary>
        /// Adds a file to the recent files list. It also attempts to move the file to the
        /// top of the list if already in the recent files list.
        /// </summary>
        public void AddToRecentFiles(string path)
        {
            // Removing first keeps each path listed once. For example, adding "A" to [b, a] gives
            // [A, b], keeping the casing most recently passed in.
            RemoveFromRecentFiles(path);
            _RecentFiles.Insert(0, path);
        }
        /// <summary>
        /// If a file exists in the internal list of recent files, this method removes the entry
        /// for the file in the internal recent files list.
        /// </summary>
        private void RemoveFromRecentFiles(string path)
        {
            // Paths that differ only in letter case count as the same file.
            _RecentFiles.RemoveAll(p =>
                string.Compare(p, path, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Runs after either WorkingFileName or FileState actually changes. It is invoked after
        /// PropertyChanged for that property.
        /// </summary>
        public Action FileStateOrWorkingFileChangedAction { get; set; }

        /// <summary>
        /// public INotifyPropertyChanged member that must be implemented by classes for which
        /// property states need to be raised by changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// public method with which to emit INotifyPropertyChanged events for local bindings.
        /// </summary>
        public void NotifyPropertyChanged(String property)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// public enum specifying all possible states in the universal state machine.
        /// </summary>
        public enum FileStates
        {
            /// <summary>
            /// Dirty means there are unsaved changes. NoWorkingFile means no file name is held yet,
            /// as after New.
            /// </summary>
            NoWorkingFile_Dirty,
            NoWorkingFile_Clean,
            WorkingFile_Dirty,
            WorkingFile_Clean
        }

        public enum PerformedFileEvents
        {
            Dirtied,
            Cleaned,
            Save,
            New,
            Open,
            OpenFailed
        }
    }
}
