using System;
using System.Windows;
using System.Windows.Threading;
using System.IO;
using FilterProDT.Utilities;

namespace FilterProDT
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Raised when the application starts.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Application_Startup(object sender, StartupEventArgs e)
        {
            //**Show Splash
            SplashScreen.SplashScreenInstance.Show();

            //**Wait for a while before removing the splash screen
            System.Threading.Thread.Sleep(750);

            // Stays empty when no file is given on the command line.
            string importFilePath = string.Empty;
            for(int i=0;i<e.Args.Length;i++)
            {
                // A "/filePath" that is the last argument is ignored. If the switch appears more
                // than once, the last value wins.
                if (e.Args[i] == "/filePath" && i + 1 < e.Args.Length)
                {
                    importFilePath = e.Args[i + 1];
                }
            }

            //**Show MainWindow Form
            this.MainWindow = new MainWindow(importFilePath);

            //Workaround for known array index bug which raises unhandled exception.
            //http://dynamicdatadisplay.codeplex.com/workitem/12726
            Application.Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(Current_DispatcherUnhandledException);
            
            // The unhandled-exception handler is attached after the MainWindow constructor runs.
            // Only exceptions raised from this point on reach it.
            this.MainWindow.Show();
        }

        #region Handle unhandled dispatcher exceptions

        /// <summary>
        ///  Shows and logs exceptions not handled elsewhere.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            //Get the MessageBoxShow Value, which decide, if the exception will be showved to the user;
            if (ShowErrorMessage(e))
            {
                MessageBox.Show(e.Exception.Message, FilterProDT.Resources.MessagesResource.FilterProDesktopExceptionCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            
            //Get the log file name
            string exceptionLogPathAndFileName = AppUtil.MyAppLogFileFullPath;

            // An empty log path means nothing is written. The exception is still marked handled.
            if (!string.IsNullOrEmpty(exceptionLogPathAndFileName))
            {
                //** write to file
                using (StreamWriter sw = new StreamWriter(exceptionLogPathAndFileName, true))
                {
                    // The file is appended to. Each entry is a tab-separated timestamp, message
                    // and stack trace, followed by a blank line.
                    sw.WriteLine(DateTime.Now + "\t" + e.Exception.Message + "\t" + e.Exception.StackTrace + Environment.NewLine);
                    sw.Flush();
                    sw.Close();
                }
            }

            // Marking it handled keeps the application running after any UI-thread exception.
            e.Handled = true;
        }

        /// <summary>
        /// Decide whether the exception show be shown to the user.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        bool ShowErrorMessage(DispatcherUnhandledExceptionEventArgs e)
        {
            // Exceptions from DynamicDataDisplay are logged but never shown to the user.
            if (string.Compare(e.Exception.Source, "DynamicDataDisplay", true) == 0) //Case insensitive.
            {
                return false;
            }

            return true;
        }

        #endregion


    }
}
