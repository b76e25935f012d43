using System.Windows;
using System.Windows.Controls;
using System;
using System.Windows.Media;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Talmevel.Recorder
{
    /// <summary>
    /// <para>Class that controls layout for a <c>ListView</c> and replaces the original logic by which columns are set to proportional sizes.</para>
    /// <para>Here is a breakdown of what this class does that makes it different than initial ListView layout</para>
    /// <para><list type="bullet">
    /// <item><description>Adds the ability to make certain columns proportional, sharing the space left over by the other columns of the <c>ListView</c></description></item>
    /// <item><description>Hide <c>ScrollViewer</c> horizontal <c>ScrollBar</c></description></item>
    /// <item><description>Prevent <c>GridViewColumnHeader</c> resize handle from changing cursor</description></item>
    /// </list></para>
    /// 
    /// <para>See below for a description of how it works</para>
    /// <para>This class does not take any underlying logic for when proportional columns resize due to a double click sizing response. 
    /// When this happens, this class will not resize the other columns as proportional columns are meant to remain proportional to other columns.</para>
    /// <para>This class only hides the horizontal ScrollBar.</para>
    /// <para>In order for Proportional to work properly, the Binding path <b>must</b> be set. It need not be a proper binding path. 
    /// RelativeSource={RelativeSource Self} worked for the purposes of this project.</para>
    /// 
    /// <example><para>Example Implementation:</para>
    ///     <code><![CDATA[
    /// <ListView x:Name="lstFilter" HorizontalAlignment="Left" layout:ListViewLayout.Enabled="True" ManipulationBoundaryFeedback="lstFilter_ManipulationBoundaryFeedback" Style="{StaticResource ScrollViewStyle}">
    ///     <ListView.View>
    ///         <GridView>
    ///             <GridView.Columns>
    ///                 <GridViewColumn Header="Id" Width="100" DisplayMemberBinding="{Binding Path=Name}"/>
    ///                 <GridViewColumn Header="Description" layout:ListViewLayout.Proportional="True" DisplayMemberBinding="{Binding Path=Address, RelativeSource={RelativeSource Self}}"/>
    ///             </GridView.Columns>
    ///         </GridView>
    ///     </ListView.View>
    /// </ListView>
    ///     ]]></code>
    /// </example>
    /// </summary>
    public class ListViewLayout
    {
        /// <summary>
        /// <para>Attached <c>Enabled</c> Dependency Property</para>
        /// <para>By setting <c>Enabled</c> to <c>true</c>, the <c>ListView</c> will have its column width calculated by empirical requirements.</para>
        /// <para>If enabled, the <c>ListView</c> will ONLY resize columns when resize conditions are detected.</para>
        /// </summary>
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(ListViewLayout), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnLayoutManagerEnabledChanged)));
        /// <summary>
        /// <para>Attached <c>Proportinal</c> Dependency Property</para>
        /// <para>By setting <c>Proportional</c> to <c>true</c>, the <c>ListView</c> will ensure that all columns with Proportional to true will be equal in size.</para>
        /// <para>If there are some elements that are proportional, they will not be empirically sized. Rather, they will be sized according to their proportionality.</para>
        /// </summary>
        public static readonly DependencyProperty ProportionalProperty = DependencyProperty.RegisterAttached("Proportional", typeof(bool), typeof(ListViewLayout));
        /// <summary>
        /// Attached <c>ListViewLayout</c> Dependency Property
        /// </summary>
        public static readonly DependencyProperty ListViewLayoutProperty = DependencyProperty.RegisterAttached("ListViewLayout", typeof(ListViewLayout), typeof(ListViewLayout));

        /// <summary>
        /// The <c>ScrollViewer</c> that we find from the <c>ListView</c>. The container that actually hosts the <c>GridView</c> contents.
        /// </summary>
        private ScrollViewer m_scrollViewer;

        /// <summary>
        /// The <c>ListView</c> to which we attach this attachable Dependency Property
        /// </summary>
        private ListView m_listView;

        /// <summary>
        /// Whether or not this control has finished loading
        /// </summary>
        private bool m_initialized;

        /// <summary>
        /// Attached on <c>Enabled</c> value changed Event Handler
        /// <para>Prepares layout correction if enabled</para>
        /// </summary>
        /// <param name="dependencyObject"><c>ListView</c> to which the control is attached</param>
        /// <param name="e">EventArgs from the value changed event</param>
        private static void OnLayoutManagerEnabledChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            ListView listView = dependencyObject as ListView;
            if (listView != null && (bool)e.NewValue)
            {
                // The new instance keeps itself alive by storing itself on the ListView through
                // ListViewLayoutProperty and by its event subscriptions. Setting Enabled to false
                // adds no handling, so nothing is detached, and setting it true again creates and
                // attaches another instance.
                new ListViewLayout(listView);
            }
        }

        /// <summary>
        /// Create a new instance of this class and attach it to
        /// the provided <c>ListView</c>.
        /// </summary>
        /// <param name="listView"><c>ListView</c> to which we will listen for Events</param>
        public ListViewLayout(ListView listView)
        {
            if (listView == null)
            {
                throw new ArgumentNullException("listView");
            }

            SetListViewLayout(listView, this);
            m_listView = listView;

            // Work waits for Loaded because the template's visual tree, headers and ScrollViewer
            // do not exist before then.
            m_listView.Loaded += ListViewLoaded;
        }

        /// <summary>
        /// Listener for <c>ListView</c> Loaded Event
        /// <para>This is were we detect column head sizing</para>
        /// <remarks>
        /// Because we're just resizing Columns, we might as well use ListView's columns. In the case
        /// to follow of an alternative ListView, we would change this to exist on the GridView instead.
        /// </remarks>
        /// </summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="e">arguments sent with this event</param>
        private void ListViewLoaded(object sender, RoutedEventArgs e)
        {
            Initialize();

            m_listView.SizeChanged += ListViewSizeChanged;
            // ItemsSource is read once, on Loaded; a collection assigned later, or one that does
            // not raise change notifications, never triggers a reset.
            INotifyCollectionChanged collection = m_listView.ItemsSource as INotifyCollectionChanged;
            if (collection != null)
            {
                collection.CollectionChanged += ListViewCollectionChanged;
            }
        }

        /// <summary>
        /// Setup event handlers and force initial resize of all columns if applicable.
        /// </summary>
        private void Initialize()
        {
            // RegisterEvents may run more than once when the ScrollViewer is not found on the
            // first try; handlers already attached to headers and thumbs are then attached again.
            RegisterEvents(m_listView);

            // m_initialized is set only after a ScrollViewer has been found in the visual tree.
            // Before that, the size and collection handlers call Initialize again instead of
            // resizing, so layout work waits until the template has been applied.
            if (m_scrollViewer != null)
            {
                m_initialized = true;
                ResetWidths();
            }
        }
        /// <summary>
        /// Listener for a change in collection.
        /// </summary>
        /// <param name="sender">sender of this event</param>
        /// <param name="e">Arguments provided with this event</param>
        private void ListViewCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!m_initialized)
            {
                Initialize();
                // The first event after a successful Initialize already triggers ResetWidths, so
                // it returns here instead of resetting twice.
                return;
            }
            ResetWidths();
        }

        /// <summary>
        /// Listen to size change event of the <c>ListView</c>
        /// <para>If the width did change from the old size to the new size, reset the column widths</para>
        /// </summary>
        /// <param name="sender">sender of this event</param>
        /// <param name="e">Arguments provided with this event</param>
        private void ListViewSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!m_initialized)
            {
                Initialize();
                return;
            }
            Size size = e.NewSize;
            // Only a width change matters, because column widths do not depend on height.
            if (!size.Width.Equals(e.PreviousSize.Width))
            {
                ResetWidths();
            }
        }

        /// <summary>
        /// <c>ScrollViewer</c> <c>ScrollChanged</c> event listener
        /// <para>Just resize all of the columns if the viewport width change is not zero</para>
        /// </summary>
        /// <param name="sender"><c>ScrollViewer</c> that sent the event</param>
        /// <param name="e">Arguments provided with this event</param>
        private void ScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only a change in viewport width, for example when the vertical scroll bar appears or
            // disappears, changes the space left for columns; plain scrolling leaves widths alone.
            if (m_initialized && e.ViewportWidthChange != 0)
            {
                ResetWidths();
            }
        }

        /// <summary>
        /// <c>GridViewColumnHeader</c> <c>SizeChanged</c> event listener
        /// <para>Resizes columns that are attached to this handler</para>
        /// </summary>
        /// <param name="sender">The <c>GridViewColumnHeader</c> that sent this event</param>
        /// <param name="e">Arguments provided with this event</param>
        public void GridColumnHeaderSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (m_initialized)
            {
                // Header size changes, including those caused by ResetWidths, drive the
                // proportional pass, so resets reach proportional columns through this handler.
                ResizeColumns();
            }
        }

        /// <summary>
        /// Register events to listen on the <c>ListView</c> during the Loaded event
        /// </summary>
        /// <param name="start"><c>DependencyObject</c> to explore recursively to find elements on which to register events [recursion iterator]</param>
        private void RegisterEvents(DependencyObject start)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(start); i++)
            {
                Visual child = VisualTreeHelper.GetChild(start, i) as Visual;
                if (child is Thumb)
                {
                    // Only thumbs inside a column header are the resize grips; other thumbs, such
                    // as those in scroll bars, keep their normal behaviour.
                    if (FindParentColumn(child) == null)
                    {
                        continue;
                    }

                    // If we don't handle these two, the cursor will change when over the resize handles
                    (child as Thumb).PreviewMouseMove += ThumbPreviewMouseMove;
                    (child as Thumb).PreviewMouseLeftButtonDown += ThumbPreviewMouseLeftButtonDown;
                }
                else if (child is GridViewColumnHeader)
                {
                    (child as GridViewColumnHeader).SizeChanged += GridColumnHeaderSizeChanged;
                }
                else if (m_scrollViewer == null && child is ScrollViewer)
                {
                    // Only the first ScrollViewer found is used. Its horizontal scroll bar is
                    // hidden because the columns are meant to fill the visible width.
                    m_scrollViewer = child as ScrollViewer;
                    m_scrollViewer.ScrollChanged += ScrollViewerScrollChanged;
                    m_scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                }

                // The search also recurses into matched elements, because headers contain the
                // grips.
                RegisterEvents(child);
            }
        }

        /// <summary>
        /// GridViewColumnHeader Thumb <c>PreviewMouseMove</c> Event handler
        /// <para>Removes the cursor when mouse is over the resize handle</para>
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">arguments provided with this event</param>
        private void ThumbPreviewMouseMove(object sender, MouseEventArgs e)
        {
            Thumb thumb = sender as Thumb;
            // Clearing the cursor makes the grip inherit its parent's cursor, so no resize cursor
            // appears.
            if (FindParentColumn(thumb) == null)
            {
                return;
            }
            thumb.Cursor = null;
        }

        /// <summary>
        /// GridViewColumnHeader Thumb <c>PreviewMouseLeftButtonDown</c> Event Hanlder
        /// <para>Intercepts mouse click on resize handler and cancels the action.</para>
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">arguments provided with this event</param>
        private void ThumbPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the preview event handled stops the Thumb from starting a drag, which blocks
            // manual column resizing.
            e.Handled = true;
        }

        /// <summary>
        /// Iterate over each row and find the column width that is required
        /// </summary>
        /// <param name="column">The column to size</param>
        /// <returns>Preferred size for the column</returns>
        private double DetermineColumnWidth(GridViewColumn column)
        {
            double columnWidth = 0;

            // Get width of the header
            GridViewColumnHeader columnHeader = FindColumnHeader(m_listView, column);
            if (columnHeader != null)
            {
                // The header's desired width is the lower bound, so a column with no realized rows
                // still fits its header.
                columnWidth = Math.Max(columnWidth, columnHeader.DesiredSize.Width);
            }

            // The column must belong to the GridView; IndexOf would otherwise return -1, and
            // GetChild would then be called with a negative index.
            int columnIndex = (m_listView.View as GridView).Columns.IndexOf(column);

            // Get max width of all the items in this column
            for (int i = 0; i < m_listView.Items.Count; i++)
            {
                // Extract the current list view item.
                DependencyObject dependencyObject = m_listView.ItemContainerGenerator.ContainerFromIndex(i);
                if (dependencyObject == null)
                {
                    continue;
                }

                // The row presenter's children are taken to follow the GridView column order, so
                // the column's index picks its cell. DesiredSize reflects the last measure pass.
                // Rows with no generated container, such as rows virtualized off screen, are
                // skipped, so the width only covers realized rows.
                UIElement wrapPanel = VisualTreeHelper.GetChild(App.FindVisualChild<GridViewRowPresenter>(dependencyObject), columnIndex) as UIElement;
                if (wrapPanel == null)
                {
                    continue;
                }

                columnWidth = Math.Max(columnWidth, wrapPanel.DesiredSize.Width);
            }

            return columnWidth;
        }

        /// <summary>
        /// Reset all column widths (when a sort happens, addition, removal of rows, etc.)
        /// <para>Used to ensure that column widths are reflective of the current scroll bar state.</para>
        /// </summary>
        public void ResetWidths()
        {
            if (!m_initialized)
            {
                return;
            }

            // The View must be a GridView; any other view makes gridView null and the loop throws.
            GridView gridView = m_listView.View as GridView;
            foreach (GridViewColumn column in gridView.Columns)
            {
                if (Double.IsNaN(column.Width) || GetProportional(column))
                {
                    // Writing ActualWidth and then NaN makes the Width value actually change, so
                    // WPF re-measures the column to fit its content; assigning NaN to a column
                    // that already holds NaN raises no change and the column keeps its stale size.
                    // Only auto-sized and proportional columns are reset, so columns with an
                    // explicit width stay as set.
                    column.Width = column.ActualWidth;
                    column.Width = Double.NaN;
                }
            }
        }

        /// <summary>
        /// Resize the proportional columns so that they share the width left over by the other columns
        /// See http://stackoverflow.com/a/2230771
        /// </summary>
        private void ResizeColumns()
        {
            GridView gridView = m_listView.View as GridView;
            List<GridViewColumn> proportional = new List<GridViewColumn>();
            double headerAdjustment = 0;
            foreach (GridViewColumn column in gridView.Columns)
            {
                if (GetProportional(column))
                {
                    proportional.Add(column);
                }
                else
                {
                    headerAdjustment += DetermineColumnWidth(column);
                }
            }

            // Only calculate proportional if there are any proportional items
            if (proportional.Count > 0)
            {
                // the space left over after the non-proportional columns take their preferred width
                double inputSpace = Math.Max(0, m_scrollViewer.ViewportWidth - headerAdjustment);
                // Shares are computed from the ScrollViewer's viewport width minus the preferred widths
                // of the non-proportional columns, clamped at zero. Example: 800 wide with fixed
                // columns needing 200 leaves 600, so two proportional columns start at 300 each.
                double proportionalSplitSpaceSize = inputSpace / proportional.Count;
                List<GridViewColumn> smallestFree = new List<GridViewColumn>(proportional);
                // Sorting by current ActualWidth means narrow columns are tried first, so a wide
                // column cannot take the share before the narrow ones have been fitted.
                smallestFree.Sort((a, b) => {
                    return a.ActualWidth.CompareTo(b.ActualWidth);
                });
                // If one of the freeWidth items is far greater than all others, then it's decent width might
                // fill the whole space, leaving no extra room. This resets up so that we leave room for those
                // other items still.
                foreach (GridViewColumn smallest in smallestFree)
                {
                    // Each proportional column, smallest first, gets its content width if that is
                    // below the current equal share. The freed space goes back to the remaining
                    // columns. Example: 600 free over three columns gives 200 each; a column
                    // needing 80 is fixed at 80, leaving 520 split as 260 for the other two.
                    double smallestSize = DetermineColumnWidth(smallest);
                    if (smallestSize < proportionalSplitSpaceSize)
                    {
                        proportional.Remove(smallest);
                        inputSpace -= smallestSize;
                        // can set the width now, it will never get below this with our circumstances
                        smallest.Width = smallestSize;
                        if (proportional.Count > 0)
                        {
                            // When every proportional column has been fixed at its content width,
                            // the share is not recomputed, which avoids dividing by zero; the
                            // final loop then has nothing to set.
                            proportionalSplitSpaceSize = inputSpace / proportional.Count;
                        }
                    }
                }

                foreach (GridViewColumn free in proportional)
                {
                    // can just set to proportion of actual size and set away
                    free.Width = proportionalSplitSpaceSize;
                }
            }
        }

        /// <summary>
        /// Find the <c>GridViewColumn</c> which holds this current GridViewColumnHeader element. Each Column has an
        /// associated header.
        /// </summary>
        /// <param name="element">The child element from the current search</param>
        /// <returns>the <c>GridViewColumn</c> which holds this header</returns>
        private GridViewColumn FindParentColumn(DependencyObject element)
        {
            while (element != null)
            {
                if (element is GridViewColumnHeader)
                {
                    // Walks up until the nearest header and returns the column it is bound to.
                    return (element as GridViewColumnHeader).Column;
                }
                element = VisualTreeHelper.GetParent(element);
            }
            return null;
        }

        /// <summary>
        /// Recursively find the column header from the provided parent
        /// </summary>
        /// <param name="start">Where this iteration should start</param>
        /// <param name="gridViewColumn">The column for which to find the GridViewColumnHeader</param>
        /// <returns>the header of the column, or null if none is found</returns>
        private GridViewColumnHeader FindColumnHeader(DependencyObject start, GridViewColumn gridViewColumn)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(start); i++)
            {
                Visual child = VisualTreeHelper.GetChild(start, i) as Visual;
                if (child is GridViewColumnHeader)
                {
                    GridViewColumnHeader columnHeader = child as GridViewColumnHeader;
                    // Searched depth-first from the ListView itself, so the first header bound to
                    // the column is returned.
                    if (columnHeader != null && columnHeader.Column == gridViewColumn)
                    {
                        return columnHeader;
                    }
                }

                GridViewColumnHeader recursive = FindColumnHeader(child, gridViewColumn);
                if (recursive != null)
                {
                    return recursive;
                }
            }
            return null;
        }

        public static void SetEnabled(DependencyObject dependencyObject, bool enabled)
        {
            dependencyObject.SetValue(EnabledProperty, enabled);
        }

        public static void SetProportional(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(ProportionalProperty, value);
        }

        public static bool GetProportional(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(ProportionalProperty);
        }


        public static void SetListViewLayout(DependencyObject dependencyObject, ListViewLayout value)
        {
            dependencyObject.SetValue(ListViewLayoutProperty, value);
        }

        public static ListViewLayout GetListViewLayout(DependencyObject dependencyObject)
        {
            return (ListViewLayout)dependencyObject.GetValue(ListViewLayoutProperty);
        }
    }
}
