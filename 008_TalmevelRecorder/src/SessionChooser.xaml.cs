using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Talmevel.LoggerLib;
using Talmevel.Recorder.RecorderService;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Wraps one session group for display and holds its title and the filtered, observable list of
    /// its sessions.
    /// </summary>
    public class SessionGroupContainer : DependencyObject
    {
        public static readonly DependencyProperty TitleTextProperty =
            DependencyProperty.Register("TitleText", typeof(string), typeof(SessionGroupContainer));

        public string TitleText
        {
            get
            {
                return (string)GetValue(TitleTextProperty);
            }
            set
            {
                SetValue(TitleTextProperty, value);
            }
        }

        public static readonly DependencyProperty SessionGroupProperty=
            DependencyProperty.Register("SessionGroup", typeof(SimpleSessionGroup), typeof(SessionGroupContainer));
        public SimpleSessionGroup SessionGroup
        {
            get
            {
                return (SimpleSessionGroup)GetValue(SessionGroupProperty);
            }
            set
            {
                SetValue(SessionGroupProperty, value);
            }
        }

        public static readonly DependencyProperty SessionListProperty =
            DependencyProperty.Register("SessionList", typeof(ObservableCollection<SimpleSession>), typeof(SessionGroupContainer));

        public ObservableCollection<SimpleSession> SessionList
        {
            get
            {
                return (ObservableCollection<SimpleSession>)GetValue(SessionListProperty);
            }
            set
            {
                SetValue(SessionListProperty, value);
            }
        }

        /// <summary>
        /// List of all sessions, before any filtering has been applied. 
        /// </summary>
        private List<SimpleSession> m_fullSessionList;

        /// <summary>
        /// The given list is kept unfiltered so later FilterSessions calls can switch between all
        /// and started-only sessions without fetching again.
        /// </summary>
        public void SetSessionList(List<SimpleSession> sessions, bool showOnlyStarted)
        {
            m_fullSessionList = sessions;
            FilterSessions(showOnlyStarted);
        }

        /// <summary>
        /// Filters the sessions in the session group based on the given setting. If showOnlyStarted is true, unstarted sessions are filtered out.
        /// </summary>
        /// <param name="showOnlyStarted"></param>
        public void FilterSessions(bool showOnlyStarted)
        {
            // No sessions to choose from
            if (m_fullSessionList == null)
            {
                return;
            }

            // Only sessions with isStarted set stay in view; the full list is not changed.
            if (showOnlyStarted)      // Choose only currently active sessions
            {
                IEnumerable<SimpleSession> activeSessions = m_fullSessionList.Where(s => s.isStarted);
                ReplaceSessions(activeSessions);
                return;
            }

            // Not filtering, use the full list
            ReplaceSessions(m_fullSessionList);
        }

        /// <summary>
        /// Replaces the SessionList with new content from the given IEnumerable. Ensures that SessionList is not replaced altogether to keep any data bindings in place. 
        /// </summary>
        /// <param name="sessions"></param>
        private void ReplaceSessions(IEnumerable<SimpleSession> sessions)
        {
            int? oldSessionListCount = null;
            // On the first call the collection is built straight from the sequence; the loop below
            // then only compares every entry with itself and changes nothing. oldSessionListCount
            // stays null, so the title is always set on that first call.
            if (SessionList == null)
            {
                SessionList = new ObservableCollection<SimpleSession>(sessions);
            }
            else
            {
                oldSessionListCount = SessionList.Count;
            }

            // Replace existing entries in SessionList IObservableCollection
            int i = 0;
            // ReplaceSessions walks SessionList and the new sequence in step; a slot is
            // overwritten only when its ID or longName differs, so unchanged rows keep their item
            // containers and bindings across each fetch.
            var enu = sessions.GetEnumerator();
            for (; i < SessionList.Count; i++)
            {
                var existingSession = SessionList[i];
                // When the new sequence runs out first, the break leaves i at the first surplus
                // slot, and the loop below trims SessionList down to i entries.
                if (!enu.MoveNext()) // no more items in new set
                    break;
                else if (existingSession.ID != enu.Current.ID || existingSession.longName != enu.Current.longName)
                {
                    SessionList[i] = enu.Current;
                }
                continue;
            }
            // Trims from the end so the indices of the remaining entries never shift while
            // removing. Example: old count 5, new count 3 leaves i at 3 and removes indices 4 then
            // 3.
            while (SessionList.Count > i)
                SessionList.RemoveAt(SessionList.Count - 1);
            // Whatever the enumerator has not yet yielded is longer than the old list and is
            // appended in order. Example: old count 2, new count 4 appends the third and fourth
            // sessions.
            while (enu.MoveNext())
                SessionList.Add(enu.Current);

            // Number of sessions in list has changed, update title
            if (SessionList.Count != oldSessionListCount)
            {
                string tailText = Properties.Resources.SessionChooser_Session;
                // Adds an "s" for any count other than one, so 0 and 2 both give the plural form.
                // Example: 3 sessions gives "Name (3 Sessions)" when the resource text is
                // "Session".
                tailText += (SessionList.Count == 1 ? "" : "s");
                TitleText = string.Format("{0} ({1} {2})", SessionGroup.longName, SessionList.Count.ToString(), tailText);
            }
        }
    }

    /// <summary>
    /// Interaction logic for SessionChooser.xaml
    /// </summary>
    public partial class SessionChooser : UserControl
    {
        #region Fields

        public static readonly DependencyProperty MessageTextProperty =
            DependencyProperty.Register("MessageText", typeof(string), typeof(SessionChooser));
        public static readonly DependencyProperty ActionButtonTextProperty =
            DependencyProperty.Register("ActionButtonText", typeof(string), typeof(SessionChooser));
        public static readonly DependencyProperty AddButtonTextProperty =
            DependencyProperty.Register("AddButtonText", typeof(string), typeof(SessionChooser), new PropertyMetadata(Properties.Resources.SessionChooser_Default_AddButtonText));
        public static readonly DependencyProperty SessionGroupListProperty =
            DependencyProperty.Register("SessionGroupList", typeof(ObservableCollection<SessionGroupContainer>), typeof(SessionChooser));
        /// <summary>
        /// When this changes, ShowOnlyStartedChanged re-filters every group that is already loaded,
        /// without a new fetch.
        /// </summary>
        public static readonly DependencyProperty ShowOnlyStartedProperty =
            DependencyProperty.Register("ShowOnlyStarted", typeof(bool), typeof(SessionChooser), new PropertyMetadata(false, ShowOnlyStartedChanged));

        /// <summary>
        /// Attached to an Expander; the add-session panel in the item template shows only while it
        /// is true on the enclosing Expander.
        /// </summary>
        public static readonly DependencyProperty ShowAddSessionPanelProperty = 
            DependencyProperty.RegisterAttached("ShowAddSessionPanel", typeof(bool), typeof(Expander));

        public string MessageText
        {
            get
            {
                return (string)this.GetValue(MessageTextProperty);
            }
            set
            {
                this.SetValue(MessageTextProperty, value);
            }
        }

        public string ActionButtonText
        {
            get
            {
                return (string)this.GetValue(ActionButtonTextProperty);
            }
            set
            {
                this.SetValue(ActionButtonTextProperty, value);
            }
        }

        public string AddButtonText
        {
            get
            {
                return (string)this.GetValue(AddButtonTextProperty);
            }
            set
            {
                this.SetValue(AddButtonTextProperty, value);
            }
        }

        public ObservableCollection<SessionGroupContainer> SessionGroupList
        {
            get
            {
                return (ObservableCollection<SessionGroupContainer>)this.GetValue(SessionGroupListProperty);
            }
            set
            {
                this.SetValue(SessionGroupListProperty, value);
            }
        }

        public bool ShowOnlyStarted
        {
            get
            {
                return (bool)this.GetValue(ShowOnlyStartedProperty);
            }
            set
            {
                this.SetValue(ShowOnlyStartedProperty, value);
            }
        }

        public static void SetShowAddSessionPanel(UIElement element, bool value)
        {
            element.SetValue(ShowAddSessionPanelProperty, value);
        }
        public static bool GetShowAddSessionPanel(UIElement element)
        {
            return (bool)element.GetValue(ShowAddSessionPanelProperty);
        }
        #endregion

        public static readonly DependencyProperty AlternatingBackgroundProperty =
            DependencyProperty.RegisterAttached("AlternatingBackground", typeof(Brush), typeof(SessionChooser),
                new PropertyMetadata(AlternatingBackgroundChanged));

        /// <summary>
        /// Attached Property indicating the Alternating Background color for this <see cref="UIElement"/>.
        /// </summary>
        /// <param name="element"></param>
        public static void SetAlternatingBackground(UIElement element, Brush value)
        {
            // Any exception raised while setting the value is discarded and nothing is logged.
            try
            {
                element.SetValue(AlternatingBackgroundProperty, value);
            }
            catch (Exception)
            {
            }
        }

        public static Brush GetAlternatingBackground(UIElement element)
        {
            if (element != null)
            {
                return (Brush)element.GetValue(AlternatingBackgroundProperty);
            }
            // Black is returned when there is no element.
            return Brushes.Black;
        }

        // A default name to show for the session, if different from the sesison group name
        public string DefaultSessionName { get; set; }

        /// <summary>
        /// If necessary, update layout of session list.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void AlternatingBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // This handler relies on the template's structure; if d is not a DockPanel inside
                // a generated item container, the exception is caught and logged, and the row
                // keeps its default background.
                var dockPanel = d as DockPanel;

                // for displaying alternating background colors
                var listBoxItem = (ContentPresenter)dockPanel.TemplatedParent;
                // Only even-indexed rows get the brush, so rows alternate between it and the
                // default background. The index comes from the ContentPresenter that the inner
                // ItemsControl generated for this row.
                if (ItemsControl.ItemsControlFromItemContainer(listBoxItem).ItemContainerGenerator.IndexFromContainer(listBoxItem) % 2 == 0)
                {
                    dockPanel.Background = e.NewValue as Brush;
                }
            }
            catch (Exception exception)
            {
                Logger.Log(EventDefinition.Recorder_Recording_AlternateBackgroundChanged, exception);
            }
        }

        /// <summary>
        /// The fetcher is static and shared by every SessionChooser instance, so its cached result
        /// carries over when a new chooser is loaded.
        /// </summary>
        private static UnstartedSessionFetcher s_fetcher = new UnstartedSessionFetcher();

        /// <summary>
        /// Update session list when ShowOnlyStarted changes. 
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void ShowOnlyStartedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SessionChooser sessionChooser = d as SessionChooser;
            if (sessionChooser.SessionGroupList != null)
            {
                foreach (SessionGroupContainer sgc in sessionChooser.SessionGroupList)
                {
                    sgc.FilterSessions((bool)e.NewValue);
                }
            }
        }

        /// <summary>
        /// Instantiates a new <see cref="SessionChooser"/>
        /// </summary>
        public SessionChooser()
        {
            this.InitializeComponent();

            // Bindings in the XAML refer to this control's own properties, so it serves as its own
            // DataContext.
            this.DataContext = this;

            SessionGroupList = null;
            MessageText = Properties.Resources.SessionChooser_EstablishConnection;

            // Set up fetcher and event handler in Loaded/Unloaded because the CourseCast client needs the login manager
            this.Loaded += SessionChooser_Loaded;
            this.Unloaded += SessionChooser_Unloaded;
        }

        private void SessionChooser_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If we're logged in and we have cached results, use those immediately. 
                // Else, show a retrieving sessions message until the fetch completes.
                if (App.Instance.LoginManager.LoginStatus == LoginStatus.LoggedIn && 
                    s_fetcher.CachedResult != null)
                {
                    GetSessionGroupsCompleted(true, s_fetcher.CachedResult);
                }
                else
                {
                    MessageText = Properties.Resources.SessionChooser_MessageText_RetrievingSessions;
                }

                // Subscriptions are made in Loaded and removed in Unloaded so that the static
                // fetcher and the client do not keep an unloaded control alive.
                s_fetcher.Fetched += GetSessionGroupsCompleted;
                s_fetcher.StartFetching();

                App.Instance.LoginManager.CourseCastClient.DeleteSessionCompleted +=
                    OnDeleteSessionCompleted;
            }
            catch (Exception exception)
            {
                Logger.Log(EventDefinition.Recorder_SessionChooser_Loaded, exception);
            }
        }

        private void SessionChooser_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                s_fetcher.Fetched -= GetSessionGroupsCompleted;
                s_fetcher.StopFetching();

                App.Instance.LoginManager.CourseCastClient.DeleteSessionCompleted -=
                    OnDeleteSessionCompleted;
            }
            catch (Exception exception)
            {
                Logger.Log(EventDefinition.Recorder_SessionChooser_Uploader, exception);
            }
        }

        /// <summary>
        /// Updates the Session list with the given list of session groups, and the currently selected filter settings.
        /// </summary>
        /// <param name="sessionGroups"></param>
        private void GetSessionGroupsCompleted(bool success, SimpleSessionGroup[] sessionGroups)
        {
            // While the delete confirmation dialog is open, incoming results are dropped so the
            // list does not change under the dialog; the next fetch brings it up to date.
            if (this.IsDialogActive)
            {
                return;
            }

            if (success)
            {
                MessageText = "";
                if (SessionGroupList == null)
                {
                    SessionGroupList = new ObservableCollection<SessionGroupContainer>();
                }

                // Find all currently existing session groups that are not in the new list
                var removals = new List<SessionGroupContainer>();                
                // Removals are first collected and then applied afterwards, because removing from
                // SessionGroupList while enumerating it would throw.
                foreach (var sessionGroupContainer in SessionGroupList)
                {
                    // Groups are matched by publicID; any group no longer returned by the server
                    // is removed from view.
                    if (Array.Find(sessionGroups, s => s.publicID == sessionGroupContainer.SessionGroup.publicID) == null)
                    {
                        removals.Add(sessionGroupContainer);
                    }
                }

                // Remove the session groups
                foreach (var removal in removals)
                {
                    SessionGroupList.Remove(removal);
                }

                // Add new session groups
                foreach (var sessionGroup in sessionGroups)
                {
                    // AddSessionGroup refreshes the sessions of a group that already exists and
                    // inserts a new one in sorted order, so each fetch merges into the existing
                    // list without rebuilding it.
                    AddSessionGroup(sessionGroup);
                }

                if (SessionGroupList.Count == 0)
                {
                    MessageText = Properties.Resources.SessionChooser_MessageText_NoSessionGroups;
                }
            }
            else
            {
                // On failure the previous list and message stay unless the login manager reports a
                // message that is not empty.
                if (App.Instance.LoginManager.LoginMessage != "" && App.Instance.LoginManager.LoginMessage != null)
                {
                    MessageText = App.Instance.LoginManager.LoginMessage;
                    return;
                }
            }
        }

        /// <summary>
        /// Adds a new session group to the SessionGroupList, keeping the list sorted alphabetically with existing entries. Only adds if the new session group is not already in the list
        /// Returns the newly added session group, or null if it already existed
        /// </summary>
        /// <param name="sessionGroup"></param>
        /// <returns></returns>
        private SessionGroupContainer AddSessionGroup(Talmevel.Recorder.RecorderService.SimpleSessionGroup sessionGroup)
        {
            SessionGroupContainer addedSessionGroup = null;
            var exists = false;
            // A group that already exists only has its session list replaced, and null is returned
            // so callers can tell it was not newly added.
            foreach (var sessionGroupContainer in SessionGroupList)
            {
                if (sessionGroupContainer.SessionGroup.publicID == sessionGroup.publicID)
                {
                    sessionGroupContainer.SetSessionList(
                        new List<RecorderService.SimpleSession>(sessionGroup.sessions), ShowOnlyStarted);
                    exists = true;
                    break;
                }
            }

            if (!exists)
            {
                addedSessionGroup = new SessionGroupContainer
                {
                    SessionGroup = sessionGroup,
                };
                addedSessionGroup.SetSessionList(
                    new List<RecorderService.SimpleSession>(sessionGroup.sessions), ShowOnlyStarted);

                int i = 0;
                // A linear scan finds the first group whose longName sorts at or after the new
                // one, which keeps the list in ascending order as long as it was already sorted.
                // CompareTo uses culture-sensitive string comparison.
                while (i < SessionGroupList.Count && SessionGroupList[i].SessionGroup.longName.CompareTo(sessionGroup.longName) < 0)
                    i++;
                SessionGroupList.Insert(i, addedSessionGroup);
            }

            return addedSessionGroup;
        }

        /// <summary>
        /// Adds a SimpleSessionGroup to the list of available SessionGroups and then expands the UI so the just added
        /// SessionGroup is visible.
        /// </summary>
        /// <param name="sessionGroup"></param>
        public void AddSessionGroupAndUpdateUiFocus(SimpleSessionGroup sessionGroup)
        {
            if (sessionGroup == null)
            {
                Logger.Error("AddSessionGroupAndUpdateUiFocus called with a null sessionGroup");
                return;
            }

            SessionGroupContainer addedSessionGroup = AddSessionGroup(sessionGroup);

            if (addedSessionGroup == null)
            {
                Logger.Error("AddSessionGroupAndUpdateUiFocus called with a sessionGroup that already exists");
                return;
            }

            ExpandSessionGroup(addedSessionGroup);
        }

        /// <summary>
        /// Expands the UI so the passed in SessionGroup is visibile.
        /// </summary>
        private void ExpandSessionGroup(SessionGroupContainer sessionGroupContainer)
        {
            // Update layout to make sure add session group has been created and added to SessionsList.
            SessionsList.UpdateLayout();
            DependencyObject sessionGroupContainerDependencyObject =
                SessionsList.ItemContainerGenerator.ContainerFromItem(sessionGroupContainer);
            if (sessionGroupContainerDependencyObject == null)
            {
                Logger.Error(
                    "AddSessionGroupAndUpdateUiFocus: Unable to find just added sessionGroup {0} in SessionList",
                    sessionGroupContainer.SessionGroup.longName);
                return;
            }

            if (VisualTreeHelper.GetChildrenCount(sessionGroupContainerDependencyObject) == 0)
            {
                Logger.Error(
                    "AddSessionGroupAndUpdateUiFocus: UI for SessionGroup {0} doesn't have any children even though they are specified in the template",
                    sessionGroupContainer.SessionGroup.longName);
                return;
            }

            // Bounder is the first child of the container
            DependencyObject borderDepObj = VisualTreeHelper.GetChild(sessionGroupContainerDependencyObject, 0);
            if (VisualTreeHelper.GetChildrenCount(borderDepObj) == 0)
            {
                Logger.Error(
                    "AddSessionGroupAndUpdateUiFocus: UI for SessionGroup {0} doesn't have an expander though it is specified in the template",
                    sessionGroupContainer.SessionGroup.longName);
                return;
            }
            // The one child of the border should be the expander UI for the just created SessionGroup
            Expander sessionGroupExpander =  VisualTreeHelper.GetChild(borderDepObj, 0) as Expander;
            if (sessionGroupExpander == null)
            {
                Logger.Error(
                    "AddSessionGroupAndUpdateUiFocus: UI for SessionGroup {0} doesn't have an expander though it is specified in the template",
                    sessionGroupContainer.SessionGroup.longName);
                return;
            }

            ExpandSessionGroup(sessionGroupExpander);
        }


        /// <summary>
        /// Adds a SimpleSessionGroup to the list of available SessionGroups and then expands the UI so the just added
        /// SessionGroup is visible.
        /// </summary>
        /// <param name="sessionGroup"></param>
        public void AddSessionGroupAndUpdateUiFocus2(SimpleSessionGroup sessionGroup)
        {
            // Unlike AddSessionGroupAndUpdateUiFocus, this variant throws on null and logs a
            // single error when any step of the lookup fails.
            if (sessionGroup == null)
            {
                throw new ArgumentNullException("Invalid null argument to AddSessionGroupAndUpdateUiFocus");
            }

            bool success = false;
            SessionGroupContainer addedSessionGroup = AddSessionGroup(sessionGroup);
            if (addedSessionGroup != null)
            {
                // Update layout to make sure add session group has been created and added to SessionsList.
                SessionsList.UpdateLayout();
                DependencyObject sessionGroupContainerDependencyObject =
                    SessionsList.ItemContainerGenerator.ContainerFromItem(addedSessionGroup);
                if (sessionGroupContainerDependencyObject != null &&
                    VisualTreeHelper.GetChildrenCount(sessionGroupContainerDependencyObject) > 0)
                {
                    // Bounder is the first child of the container
                    DependencyObject borderDepObj = VisualTreeHelper.GetChild(sessionGroupContainerDependencyObject, 0);
                    if (VisualTreeHelper.GetChildrenCount(borderDepObj) > 0)
                    {
                        // The one child of the border should be the expander UI for the just created SessionGroup
                        Expander sessionGroupExpander = VisualTreeHelper.GetChild(borderDepObj, 0) as Expander;
                        if (sessionGroupExpander != null)
                        {
                            ExpandSessionGroup(sessionGroupExpander);
                            success = true;
                        }
                    }
                }
            }

            if (!success)
            {
                Logger.Error("AddSessionGroupAndUpdateUiFocus:  Wasn't able to correctly add and expand SessionGroup {0}", sessionGroup.longName);
            }
        }

        #region Event handlers for control
        public delegate void SessionChosenCallback(SimpleSession session, SimpleSessionGroup sessionGroup);
        /// <summary>
        /// Method to be called when the Action Button is clicked
        /// </summary>
        public SessionChosenCallback OnSessionChosen { get; set; }

        private void ActionButton_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement senderElement = sender as FrameworkElement;
            SimpleSession selectedSession = senderElement.DataContext as SimpleSession;
            SimpleSessionGroup selectedSessionGroup = FindSessionGroup(senderElement);

            if (OnSessionChosen != null)
            {
                OnSessionChosen(selectedSession, selectedSessionGroup);
            }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // Set before the modal dialog and cleared afterwards, so GetSessionGroupsCompleted
            // skips updates that arrive while the dialog is open.
            IsDialogActive = true;

            SimpleSession selectedSession = (SimpleSession)((FrameworkElement)sender).DataContext;
            int result = CommandDialog.Show(Properties.Resources.SessionChooser_DeleteSessionConfirmationHeader,
                                            Properties.Resources.SessionChooser_DeleteSessionConfirmation,
                                            new Dictionary<string, int>
                                            {
                                                {Recorder.Properties.Resources.SessionChooser_Delete, 1},
                                                {Recorder.Properties.Resources.Cancel, 2}
                                            },
                                            CommandDialog.CommandDialogImage.Question);

            // 1 is the value mapped to the Delete button in the dictionary above; Cancel or
            // closing the dialog does nothing.
            if (result == 1)
            {
                // The call is asynchronous; OnDeleteSessionCompleted asks for a new fetch once it
                // succeeds.
                App.Instance.LoginManager.CourseCastClient.DeleteSessionAsync(selectedSession);
            }

            IsDialogActive = false;

        }
        #endregion

        /// <summary>
        /// Processes the result of DeleteSession. If successful, reloads the session list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDeleteSessionCompleted(object sender, DeleteSessionCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Logger.Log(EventDefinition.RecorderShared_SessionChooser_OnDeleteSessionCompleted, e.Error.Message);
                return;
            }

            // If succeeded, reload session group info
            if (e.Result)
            {
                // Fetch runs on the shared static fetcher, so every loaded chooser subscribed to
                // Fetched is updated.
                SessionChooser.s_fetcher.Fetch();
            }
        }

        /// <summary>
        /// Finds the SimpleSessionGroup for any element of this UI. Returns null if unable to find SimpleSessionGroup.
        /// </summary>
        /// <param name="el"></param>
        /// <returns></returns>
        private SimpleSessionGroup FindSessionGroup(FrameworkElement el)
        {
            // Walks up through TemplatedParent until it reaches the ContentPresenter generated for
            // the session row; its owning ItemsControl has the group container as DataContext,
            // inherited from the outer template.
            while (el != null)
            {
                if (el is ContentPresenter)
                {
                    ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(el);
                    if (parent == null || !(parent.DataContext is SessionGroupContainer))
                    {
                        break;
                    }
                    return (parent.DataContext as SessionGroupContainer).SessionGroup;
                }
                el = el.TemplatedParent as FrameworkElement;
            }
            return null;
        }

        private Expander FindExpander(FrameworkElement el)
        {
            while (el != null)
            {
                if (el is Expander)
                {
                    return el as Expander;
                }
                // Logical Parent is followed when it is set; otherwise TemplatedParent is used,
                // which covers elements created from a template that have no logical parent.
                if (el.Parent != null)
                    el = el.Parent as FrameworkElement;
                else
                    el = el.TemplatedParent as FrameworkElement;
            }
            return null;
        }

        /// <summary>
        /// Method that is called when a user chooses to add a new session directly from the UI.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowAddNewSession_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var expander = FindExpander(button);
            ExpandSessionGroup(expander);
        }

        /// <summary>
        /// Method called when user chooses to manage a session group directly from the UI. Invokes the Site Web UI directly to perform
        /// the requested action.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ManageSession_Click(object sender, RoutedEventArgs e)
        {
            SessionGroupContainer sessionGroupContainer = (SessionGroupContainer)((FrameworkElement)sender).DataContext;
            var url = sessionGroupContainer.SessionGroup.listUrl;
            try
            {
                // AuthBounceUrl wraps the group's list URL before the browser opens it; any
                // failure to start the process is logged together with the URL and is not shown to
                // the user.
                Process.Start(App.Instance.LoginManager.AuthBounceUrl(url));
            }
            catch
            {
                Logger.Log(EventDefinition.RecorderShared_SessionChooser_ManageSession_Click_Failed, url);
            }
        }

        /// <summary>
        /// Expands the UI in the passed in UI Expander and adds the UI to let a user create a new session directly in the 
        /// choosen groups UI.
        /// </summary>
        /// <param name="expander"></param>
        private void ExpandSessionGroup(Expander expander)
        {
            // The attached flag on the Expander drives the DataTrigger that shows the add-session
            // panel.
            SetShowAddSessionPanel(expander, true);

            expander.IsExpanded = true;

            // Takes the first Label and TextBox found under the expander, and relies on the
            // add-session panel's controls being found before any others in the template.
            var label = App.FindVisualChild<Label>(expander);
            var sessionNameTxt = App.FindVisualChild<TextBox>(expander);
            if (label == null || sessionNameTxt == null)
            {
                Logger.Error("Wasn't able to find the label and\\or text box for the session group being expanded.");
                return;
            }
            label.Content = Properties.Resources.SessionChooser_SessionNameLabel;
            // DefaultSessionName may be null, which leaves the text box empty.
            sessionNameTxt.Text = DefaultSessionName;

            sessionNameTxt.Focus();
        }

        /// <summary>
        /// Collapses the add session UI when canceled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelAddNewSession_Click(object sender, RoutedEventArgs e)
        {
            var button = (sender as Button);
            SetShowAddSessionPanel(FindExpander(button), false);
        }

        private void OnCollapsed(object sender, RoutedEventArgs e)
        {
            var expander = (sender as Expander);
            // Collapsed is a routed event and can bubble up from an expander nested inside; it
            // acts only when this expander is really collapsed.
            if (!expander.IsExpanded)
            {
                SetShowAddSessionPanel(expander, false);
            }
        }

        private void AddNewSession_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var button = sender as Button;
                // FindName resolves within the template namescope of the button, which is the
                // group's expander template, so it finds that group's own panel and text box.
                var newSessionPanel = button.FindName("AddNewSessionPanel") as DockPanel;
                var sessionNameTxt = button.FindName("SessionName") as TextBox; 

                var sessionGroup = (button.DataContext as SessionGroupContainer).SessionGroup;

                // AddSession is called synchronously on the UI thread; a failure goes to the catch
                // below, which shows its message in a dialog.
                var session =
                    App.Instance.LoginManager.CourseCastClient.AddSession(sessionGroup.publicID, sessionNameTxt.Text, false);

                if (OnSessionChosen != null)
                {
                    OnSessionChosen(session, sessionGroup); 
                }

                // Clears the attached flag on the expander, so the style trigger hides the panel
                // and can show it again when ShowAddSessionPanel is later set to true.
                SetShowAddSessionPanel(FindExpander(button), false);
                sessionNameTxt.Text = "";

                var expander = FindExpander(button);
                expander.IsExpanded = true;
            }
            catch (Exception exception)
            {
                CommandDialog.Show(
                    Properties.Resources.SessionChooser_AddNewSession_ErrorTitle, 
                    Properties.Resources.SessionChooser_AddNewSession_ErrorMessage + exception.Message, 
                    new Dictionary<string, int> { { Properties.Resources.RemoteRecorderChooser_OK, 1 } }, 
                    CommandDialog.CommandDialogImage.Error);
            }
        }

        private bool IsDialogActive = false;

    }
}
