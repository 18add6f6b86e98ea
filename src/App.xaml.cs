/*
 * Starts the WPF application. Startup saves the command-line arguments, sets up shutdown and exit
 * handling, and then builds and shows the main window with its view model. When an argument is
 * given, the first one is taken as an existing project path and opened through the start view
 * model's command, if that command allows it. The view model's close request closes the window,
 * and application exit and session ending both lead to one shutdown call.
 */
using System.Windows;
using dorroTix.Views;
using dorroTix.ViewModels;
using System;
using dorroTix.Models;

namespace dorroTix
{
    public partial class App : Application
    {
        MainForm m_mainForm;
        MainFormViewModel m_mainFormViewModel;
        string[] m_args;
        protected override void OnStartup(StartupEventArgs e)
        {
            // These are saved before Start runs, because CreateGUI reads them to decide whether to
            // open a project.
            m_args = e.Args;
            Setup();
            Start();

            base.OnStartup(e);
        }

        void Start()
        {
            m_mainForm = CreateGUI();
            m_mainForm.Show();
        }

        MainForm CreateGUI()
        {
            var mainForm = new MainForm();
            mainForm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            mainForm.Top = 0;

            // initialize view model
            m_mainFormViewModel = new MainFormViewModel(mainForm);

            // Arguments after the first are ignored, and the input type is always set to the
            // surface type before the open command is checked.
            if (m_args != null && m_args.Length > 0)
            {
                var projectPath = m_args[0];
                m_mainFormViewModel.StartViewModel.InputFileType = InputFileTypes.AermodSurface;
                m_mainFormViewModel.StartViewModel.ExistingProjectPath = projectPath;
                if (m_mainFormViewModel.StartViewModel.OpenExistingProjectCommand.CanExecute(null))
                {
                    m_mainFormViewModel.StartViewModel.OpenExistingProjectCommand.Execute(null);
                }

            }

            // respond to close request
            EventHandler close = null;
            // The handler is declared as null first so that the lambda can unsubscribe itself,
            // which makes it close the window at most once.
            close = (d, e) =>
            {
                m_mainFormViewModel.RequestClose -= close;
                mainForm.Close();
            };
            m_mainFormViewModel.RequestClose += close;


            // assign view model to form
            mainForm.DataContext = m_mainFormViewModel;
            return mainForm;
        }

        void Setup()
        {
            this.ShutdownMode = System.Windows.ShutdownMode.OnLastWindowClose;
            this.Exit += new ExitEventHandler(AppExit);
            this.SessionEnding += new SessionEndingCancelEventHandler(AppSessionEnding);
        }

        private void AppSessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            ApplicationExit();
        }


        private void AppExit(object sender, ExitEventArgs e)
        {
            ApplicationExit();
        }

        private void ApplicationExit()
        {
            Application.Current.Shutdown();
        }
    }
}
