using System;
using System.Windows;
using System.IO.IsolatedStorage;
using System.Windows.Browser;
using System.Windows.Threading;

namespace DRAREBEX.RideWavesGame
{
    public partial class App : Application
    {
        public App()
        {
            // The handlers are attached before InitializeComponent, so startup, exit and error
            // events raised later all reach them.
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;
            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new Page();
        }

        private void Application_Exit(object sender, EventArgs e)
        {
            //Player name setting, if it doesn't exist create it.
            if (IsolatedStorageSettings.ApplicationSettings.Contains("PlayerName") == false)
            {
                IsolatedStorageSettings.ApplicationSettings.Add("PlayerName", "SurfRider77");
            }
            IsolatedStorageSettings.ApplicationSettings.Save();
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                // For production applications this error handling should be replaced with something that will 
                // report the error to the website and stop the application.
                e.Handled = true;
                // The report is queued on the dispatcher and runs after this handler returns.
                Deployment.Current.Dispatcher.BeginInvoke(() => ReportErrorToDOM(e));
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Backslashes are doubled first so the \n escapes added afterwards are not doubled
                // again. Double quotes become single quotes so the JavaScript string literal is
                // never closed early. "\r\n" is replaced before lone "\n" and "\r" so a CRLF
                // becomes one \n, not two.
                errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");

                // Any failure while reporting is swallowed, so reporting never raises a second
                // unhandled exception.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
