/*
 * Drives the start screen. The user picks an input format and file, and OpenExistingProject parses
 * it into a WindRosesProject. The view model then derives the date range, data coverage, wind
 * distribution and statistics; for AERMOD surface files it also derives site coordinates, warnings
 * and a table of rows. Analysis setters call GenerateWindDistribution, so the distribution is
 * rebuilt whenever a setting changes while a project is loaded. Setters also chain: changing the
 * input type clears the path, and any path change sets CurrentProject to null and raises
 * OnCurrentProjectChanged. Commands are created lazily and cached in fields, and exports write CSV
 * files chosen through save dialogs.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using dorroTix.Commands;
using dorroTix.Models;
using dorroTix.Utilities;
using dorroTix.Views;
using MessageBox = System.Windows.Forms.MessageBox;

namespace dorroTix.ViewModels {
    public class StartViewModel : WorkspaceViewModel {
        #region Private members

        /// <summary>
        /// Passed to SurfaceFile.ReadFromFile when an AERMOD surface file is opened; changing it
        /// does not reload a file that is already open.
        /// </summary>
        private bool m_useDaylightSavings = true;
        private InputFileTypes m_inputFileType;
        private string m_existingProjectPath;
        private WindRosesProject m_selectedRecentProject;
        private WindDistribution m_windDistribution;
        private AnalysisPeriodTypes m_analysisPeriod;
        private DateTime m_startDate;
        private DateTime m_endDate;
        private Season m_season;
        /// <summary>
        /// These defaults feed the first wind distribution until the user changes them: January, a
        /// light-wind threshold of 0.5, and sixteen sectors.
        /// </summary>
        private Month m_month = Month.January;
        private double m_lightWindThreshold = 0.5;
        private string m_dateRange;
        /// <summary>
        /// Created once and filled in place by CalculateCoverage for each opened file that has
        /// rows, so bindings to DataCoverage always see the same instance.
        /// </summary>
        private readonly DataCoverage m_dataCoverage = new DataCoverage();
        private NumSectorOptions m_numSectors = NumSectorOptions.Sixteen;
        private bool m_isFlowVector;
        private SurfaceFile m_surfaceFile;
        private DataTable m_surfaceFileData;
        private QcAxis m_axis1 = QcAxis.PBL;
        private QcAxis m_axis2 = QcAxis.KTEMP;
        private DateTime m_qcDate;
        private Statistics m_statistics;

        #endregion

        #region Public Properties

        public ApplicationData ApplicationData {
            get {
                return m_appData;
            }
        }

        public WindRosesProject CurrentProject {
            get {
                return m_currentProject;
            }
            set {
                // This is a reference comparison, so assigning the same project raises nothing.
                // OnCurrentProjectChanged therefore fires once per real change, including a change
                // to null.
                if (m_currentProject == value) {
                    return;
                }

                m_currentProject = value;
                OnPropertyChanged("CurrentProject");
                InvokeCurrentProjectChanged();
            }
        }

        public InputFileTypes InputFileType {
            get {
                return m_inputFileType;
            }
            set {
                if (m_inputFileType == value) {
                    return;
                }

                m_inputFileType = value;
                OnPropertyChanged("InputFileType");
                // Changing the format clears the chosen path, and clearing the path in turn clears
                // CurrentProject.
                ExistingProjectPath = string.Empty;
            }
        }

        public bool UseDaylightSavings {
            get {
                return m_useDaylightSavings;
            }
            set {
                if (m_useDaylightSavings == value) {
                    return;
                }

                m_useDaylightSavings = value;
                OnPropertyChanged("UseDaylightSavings");
            }
        }

        public string ExistingProjectPath {
            get {
                return m_existingProjectPath;
            }
            set {
                if (m_existingProjectPath == value) {
                    return;
                }

                m_existingProjectPath = value;
                OnPropertyChanged("ExistingProjectPath");
                // Any new path, including an empty one, drops the loaded project.
                // OpenExistingProject must run again to load data from this path.
                CurrentProject = null;
            }
        }

        public WindRosesProject SelectedRecentProject {
            get {
                return m_selectedRecentProject;
            }
            set {
                if (m_selectedRecentProject == value) {
                    return;
                }

                m_selectedRecentProject = value;
                OnPropertyChanged("SelectedRecentProject");

                // InputFileType is set before the path because its setter empties
                // ExistingProjectPath; in the other order the recent project's path would be
                // wiped. Selecting null leaves the current type and path unchanged.
                if (m_selectedRecentProject != null) {
                    InputFileType = m_selectedRecentProject.InputFileType;
                    ExistingProjectPath = m_selectedRecentProject.InputFilePath;
                }
            }
        }

        public WindDistribution WindDistribution {
            get {
                return m_windDistribution;
            }
            set {
                if (m_windDistribution == value) {
                    return;
                }

                m_windDistribution = value;
                OnPropertyChanged("WindDistribution");
            }
        }

        public AnalysisPeriodTypes AnalysisPeriod {
            get {
                return m_analysisPeriod;
            }
            set {
                if (m_analysisPeriod == value) {
                    return;
                }

                m_analysisPeriod = value;
                OnPropertyChanged("AnalysisPeriod");

                // With no project loaded, only the value is stored. OpenExistingProject later
                // resets the period to All in any case.
                if (CurrentProject != null) {
                    GenerateWindDistribution(CurrentProject.InputFile);
                }
            }
        }

        public DateTime StartDate {
            get {
                return m_startDate;
            }            
            set {
                if (m_startDate == value) {
                    return;
                }

                m_startDate = value;
                OnPropertyChanged("StartDate");

                // Each real change rebuilds the whole distribution, even though
                // GenerateWindDistribution reads StartDate only under the Custom period.
                if (CurrentProject != null) {
                    GenerateWindDistribution(CurrentProject.InputFile);
                }
            }
        }

        public DateTime EndDate {
            get {
                return m_endDate;
            }
            set {
                if (m_endDate == value) {
                    return;
                }

                m_endDate = value;
                OnPropertyChanged("EndDate");

                // Follows the same rebuild rule as StartDate, so changing both dates rebuilds
                // twice.
                if (CurrentProject != null) {
                    GenerateWindDistribution(CurrentProject.InputFile);
                }
            }
        }

        public Season Season {
            get {
                return m_season;
            }
            set {
                if (m_season == value) {
                    return;
                }

                m_season = value;
                OnPropertyChanged("Season");

                // Rebuilds under any period, although only the Season period reads this value.
                if (CurrentProject != null) {
                    GenerateWindDistribution(CurrentProject.InputFile);
                }
            }
        }

        public Month Month {
            get {
                return m_month;
            }
            set {
                if (m_month == value) {
                    return;
                }

                m_month = value;
                OnPropertyChanged("Month");

                // Rebuilds under any period, although only the Month period reads this value.
                if (CurrentProject != null) {
                    GenerateWindDistribution(CurrentProject.InputFile);
                }
            }
        }

        public double LightWindThreshold {
            get {
                return m_lightWindThreshold;
            }
            set {
                // This is an exact double comparison. The threshold is passed to every
                // WindDistribution constructor, so it affects the result under every period.
                if (m_lightWindThreshold == value) {
                    return;
                }

                m_lightWindThreshold = value;
                OnPropertyChanged("LightWindThreshold");

                if (CurrentProject != null) {
                    GenerateWindDistribution(CurrentProject.InputFile);
                }
            }
        }

        public string DateRange {
            get {
                return m_dateRange;
            }
            set {
                if (m_dateRange == value) {
                    return;
                }

                m_dateRange = value;
                OnPropertyChanged("DateRange");
            }
        }

        public DataCoverage DataCoverage {
            get {
                return m_dataCoverage;
            }
        }

        public NumSectorOptions NumSectors {
            get {
                return m_numSectors;
            }
            set {
                if (m_numSectors == value) {
                    return;
                }

                m_numSectors = value;
                OnPropertyChanged("NumSectors");

                // The sector count and IsFlowVector are passed to every constructor, so changing
                // either one rebuilds the distribution with the same period and data.
                if (CurrentProject != null) {
                    GenerateWindDistribution(CurrentProject.InputFile);
                }
            }
        }

        public bool IsFlowVector {
            get {
                return m_isFlowVector;
            }
            set {
                if (m_isFlowVector == value) {
                    return;
                }

                m_isFlowVector = value;
                OnPropertyChanged("IsFlowVector");

                if (CurrentProject != null) {
                    GenerateWindDistribution(CurrentProject.InputFile);
                }
            }
        }

        public SurfaceFile SurfaceFile {
            get {
                return m_surfaceFile;
            }
            set {
                if (m_surfaceFile == value) {
                    return;
                }

                m_surfaceFile = value;
                OnPropertyChanged("SurfaceFile");
            }
        }

        /// <summary>
        /// Filled from SurfaceFile.ToDataTable only for surface files and set to null for other
        /// formats; null also disables the surface export command.
        /// </summary>
        public DataTable SurfaceFileData {
            get {
                return m_surfaceFileData;
            }
            set {
                if (m_surfaceFileData == value) {
                    return;
                }

                m_surfaceFileData = value;
                OnPropertyChanged("SurfaceFileData");
            }
        }

        public QcAxis QcAxis1 {
            get {
                return m_axis1;
            }
            set {
                if (m_axis1 == value) {
                    return;
                }

                m_axis1 = value;
                OnPropertyChanged("QcAxis1");
            }
        }

        public QcAxis QcAxis2 {
            get {
                return m_axis2;
            }
            set {
                if (m_axis2 == value) {
                    return;
                }

                m_axis2 = value;
                OnPropertyChanged("QcAxis2");
            }
        }

        public DateTime QcDate {
            get {
                return m_qcDate;
            }
            set {
                if (m_qcDate == value) {
                    return;
                }

                m_qcDate = value;
                OnPropertyChanged("QcDate");
            }
        }

        /// <summary>
        /// Replaced on each successful open. It stays null until a file has been opened, which
        /// keeps ExportStatisticsCommand disabled.
        /// </summary>
        public Statistics Statistics {
            get {
                return m_statistics;
            }
            set {
                if (m_statistics == value) {
                    return;
                }

                m_statistics = value;
                OnPropertyChanged("Statistics");
            }
        }

        /// <summary>
        /// Returns the same instance throughout; OpenExistingProject updates it only when a surface
        /// file is opened.
        /// </summary>
        public AermodWarnings AermodWarnings {
            get {
                return m_aermodWarnings;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Receives the new CurrentProject, which is null whenever the path or the input type
        /// changes.
        /// </summary>
        public event Action<WindRosesProject> OnCurrentProjectChanged;

        #endregion

        #region Commands

        /// <summary>
        /// Each command is built on first access and cached, so the view always binds to one
        /// instance; the second lambda decides whether the command is enabled.
        /// </summary>
        public ICommand BrowseExistingProjectLocationCommand {
            get {
                return m_browseExistingProjectLocationCommand ?? (m_browseExistingProjectLocationCommand = new RelayCommand(param => BrowseExistingProjectLocation(), param => CanBrowseExistingProjectLocation()));
            }
        }

        public ICommand OpenExistingProjectCommand {
            get {
                return m_openExistingProjectCommand ?? (m_openExistingProjectCommand = new RelayCommand(param => OpenExistingProject(), param => CanOpenExistingProject()));
            }
        }

        public ICommand ViewFileCommand {
            get {
                return m_viewFileCommand ?? (m_viewFileCommand = new RelayCommand(param => ViewFile(), param => CanViewFile()));
            }
        }

        public ICommand ExportCommand {
            get {
                return m_exportCommand ?? (m_exportCommand = new RelayCommand(param => Export(), param => CanExport()));
            }
        }

        public ICommand ExportStatisticsCommand {
            get {
                return m_exportStatisticsCommand ?? (m_exportStatisticsCommand = new RelayCommand(param => ExportStatistics(), param => CanExportStatistics()));
            }
        }

        public ICommand ExportSurfaceFileDataToExcelCommand {
            get {
                return m_ExportSurfaceFileDataToExcelCommand ?? (m_ExportSurfaceFileDataToExcelCommand = new RelayCommand(param => ExportSurfaceFileDataToExcel(), param => CanExportSurfaceFileDataToExcel()));
            }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// The site-info view model and the main form are held for later use: this class writes
        /// coordinates and map state into the first and shows or hides a tab on the second.
        /// </summary>
        public StartViewModel(ApplicationData appData, SiteInfoViewModel siteInfoViewModel, MainForm mainForm) {
            m_appData = appData;
            m_siteInfoViewModel = siteInfoViewModel;
            m_mainForm = mainForm;
        }

        #endregion

        #region Command methods

        private bool CanBrowseExistingProjectLocation() {
            return true;
        }

        private void BrowseExistingProjectLocation() {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

            // The file filter follows the chosen format. An unlisted format throws
            // ArgumentOutOfRangeException before any dialog opens.
            switch (m_inputFileType) {
                case InputFileTypes.AermodSurface:
                    openFileDialog.Filter = "Surface Files|*.sfc";
                    break;

                case InputFileTypes.Ausplume:
                    openFileDialog.Filter = "AUSPLUME Files|*.met";
                    break;

                case InputFileTypes.Tapm:
                    openFileDialog.Filter = "TAPM Files|*.csv";
                    break;

                case InputFileTypes.Calmet:
                    openFileDialog.Filter = "CALMET Files|*.dat";
                    break;

                case InputFileTypes.OneHour:
                    openFileDialog.Filter = "1 HOUR Files|*.csv";
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Only a confirmed choice replaces the path, and that replacement clears the loaded
            // project; cancelling keeps both.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                ExistingProjectPath = openFileDialog.FileName;
            }
        }

        private bool CanViewFile() {
            // File.Exists returns false for a null or empty path, so the View and Open commands
            // stay disabled until an existing file is chosen.
            return File.Exists(m_existingProjectPath);
        }

        private void ViewFile() {
            // Opens the file in Notepad as a separate process; nothing waits for that process to
            // exit.
            System.Diagnostics.Process.Start("notepad.exe", m_existingProjectPath);
        }

        private bool CanOpenExistingProject() {
            return File.Exists(m_existingProjectPath);
        }

        private void OpenExistingProject() {
            try {
                // Initilize the Logger
                string logFileName = Path.GetFileNameWithoutExtension(m_existingProjectPath);
                // The log is placed beside the input file and named after it without the
                // extension, so an input at data\site.sfc logs under the directory data with the
                // name site.
                BasicLogger.InitializeLoger(Path.GetDirectoryName(m_existingProjectPath), logFileName);

                // The site address is cleared for every format. Coordinates are cleared only for
                // AUSPLUME files and replaced only for surface files, so other formats keep the
                // previous coordinates.
                m_siteInfoViewModel.SiteInfo.Address = string.Empty;

                IInputFile inputFile;
                switch (m_inputFileType) {
                    case InputFileTypes.AermodSurface:
                        // Only the surface reader takes the daylight-savings flag.
                        inputFile = SurfaceFile.ReadFromFile(m_existingProjectPath, m_useDaylightSavings);
                        break;

                    case InputFileTypes.Ausplume:                        
                        inputFile = AusplumeMetSiteFile.ReadFromFile(m_existingProjectPath);
                        ClearLatLong();
                        break;

                    case InputFileTypes.Tapm:
                        inputFile = TapmDataFile.ReadFromFile(m_existingProjectPath);
                        break;

                    case InputFileTypes.Calmet:
                        inputFile = CalmetDataFile.ReadFromFile(m_existingProjectPath);                        
                        break;

                    case InputFileTypes.OneHour:
                        inputFile = RawInfo1HourFile.ReadFromFile(m_existingProjectPath);                        
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                var windRoseProject = new WindRosesProject(m_inputFileType, m_existingProjectPath) { InputFile = inputFile };
                // Because CurrentProject is now set, each date assignment below that changes a
                // value also rebuilds the distribution under the current period.
                CurrentProject = windRoseProject;

                // The range runs from the first row's day to the last row's day, with hours
                // dropped, so it matches the data only when rows are in time order. An empty file
                // leaves the previous dates, range and coverage in place.
                if (inputFile.Rows.Count > 0) {
                    StartDate = new DateTime(inputFile.Rows.First().Year, inputFile.Rows.First().Month, inputFile.Rows.First().Day);
                    EndDate = new DateTime(inputFile.Rows.Last().Year, inputFile.Rows.Last().Month, inputFile.Rows.Last().Day);
                    // Each date is formatted with the current culture's long date pattern.
                    DateRange = StartDate.ToLongDateString() + " to " + EndDate.ToLongDateString();                    
                    m_dataCoverage.CalculateCoverage(inputFile, StartDate, EndDate);
                }
                // The setter builds the distribution only when the period changes, so with the
                // period already All it is built here for the new file.
                if (AnalysisPeriod == AnalysisPeriodTypes.All) {
                    GenerateWindDistribution(inputFile);
                }
                // Forces the All period for each newly opened file; if the period was something
                // else, this setter builds the distribution.
                AnalysisPeriod = AnalysisPeriodTypes.All;

                // The as-cast yields null for every other format, which selects the else branch.
                SurfaceFile = inputFile as SurfaceFile;
                if (SurfaceFile != null) {
                    var windInfo = SurfaceFile.Rows[0];
                    // The QC date starts at the day of the first surface row.
                    QcDate = new DateTime(windInfo.Year, windInfo.Month, windInfo.Day);
                    m_mainForm.ShowTab(3);
                    ExtractLatLong(SurfaceFile);
                    // This runs after CalculateCoverage, so the warnings are based on this file's
                    // coverage.
                    m_aermodWarnings.Update(SurfaceFile, m_dataCoverage);
                    SurfaceFileData = SurfaceFile.ToDataTable();
                }
                else {
                    // The tab at index 3 is shown only while a surface file is loaded.
                    m_mainForm.HideTab(3);
                    SurfaceFileData = null;                                        
                }

                // Statistics are rebuilt for every format and come last, so a failure earlier in
                // the try block skips them.
                Statistics = new Statistics(inputFile);
            }
            catch (Exception ex) {
                // Any failure while reading or deriving data ends here. Steps finished before the
                // failure, such as setting a new CurrentProject or new dates, are not rolled back.
                MessageBoxHelper.ShowError("Unable to open existing file: " + ex.Message);
            }
        }

        private void ExtractLatLong(SurfaceFile surfaceFile) {
            m_siteInfoViewModel.SiteInfo.Latitude = surfaceFile.SiteInfo.Latitude;
            m_siteInfoViewModel.SiteInfo.Longitude = surfaceFile.SiteInfo.Longitude;
            // The map refresh reads back the coordinates that were just assigned.
            m_siteInfoViewModel.RefreshMap(m_siteInfoViewModel.SiteInfo.Latitude, m_siteInfoViewModel.SiteInfo.Longitude);
        }

        private void ClearLatLong() {
            m_siteInfoViewModel.SiteInfo.Latitude = 0;
            m_siteInfoViewModel.SiteInfo.Longitude = 0;
            // Zeroes both coordinates and drops the map image rather than refreshing it.
            m_siteInfoViewModel.MapImage = null;
        }

        private void GenerateWindDistribution(IInputFile inputFile) {
            // All uses every row, while Season, Month and Custom each pass an extra filter value.
            // Every case passes the threshold, the sector count and the flow-vector flag, and an
            // unknown period throws ArgumentOutOfRangeException.
            switch (AnalysisPeriod) {
                case AnalysisPeriodTypes.All:
                    WindDistribution = new WindDistribution(inputFile, LightWindThreshold, NumSectors, IsFlowVector);
                    break;

                case AnalysisPeriodTypes.Season:
                    WindDistribution = new WindDistribution(inputFile, Season, LightWindThreshold, NumSectors, IsFlowVector);
                    break;

                case AnalysisPeriodTypes.Month:
                    WindDistribution = new WindDistribution(inputFile, Month, LightWindThreshold, NumSectors, IsFlowVector);
                    break;

                case AnalysisPeriodTypes.Custom:
                    WindDistribution = new WindDistribution(inputFile, StartDate, EndDate, LightWindThreshold, NumSectors, IsFlowVector);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private bool CanExport() {
            // Export stays disabled until a distribution exists, which after startup means a file
            // has been opened.
            return (WindDistribution != null);
        }

        private void Export() {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "CSV files (.csv)|*.csv";
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                string filepath = saveFileDialog.FileName;
                DataTable dataTable = WindDistribution.ToTable();
                // CSVWriter takes the directory and the file name separately, so the chosen path
                // is split. Cancelling the dialog writes nothing.
                CSVWriter.WriteDataTable(dataTable, Path.GetDirectoryName(filepath), Path.GetFileName(filepath));
            }
        }

        private void ExportStatistics() {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "CSV files (.csv)|*.csv";
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                string filepath = saveFileDialog.FileName;
                DataTable dataTable = Statistics.ToTable();
                CSVWriter.WriteDataTable(dataTable, Path.GetDirectoryName(filepath), Path.GetFileName(filepath));
            }
        }

        private bool CanExportStatistics() {
            return (Statistics != null);
        }

        private void ExportSurfaceFileDataToExcel() {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog {
                Filter = "CSV files (.csv)|*.csv"
            };
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                string filepath = saveFileDialog.FileName;
                DataTable dataTable = SurfaceFileData;
                CSVWriter.WriteDataTable(dataTable, Path.GetDirectoryName(filepath), Path.GetFileName(filepath));
                // After writing, the CSV file is opened through the shell with whichever program
                // is registered for .csv files.
                Process.Start(filepath);
            }
        }

        private bool CanExportSurfaceFileDataToExcel() {
            return SurfaceFileData != null;
        }

        #endregion

        #region Events

        public void InvokeCurrentProjectChanged() {
            // The delegate is copied first so that a handler removed on another thread between the
            // null check and the call cannot cause a NullReferenceException.
            Action<WindRosesProject> onChange = OnCurrentProjectChanged;

            if (onChange != null) {
                onChange(m_currentProject);
            }
        }

        #endregion        

        #region Private Fields

        /// <summary>
        /// These three are set once in the constructor and never replaced.
        /// </summary>
        private readonly ApplicationData m_appData;
        private readonly SiteInfoViewModel m_siteInfoViewModel;
        private readonly MainForm m_mainForm;
        
        private ICommand m_browseExistingProjectLocationCommand;
        private ICommand m_openExistingProjectCommand;
        private ICommand m_viewFileCommand;
        private ICommand m_exportCommand;
        private ICommand m_exportStatisticsCommand;
        private ICommand m_ExportSurfaceFileDataToExcelCommand;
        private WindRosesProject m_currentProject;
        private readonly AermodWarnings m_aermodWarnings = new AermodWarnings();

        #endregion      
    }
}
