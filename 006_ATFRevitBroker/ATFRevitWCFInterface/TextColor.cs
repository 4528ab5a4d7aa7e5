using System;

namespace ATFRevitWCFInterface
{
    /// <summary>
    /// Sets the console's text colour until disposed: <c>using ( TextColor.Red ) ...</c>.
    /// </summary>
    public sealed class TextColor
        : IDisposable
    {
        private readonly ConsoleColor m_previous;

        private TextColor( ConsoleColor color )
        {
            m_previous = Console.ForegroundColor;
            Console.ForegroundColor = color;
        }

        public static TextColor Red => new TextColor( ConsoleColor.Red );

        public static TextColor Yellow => new TextColor( ConsoleColor.Yellow );

        public void Dispose()
        {
            Console.ForegroundColor = m_previous;
        }
    }
}
