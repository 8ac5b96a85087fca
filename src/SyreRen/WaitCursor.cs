using System;
using System.Windows.Input;

namespace SyreRen
{
    /// <summary>
    /// Shows the wait cursor while it lives: using (new WaitCursor()) { ... }
    /// </summary>
    class WaitCursor : IDisposable
    {
        private Cursor previousCursor;

        public WaitCursor()
        {
            // Restoring the saved cursor lets nested instances unwind correctly when disposed
            // innermost first.
            previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = previousCursor;
        }
    }
}
