/*
 * Shows a modal dialog when the license check fails. The dialog is owned by the host's main window
 * when that window is backed by a WPF HwndSource, and its hyperlinks are opened outside the
 * dialog. An attached bool property lets markup close the window that holds an element by setting
 * the property to true.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Navigation;

namespace Autodesk.Revit.GenerativeDesignMain.Application
{
    public partial class NoCollectionEntitlementDialog : Window
    {
        public NoCollectionEntitlementDialog()
        {
            InitializeComponent();
        }

        public static void ShowNoCollectionEntitlementDialog()
        {
            var dialog = new NoCollectionEntitlementDialog();

            // If the Revit window was found, set it as the parent window of the dialog
            var hwndSource = HwndSource.FromHwnd(Process.GetCurrentProcess().MainWindowHandle);
            if (null != hwndSource)
            {
                var revitMainWindow = hwndSource.RootVisual as Window;
                dialog.Owner = revitMainWindow;
            }

            dialog.ShowDialog();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Starts the link's absolute URI as a new process. Marking the event handled stops the
            // dialog from navigating itself.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }

    public static class NoCollectionEntitlementDialogBehaviors
    {
        public static readonly DependencyProperty CloseProperty =
            DependencyProperty.RegisterAttached("Close", typeof(bool), typeof(NoCollectionEntitlementDialogBehaviors), new UIPropertyMetadata(false, OnClose));

        public static void SetClose(DependencyObject target, bool value)
        {
            target.SetValue(CloseProperty, value);
        }

        public static object GetClose(DependencyObject target)
        {
            return target.GetValue(CloseProperty);
        }

        private static void OnClose(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true closes the window. Setting false or clearing the value does
            // nothing.
            if (e.NewValue is bool && (bool)e.NewValue == true)
            {
                var window = GetWindow(sender);
                if (window != null)
                    window.Close();
            }
        }

        private static Window GetWindow(DependencyObject sender)
        {
            Window window = null;
            if (sender is Window)
                window = (Window)sender;

            // A Window sender closes itself. Any other element resolves to its containing window,
            // which may be null, in which case nothing is closed.
            return window ?? Window.GetWindow(sender);
        }
    }
}
