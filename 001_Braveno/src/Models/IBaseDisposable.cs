using System;
using System.Diagnostics.Contracts;
using System.Runtime.CompilerServices;

namespace Braveno.Models
{
    /// <summary>
    /// This class is used to implement the IDisposable pattern
    /// </summary>
    public class IBaseDisposable : IDisposable
    {
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// Explicit implementation, so Dispose is reachable only through an IDisposable reference
        /// or a using statement.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
        }
    }
}
