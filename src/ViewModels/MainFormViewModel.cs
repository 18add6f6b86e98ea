/*
 * Drives the main window: it loads persisted application data, builds the start and site-info
 * child view models around it, and tracks the current project raised by the start view model.
 * Navigation is allowed only while a project is open and the serial is valid and not expired. Both
 * flags are recomputed whenever AppData raises a property change. Each opened project is moved to
 * the front of the recent-files list, which is saved to XML after every change. The help command
 * opens a help file found next to the executable.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using dorroTix.Commands;
using dorroTix.Models;
using dorroTix.Utilities;
using dorroTix.Views;

namespace dorroTix.ViewModels
{
    using dorroTix.Properties;

    public class MainFormViewModel : WorkspaceViewModel
    {
        /// <summary>
        /// Kept so the view model can switch tabs when registration or project state changes.
        /// </summary>
        readonly MainForm m_mainForm;

        private string m_title = Resources.ApplicationName;

        private WindRosesProject m_currentProject;

        private bool m_canNavigate;

        private bool m_isSerialValid;

        private ICommand m_updateRegistrationCommand;

        private ICommand m_helpCommand;

        private ApplicationData m_appData;

        private readonly StartViewModel m_startViewModel;

        private readonly SiteInfoViewModel m_siteInfoViewModel;

        public MainFormViewModel(MainForm mainForm)
        {
            m_mainForm = mainForm;

            // Must run first, because the child view models below and the serial check all read
            // AppData.
            LoadApplicationData();

            m_siteInfoViewModel = new SiteInfoViewModel(AppData);

            m_startViewModel = new StartViewModel(AppData, m_siteInfoViewModel, m_mainForm);

            StartViewModel.OnCurrentProjectChanged += OnCurrentProjectChanged;

            IsSerialValid = AppData.IsSerialValid() && !AppData.IsSerialExpired();

            // With no valid serial, the last tab is selected at startup.
            if (!IsSerialValid)
            {
                m_mainForm.SelectLastTab();
            }
        }

        public StartViewModel StartViewModel
        {
            get
            {
                return m_startViewModel;
            }
        }

        public SiteInfoViewModel SiteInfoViewModel
        {
            get
            {
                return m_siteInfoViewModel;
            }
        }

        public string Title
        {
            get
            {
                return m_title;
            }
            set
            {
                if (m_title != value)
                {
                    m_title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public WindRosesProject CurrentProject
        {
            get
            {
                return m_currentProject;
            }
            set
            {
                // Assigning the same project again does nothing, so the tab is not reselected.
                if (m_currentProject != value)
                {
                    m_currentProject = value;
                    OnPropertyChanged("CurrentProject");

                    // Navigation needs both a project and a valid serial; tab 1 is selected only
                    // when that holds after a change of project.
                    CanNavigate = (m_currentProject != null) && IsSerialValid;

                    if (CanNavigate)
                    {
                        m_mainForm.SelectTab(1);
                    }
                }
            }
        }

        public bool CanNavigate
        {
            get
            {
                return m_canNavigate;

            }

            set
            {
                if (m_canNavigate != value)
                {
                    m_canNavigate = value;

                    OnPropertyChanged("CanNavigate");
                }
            }
        }

        public bool IsSerialValid
        {
            get
            {
                return m_isSerialValid;

            }

            set
            {
                if (m_isSerialValid != value)
                {
                    m_isSerialValid = value;

                    OnPropertyChanged("IsSerialValid");
                }
            }
        }

        public ICommand UpdateRegistrationCommand
        {
            get
            {
                // Created on first access and cached, so bindings always receive the same command
                // instance.
                return m_updateRegistrationCommand ??
                       (m_updateRegistrationCommand = new RelayCommand(param => UpdateRegistration(),
                                                                       param => CanUpdateRegistration()));
            }
        }

        public ICommand HelpCommand
        {
            get
            {
                return m_helpCommand ??
                       (m_helpCommand = new RelayCommand(param => Help(), param => CanHelp()));
            }
        }

        public ApplicationData AppData
        {
            get
            {
                return m_appData;
            }
        }

        private void LoadApplicationData()
        {
            m_appData = ApplicationData.LoadFromXml(Resources.ApplicationDataFilename);

            // Subscribe to AppData property changed so the registration state stays current
            m_appData.PropertyChanged += AppDataPropertyChanged;

            // Remove any invalid recent files
            var remove = AppData.RecentFiles.Where(p => !File.Exists(p.InputFilePath)).ToList();
            // The stale entries were copied into a separate list first, so RecentFiles is not
            // modified while it is being enumerated.
            foreach (var r in remove)
            {
                AppData.RecentFiles.Remove(r);
            }

            // Written back at once so the pruned entries are also gone from the stored file.
            AppData.SaveToXml(Resources.ApplicationDataFilename);
        }

        /// <summary>
        /// Any AppData property change, not only serial ones, recomputes validity and then
        /// navigation, in that order because CanNavigate reads IsSerialValid.
        /// </summary>
        void AppDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsSerialValid = AppData.IsSerialValid() && !AppData.IsSerialExpired();

            CanNavigate = (m_currentProject != null) && IsSerialValid;
        }

        /// <summary>
        /// Handles StartViewModel's project change; a null project means none is open and resets
        /// the title.
        /// </summary>
        private void OnCurrentProjectChanged(WindRosesProject project)
        {
            CurrentProject = project;

            if (project != null)
            {
                Title = Resources.ApplicationName + " - " + project.InputFilePath;

                // Matches on input path; SingleOrDefault throws if the list already holds two
                // entries with the same path.
                var sameFile = AppData.RecentFiles.SingleOrDefault(p => p.InputFilePath == project.InputFilePath);
                // An existing entry is moved to index 0 rather than duplicated, e.g. opening the
                // third recent file makes it the first.
                if (sameFile != null)
                {
                    AppData.RecentFiles.Remove(sameFile);
                    AppData.RecentFiles.Insert(0, sameFile);
                }
                else
                {
                    // Stores a new WindRosesProject built from the project, not the project object
                    // itself.
                    var newRecentFile = new WindRosesProject(project);
                    AppData.RecentFiles.Insert(0, newRecentFile);
                }

                AppData.SaveToXml(Resources.ApplicationDataFilename);
            }
            else
            {
                Title = Resources.ApplicationName;
            }
        }

        /// <summary>
        /// Registration can only be updated while the current serial is valid.
        /// </summary>
        private bool CanUpdateRegistration()
        {
            return IsSerialValid;
        }

        private void UpdateRegistration()
        {
            AppData.SaveToXml(Resources.ApplicationDataFilename);

            MessageBoxHelper.ShowInformation("Registration details updated");
        }

        private bool CanHelp()
        {
            return (true);
        }

        private void Help()
        {
            // CodeBase is a file URI, so the Uri round trip turns the combined Help folder back
            // into a local path.
            string assemblylocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
            string builtpath = new Uri(Path.Combine(assemblylocation, "Help")).LocalPath;
            // HelpFilename starts with a slash, so it is appended rather than combined.
            string helpFile = Path.GetFullPath(builtpath + Resources.HelpFilename);

            // Process.Start opens the help file with whatever program the system associates with
            // it.
            Process.Start(helpFile);
        }
    }
}
