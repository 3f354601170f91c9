using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Data;
using System.Windows.Controls;

namespace CRMapp
{
    public partial class App : Application
    {
        ///<summary>
        ///Provides easy access to the root frame of the Phone Application.
        ///</summary>
        ///<returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        /// <summary>
        /// Builds the frame, then opens or creates the local database. Pages get the context
        /// through the CRMDataContext property, so it must exist before any page asks for it.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions. 
            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // Prevent the screen from turning off while under the debugger by disabling
                // the application's idle detection.
                // Caution:- Use this under debug mode only. Application that disables user idle detection will continue to run
                // and consume battery power when the user is not using the phone.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }

            // The isostore: prefix places the database file in the app's isolated storage, so it
            // stays on the device between runs and is private to this app.
            this.CRMDataContext = new CRMDataContext("isostore:/crmDB.sdf");

            // CreateDatabase throws if the file is already there, so it only runs on first start
            // or after the storage has been cleared.
            if (!this.CRMDataContext.DatabaseExists())
                this.CRMDataContext.CreateDatabase();
        }

        /// <summary>
        /// One shared context for the whole app. Changes queued by any page go to the same store on
        /// the next SubmitChanges.
        /// </summary>
        public CRMDataContext CRMDataContext { get; internal set; }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Outside the debugger a failed navigation is left unhandled here.
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // e.Handled is never set, so outside the debugger the runtime still treats the
            // exception as unhandled.
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        // To push a pending TextBox updates back to the data store before save
        public static void UpdateTextbox()
        {
            // get reference to control that currently has focus
            object ctrl = FocusManager.GetFocusedElement();
            // check for no focus (e.g. another app) and non-textbox focus 
            if (ctrl != null && ctrl is TextBox)
            {
                // get reference to binding object
                BindingExpression bindingExpression = (ctrl as TextBox).GetBindingExpression(TextBox.TextProperty);
                // trigger the update
                bindingExpression.UpdateSource();
            }
        }

        #region Phone application initialization

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            // The constructor calls this once; the flag makes any later call do nothing, so
            // handlers are not attached twice.
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            // The root visual is only set after the first navigation completes, so the splash
            // screen stays up until a page can render.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Set only after both handlers are attached, so a second call cannot leave the frame
            // half wired.
            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
