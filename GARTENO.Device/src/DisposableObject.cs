using System;

namespace GARTENO.Device
{
    /// <summary>
    /// Base for objects holding disposable parts; Dispose may run more than once and frees the
    /// managed parts only the first time.
    /// </summary>
    internal abstract class DisposableObject : IDisposable
    {
        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) return;

            if (disposing)
                DisposeManagedComponents();

            _disposed = true;
        }

        protected virtual void DisposeManagedComponents()
        {
        }
    }
}
