// Stand-in for WPF's command manager (Mono has no WPF): asking the commands to requery whether they can run
// raises RequerySuggested.
namespace System.Windows.Input
{
    public static class CommandManager
    {
        public static event EventHandler RequerySuggested;

        public static void InvalidateRequerySuggested()
        {
            RequerySuggested?.Invoke(null, EventArgs.Empty);
        }
    }
}
