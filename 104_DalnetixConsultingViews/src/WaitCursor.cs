using System;
using System.Windows.Input;

namespace Dalnetix.Consulting.Views
{
    /// <summary>
    /// Class for show wait cursor.
    /// </summary>
    public class WaitCursor : IDisposable
    {
        /// <summary>
        /// The previous cursor.
        /// </summary>
        private Cursor _previousCursor;

        /// <summary>
        /// The override stays until Dispose restores the prior cursor. Nested instances unwind
        /// correctly when disposed in reverse order.
        /// </summary>
        public WaitCursor()
        {
            _previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = _previousCursor;
        }
    }
}
