using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Provides a way to determine the tree view style based on the tree item
    /// </summary>
    public class TreeViewItemStyleSelector : StyleSelector
    {
        /// <summary>
        /// Keep a dictionary of styles so that we don't have to constantly look them up when
        /// rendering the treeview.
        /// </summary>
        private Dictionary<string, Style> styleDictionary = new Dictionary<string, Style>();

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.Style"/> based on custom logic.
        /// </summary>
        /// <param name="item">The content.</param>
        /// <param name="container">The element to which the style will be applied.</param>
        /// <returns>
        /// Returns an application-specific style to apply; otherwise, returns null.
        /// </returns>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Each item's StyleName resolves to a style, with the default selector as fallback.
            Style style = null;
            TreeItem treeItem = item as TreeItem;
            if (treeItem != null)
            {
                // Look up the style on the TreeItem
                style = GetStyle(treeItem.StyleName);
            }
            // A style name not found among resources leaves style null, so the base selector
            // decides.
            if (style == null)
            {
                // Fall back on the parent behavior.
                style = base.SelectStyle(item, container);
            }
            return style;
        }

        /// <summary>
        /// Looks up the style from either the dictionary, or the window if necessary.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        private Style GetStyle(string name)
        {
            Style style;
            // Only styles that are found are cached, so a missing name is looked up again on every
            // call.
            if (!styleDictionary.TryGetValue(name, out style))
            {
                // Look it up and add it to the dictionary
                style = (Style)App.Instance.MainWindow.TryFindResource(name);
                if (style != null)
                {
                    styleDictionary[name] = style;
                }
            }
            return style;
        }
    }
}
