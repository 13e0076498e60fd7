// Stand-in for System.IO.Ports.SerialPort, compiled instead of the real class when the build is
// not on Windows (see src/IEC1107C_4P.csproj). Mono's SerialPort cannot run this program: its
// ReceivedBytesThreshold setter throws NotImplementedException, it never raises DataReceived, and
// its Open fails on a pseudo-terminal. This class holds only the members that src/ calls. It opens
// the named device file as it stands (the line settings are kept as values only: the device, a
// pseudo-terminal here, is set up by whoever made it), reads it on a worker thread and raises
// DataReceived for what arrives. Mono's Windows Forms cannot take that event on a worker thread,
// so it is posted to the synchronization context captured at Open, where there is one. The
// event's arguments are null, as SerialDataReceivedEventArgs has no public constructor.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.IO.Ports
{
    public class SerialPort
    {
        const int O_RDWR = 2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800, POLLIN = 1, EAGAIN = 11;

        [StructLayout(LayoutKind.Sequential)]
        struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)]
        static extern int close(int fd);
        [DllImport("libc", SetLastError = true)]
        static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)]
        static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)]
        static extern int poll(ref PollFd fds, uint count, int timeout);

        volatile int fd = -1;
        Thread reader;
        SynchronizationContext context;
        readonly List<byte> received = new List<byte>();

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public int ReadTimeout { get; set; } = -1;
        public int ReadBufferSize { get; set; }
        public int WriteBufferSize { get; set; }
        public int ReceivedBytesThreshold { get; set; }
        public event SerialDataReceivedEventHandler DataReceived;

        public bool IsOpen
        {
            get { return fd >= 0; }
        }

        public int BytesToRead
        {
            get { lock (received) return received.Count; }
        }

        public static string[] GetPortNames()
        {
            List<string> names = new List<string>();
            foreach (string pattern in new[] { "ttyS*", "ttyUSB*", "ttyACM*" })
                names.AddRange(Directory.GetFiles("/dev", pattern));
            return names.ToArray();
        }

        public void Open()
        {
            if (IsOpen)
                throw new InvalidOperationException("The port is already open.");
            int handle = open(PortName, O_RDWR | O_NOCTTY | O_NONBLOCK);
            if (handle < 0)
                throw new IOException("The port " + PortName + " cannot be opened (errno " + Marshal.GetLastWin32Error() + ").");
            lock (received)
                received.Clear();
            context = SynchronizationContext.Current;
            fd = handle;
            reader = new Thread(ReadLoop) { IsBackground = true };
            reader.Start(handle);
        }

        public void Close()
        {
            int handle = fd;
            if (handle < 0)
                return;
            fd = -1;
            reader.Join();
            close(handle);
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            lock (received)
            {
                if (received.Count == 0)
                    Monitor.Wait(received, ReadTimeout);
                if (received.Count == 0)
                    throw new TimeoutException();
                int n = Math.Min(count, received.Count);
                received.CopyTo(0, buffer, offset, n);
                received.RemoveRange(0, n);
                return n;
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (!IsOpen)
                throw new InvalidOperationException("The port is closed.");
            int done = 0;
            while (done < count)
            {
                byte[] part = new byte[count - done];
                Array.Copy(buffer, offset + done, part, 0, part.Length);
                int n = (int)write(fd, part, (IntPtr)part.Length);
                if (n > 0)
                    done += n;
                else if (Marshal.GetLastWin32Error() == EAGAIN)
                    Thread.Sleep(1);
                else
                    throw new IOException("Writing to " + PortName + " failed.");
            }
        }

        void ReadLoop(object state)
        {
            int handle = (int)state;
            byte[] buffer = new byte[256];
            PollFd ready = new PollFd { fd = handle, events = POLLIN };
            while (fd == handle)
            {
                if (poll(ref ready, 1, 50) <= 0)
                    continue;
                int n = (int)read(handle, buffer, (IntPtr)buffer.Length);
                if (n <= 0)
                {
                    // Nothing to read: the far end is gone or not yet there.
                    Thread.Sleep(50);
                    continue;
                }
                lock (received)
                {
                    for (int i = 0; i < n; i++)
                        received.Add(buffer[i]);
                    Monitor.PulseAll(received);
                }
                Raise();
            }
        }

        void Raise()
        {
            SerialDataReceivedEventHandler handler = DataReceived;
            if (handler == null)
                return;
            if (context == null)
                handler(this, null);
            else
                context.Post(delegate
                {
                    if (BytesToRead > 0)
                        handler(this, null);
                }, null);
        }
    }
}
