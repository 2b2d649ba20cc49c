// Stands in for NModbus's stream resource: the byte link (a serial port) a master talks over.
using System;

namespace NModbus
{
    public interface IStreamResource : IDisposable
    {
        int ReadTimeout { get; set; }
        int WriteTimeout { get; set; }

        /// <summary>
        /// Reads up to count bytes; throws TimeoutException when nothing arrives within ReadTimeout.
        /// </summary>
        int Read(byte[] buffer, int offset, int count);
        void Write(byte[] buffer, int offset, int count);
        void DiscardInBuffer();
    }
}
