/*
 * Swaps the picture painted by an image-background button among normal, hover and pressed versions
 * as the mouse enters, leaves, presses and releases the left button. Each handler looks at the
 * event source and acts only when its runtime type name is "Button" and its Background is an
 * ImageBrush. It then picks a packed image resource by the button's Name, and any other name or
 * source is left alone. Releasing the left button runs the same handler as leaving, so the normal
 * image returns on release even while the pointer is still over the button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DorlaNo.Behaviors
{
    public class ImageMouseBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Both the bubbling and the preview press and release are hooked, and the preview ones
        /// still arrive when a Button marks the bubbling press handled; where both reach a handler,
        /// the same image is simply set twice.
        /// </summary>
        protected override void OnAttached()
        {
            AssociatedObject.MouseEnter += OnMouseEnter;
            AssociatedObject.MouseLeave += OnMouseLeave;
            AssociatedObject.MouseLeftButtonDown += OnMouseLeftButtonDown;
            // The release runs the leave handler rather than a handler of its own, and that is
            // what undoes the pressed image.
            AssociatedObject.MouseLeftButtonUp += OnMouseLeave;
            AssociatedObject.PreviewMouseLeftButtonDown += OnMouseLeftButtonDown;
            AssociatedObject.PreviewMouseLeftButtonUp += OnMouseLeave;
            base.OnAttached();
        }

        /// <summary>
        /// Removes the six subscriptions made in OnAttached, so a detached behavior no longer
        /// changes any brush.
        /// </summary>
        protected override void OnDetaching()
        {
            AssociatedObject.MouseEnter -= OnMouseEnter;
            AssociatedObject.MouseLeave -= OnMouseLeave;
            AssociatedObject.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            AssociatedObject.MouseLeftButtonUp -= OnMouseLeave;
            AssociatedObject.PreviewMouseLeftButtonDown -= OnMouseLeftButtonDown;
            AssociatedObject.PreviewMouseLeftButtonUp -= OnMouseLeave;
            base.OnDetaching();
        }

        /// <summary>
        /// MouseEnter and MouseLeave are direct events raised on the element the pointer crosses,
        /// so here e.Source is the associated element and the swap happens only when the behavior
        /// sits on the Button itself.
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // The match is on the exact type name, so a class derived from Button has a different
            // name, falls to the default branch and is ignored.
            var sourceTypeName = e.Source.GetType().Name;

            switch (sourceTypeName)
            {
                case "Button":
                    var button = e.Source as Button;
                    // A button whose Background is a solid colour or any other brush type fails
                    // this test and keeps its look; only the ImageSource of the existing brush is
                    // replaced, so anything sharing that brush instance changes too.
                    if (button.Background is ImageBrush imageBrush)
                    {
                        switch (button.Name)
                        {
                            case "MinimizeButton":
                                // Each case builds a new BitmapImage from a pack URI into the
                                // application's resources; the files come as a base, _hover and
                                // _pressed variant for each button.
                                imageBrush.ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Ralmevio SSD ToolKit;component/Images/minimize_hover.png", System.UriKind.RelativeOrAbsolute));
                                break;
                            case "CloseButton":
                                imageBrush.ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Ralmevio SSD ToolKit;component/Images/close_hover.png", System.UriKind.RelativeOrAbsolute));
                                break;
                            case "RefreshButton":
                                imageBrush.ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Ralmevio SSD ToolKit;component/Images/refresh_hover.png", System.UriKind.RelativeOrAbsolute));
                                break;
                            case "MigrationCancelButton":
                                imageBrush.ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Ralmevio SSD ToolKit;component/Images/mig_cancel_hover.png", System.UriKind.RelativeOrAbsolute));
                                break;
                            case "MigrationRefreshButton":
                                imageBrush.ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Ralmevio SSD ToolKit;component/Images/mig_refresh_hover.png", System.UriKind.RelativeOrAbsolute));
                                break;
                            default:
                                return;
                        }
                    }
                    break;
                default:
                    return;

            }
        }

        /// <summary>
        /// Restores the base image for the same five names that have hover images, on both pointer
        /// exit and left-button release.
        /// </summary>
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            var sourceTypeName = e.Source.GetType().Name;

            switch (sourceTypeName)
            {
                case "Button":
                    var button = e.Source as Button;
                    if (button.Background is ImageBrush imageBrush)
                    {
                        switch (button.Name)
                        {
                            case "MinimizeButton":
                                imageBrush.ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Ralmevio SSD ToolKit;component/Images/minimize.png", System.UriKind.RelativeOrAbsolute));
                                break;
                            case "CloseButton":
                                imageBrush.ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Ralmevio SSD ToolKit;component/Images/close.png", System.UriKind.RelativeOrAbsolute));
                                break;
                            case "RefreshButton":
                                imageBrush.ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Ralmevio SSD ToolKit;component/Images/refresh.png", System.UriKind.RelativeOrAbsolute));
                                break;
                            case "MigrationCancelButton":
                                imageBrush.ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Ralmevio SSD ToolKit;component/Images/mig_cancel.png", System.UriKind.RelativeOrAbsolute));
                                break;
                            case "MigrationRefreshButton":
                                imageBrush.ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Ralmevio SSD ToolKit;component/Images/mig_refresh.png", System.UriKind.RelativeOrAbsolute));
                                break;
                            default:
                                return;
                        }
                    }
                    break;
                default:
                    return;

            }
        }

        /// <summary>
        /// Only three names have pressed images, so for MinimizeButton and CloseButton a press
        /// leaves the hover image showing until the release restores the base image.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var sourceTypeName = e.Source.GetType().Name;

            switch (sourceTypeName)
            {
                case "Button":
                    var button = e.Source as Button;
                    // Unlike enter and leave, the press is a routed event, so e.Source can be a
                    // Button inside the associated element when the behavior sits on a container.
                    if (button.Background is ImageBrush imageBrush)
                    {
                        switch (button.Name)
                        {
                            case "RefreshButton":
                                imageBrush.ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Ralmevio SSD ToolKit;component/Images/refresh_pressed.png", System.UriKind.RelativeOrAbsolute));
                                break;
                            case "MigrationCancelButton":
                                imageBrush.ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Ralmevio SSD ToolKit;component/Images/mig_cancel_pressed.png", System.UriKind.RelativeOrAbsolute));
                                break;
                            case "MigrationRefreshButton":
                                imageBrush.ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Ralmevio SSD ToolKit;component/Images/mig_refresh_pressed.png", System.UriKind.RelativeOrAbsolute));
                                break;
                            default:
                                return;
                        }
                    }
                    break;
                default:
                    return;

            }
        }
    }
}
