/*
 * Opens a MenuItem's submenu popup directly under the item by switching that popup to custom
 * placement with a callback of its own. The popup is first looked up by its template part name
 * when the behavior attaches. If the template has not produced it yet, the lookup is retried once
 * on Loaded by walking the visual tree. The popup's original placement mode and callback are saved
 * when they are replaced and are put back on detach.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace DorlaNo.Behaviors
{
    public class MenueItemSubMenuPlacementBehavior : Behavior<MenuItem>
    {
        /// <summary>
        /// These hold the popup's values from before this behavior replaced them and mean something
        /// only once _menuItemPopUp is set.
        /// </summary>
        private System.Windows.Controls.Primitives.PlacementMode _previousPlacementMode;
        private System.Windows.Controls.Primitives.CustomPopupPlacementCallback _previousCallback = null;
        private System.Windows.Controls.Primitives.Popup _menuItemPopUp = null;

        protected override void OnAttached()
        {
            base.OnAttached();
            Initialize();
        }

        private void Initialize()
        {
            if (AssociatedObject == null)
            {
                return;
            }
            if (_menuItemPopUp == null)
            {
                // FindName returns null when no template has been applied yet, and that case sends
                // the lookup to the Loaded fallback.
                _menuItemPopUp = AssociatedObject?.Template?.FindName("PART_Popup", AssociatedObject) as
                System.Windows.Controls.Primitives.Popup;
                if (_menuItemPopUp == null)
                {
                    // Removing before adding keeps a single subscription even if Initialize runs
                    // more than once.
                    AssociatedObject.Loaded -= AssociatedObject_Loaded;
                    AssociatedObject.Loaded += AssociatedObject_Loaded;
                    return;
                }
                _previousPlacementMode = _menuItemPopUp.Placement;
                _previousCallback = _menuItemPopUp.CustomPopupPlacementCallback;
                _menuItemPopUp.Placement = System.Windows.Controls.Primitives.PlacementMode.Custom;
                _menuItemPopUp.CustomPopupPlacementCallback = CustomPopupPlacementCallback;
            }
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes the fallback search run at most once per attach, even if
            // the item is loaded again later.
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            if (_menuItemPopUp != null)
            {
                return;
            }
            // The first Popup found in child order is taken as the submenu popup.
            _menuItemPopUp = FindChild<System.Windows.Controls.Primitives.Popup>(AssociatedObject);
            if (_menuItemPopUp == null)
            {
                return;
            }
            _previousPlacementMode = _menuItemPopUp.Placement;
            _previousCallback = _menuItemPopUp.CustomPopupPlacementCallback;
            _menuItemPopUp.Placement = System.Windows.Controls.Primitives.PlacementMode.Custom;
            _menuItemPopUp.CustomPopupPlacementCallback = CustomPopupPlacementCallback;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (AssociatedObject != null)
            {
                AssociatedObject.Loaded -= AssociatedObject_Loaded;
            }
            // Only a popup that was actually changed is restored; if none was found, detaching
            // leaves the popup as it was.
            if (_menuItemPopUp != null)
            {
                _menuItemPopUp.Placement = _previousPlacementMode;
                _menuItemPopUp.CustomPopupPlacementCallback = _previousCallback;
                _previousCallback = null;
            }
        }

        private System.Windows.Controls.Primitives.CustomPopupPlacement[] CustomPopupPlacementCallback(Size popupSize, Size targetSize,
         Point offset)
        {
            // Place the popup immediately below the menu (similar to how a ContextMenu is rendered).
            double x = offset.X;
            // With an item 24 pixels tall and zero offsets, the popup's top-left lands at (0, 24)
            // relative to the item, so its left edge lines up with the item's left edge.
            double y = offset.Y + AssociatedObject.ActualHeight;

            return new System.Windows.Controls.Primitives.CustomPopupPlacement[]
            {
                new System.Windows.Controls.Primitives.CustomPopupPlacement(new Point(x, y),
                 System.Windows.Controls.Primitives.PopupPrimaryAxis.Horizontal)
            };
        }

        /// <summary>
        /// Depth-first search that returns the first descendant of type T, or null when parent is
        /// null or no such descendant exists.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) return default(T);
            T child = default(T);
            var numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (var index = 0; index < numVisuals; index++)
            {
                DependencyObject visual = VisualTreeHelper.GetChild(parent, index);
                // A child that does not match is searched into before its later siblings; a
                // matching child that is not a FrameworkElement is skipped and its subtree is not
                // searched.
                if (visual as T == null)
                {
                    child = FindChild<T>(visual);
                    if (child != null) break;
                }
                else if (visual is FrameworkElement)
                {
                    child = visual as T;
                    break;
                }
            }
            return child;
        }
    }
}
