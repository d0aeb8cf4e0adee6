using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace DorlaNo.Behaviors
{
    /// <summary>
    /// Title-bar behaviour: a left press on MinimizeButton minimises, on CloseButton closes, and on
    /// anything that is not a Button starts a window drag.
    /// </summary>
    public class CustomWindowBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(FrameworkElement), typeof(CustomWindowBehavior),
                new PropertyMetadata(null));

        private Window _window;

        public FrameworkElement Target
        {
            get { return (FrameworkElement)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        protected override void OnAttached()
        {
            // Only the preview is hooked: a Button marks the bubbling press handled, and a second
            // DragMove after the first has returned would throw with the button up.
            AssociatedObject.PreviewMouseLeftButtonDown += OnMouseLeftButtonDown;
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseLeftButtonDown -= OnMouseLeftButtonDown;
            base.OnDetaching();
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Target, when set, is the element whose ancestor Window is used; otherwise the
            // associated element itself.
            var target = Target ?? AssociatedObject;
            // locate the parent Window
            _window = FindParent<Window>(target);

            
            // decide what to do
            var sourceTypeName = e.Source.GetType().Name;

            switch (sourceTypeName)
            {
                case "Button":
                    var button = e.Source as Button;

                    // Other named buttons deliberately do nothing, so clicks on them neither drag
                    // nor change the window.
                    switch (button.Name)
                    {
                        case "MinimizeButton":
                            _window.WindowState = WindowState.Minimized;
                            break;

                        case "CloseButton":
                            _window.Close();
                            break;

                        default:
                            break;
                    }

                    break;

                // DragMove must be called while the left button is down; it blocks until release.
                case "Border":
                    _window.DragMove();
                    break;

                default:
                    _window.DragMove();
                    break;

            }

        }

        /// <summary>
        /// Walks only the visual tree and starts at the parent, so current itself is never returned
        /// even if it is a T; returns null at the root.
        /// </summary>
        public static T FindParent<T>(DependencyObject current) where T : DependencyObject
        {
            // get parent item
            DependencyObject parent = VisualTreeHelper.GetParent(current);

            // we've reached the end of the tree
            if (parent == null) return null;

            // check if the parent matches the dependency object
            T typedParent = parent as T;
            if (typedParent != null)
                return typedParent;

            // use recursion until it reaches a Window
            return FindParent<T>(parent);
        }

    }
}
