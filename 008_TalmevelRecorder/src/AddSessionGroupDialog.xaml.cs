/*
 * Shows a dialog that creates a session group on the server and reports the new group through a
 * caller-supplied callback. The add button is enabled only while the name box has text. Clicking
 * it checks the login state, calls AddSessionGroupEx with the name, description and ACL choice,
 * and closes the dialog. On failure an error dialog is shown; on success the callback receives a
 * local SimpleSessionGroup built from the returned public ID.
 */
namespace Talmevel.Recorder
{
    using System;
    using System.Collections.Generic;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using Talmevel.LoggerLib;
    using Talmevel.Recorder.RecorderService;

    /// <summary>
    /// Logic for AddSessionGroupDialog.xaml 
    /// </summary>
    public partial class AddSessionGroupDialog : Window
    {
        /// <summary>
        /// Called only after a successful add; when null, a successful add just closes the dialog.
        /// </summary>
        private Action<SimpleSessionGroup> m_onSessionGroupAdded;

        /// <summary>
        /// AddSessionGroupDialog constructor.
        /// </summary>
        public AddSessionGroupDialog(Action<SimpleSessionGroup> onSessionGroupAdded)
        {
            // Setup errors are only logged at verbose level, so the window is still constructed
            // even if a step fails.
            try
            {
                this.m_onSessionGroupAdded = onSessionGroupAdded;
                this.Owner = App.Instance.MainWindow;
                this.InitializeComponent();
                this.Title = Talmevel.Recorder.Properties.Resources.AddSessionGroupDialog_Title;
            }
            catch (Exception ex)
            {
                NativeLogger.Verbose("Exception in AddSessionGroupDialog.xaml.cs constructor {0}", ex);
            }
        }

        /// <summary>
        /// Disable add button if there is nothing in the session group name text box, enable it otherwise
        /// </summary>
        /// <param name="sender">Control sending the event</param>
        /// <param name="e">Event args containing additional data</param>
        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any character counts, so a name of only spaces still enables the add button.
            if (this.m_nameText.Text.Length > 0)
            {
                this.m_addButton.IsEnabled = true;
            }
            else
            {
                this.m_addButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Make call to add session group
        /// </summary>
        /// <param name="sender">Control sending the event</param>
        /// <param name="e">Event args containing additional data</param>
        private void AddSessionGroup_Click(object sender, RoutedEventArgs e)
        {
            // Starting from a failed result lets both the not-logged-in path and the exception
            // path reach the same error dialog, with only Error filled in.
            AddSessionGroupResult result = new AddSessionGroupResult { Success = false };
            if (App.Instance.LoginManager.LoginStatus != LoginStatus.LoggedIn)
            {
                result.Error = Talmevel.Recorder.Properties.Resources.AddSessionGroupDialog_NotLoggedInError;
            }
            else
            {
                try
                {
                    // The third argument is the inverse of the ACL checkbox: checked sends false,
                    // unchecked sends true.
                    result = App.Instance.LoginManager.CourseCastClient.AddSessionGroupEx(
                        this.m_nameText.Text,
                        this.m_descriptionText.Text,
                        !this.m_useAcl.IsChecked.Value
                     );
                }
                catch (Exception ex)
                {
                    // Any exception, including one from reading IsChecked.Value when the checkbox
                    // state is null, becomes the error text shown to the user.
                    result.Error = ex.Message;
                }
            }

            // close the dialog
            this.Close();

            // check for errors
            if (!result.Success)
            {
                // The message is the resource prefix with the error text appended directly, with
                // no separator added here.
                CommandDialog.Show(
                    Talmevel.Recorder.Properties.Resources.AddSessionGroupDialog_AddFailedError_Title,
                    Talmevel.Recorder.Properties.Resources.AddSessionGroupDialog_AddFailedError_Message + result.Error,
                    new Dictionary<string, int> { { Talmevel.Recorder.Properties.Resources.AddSessionGroupDialog_OK, 1 } },
                    CommandDialog.CommandDialogImage.Error);
                return;
            }


            //recorder call back
            if (this.m_onSessionGroupAdded != null)
            {
                // The group is built locally rather than fetched: it is active, has no sessions
                // and no short name, and its long name is the entered name.
                SimpleSessionGroup sessionGroup = new SimpleSessionGroup();
                sessionGroup.publicID = result.PublicId;
                sessionGroup.isActive = true;
                sessionGroup.sessions = new SimpleSession[0];
                sessionGroup.shortName = null;
                sessionGroup.longName = m_nameText.Text;
                this.m_onSessionGroupAdded(sessionGroup);
            }
        }
    }
}
