using System.Runtime.InteropServices;
using System.Text;

namespace Protocol.Tests;

/// <summary>
/// A pseudo-terminal: the code under test opens SlavePath as its serial port, the test plays the
/// other end of the cable on the master side.
/// </summary>
sealed class Pty : IDisposable
{
    [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
    [DllImport("libc")] static extern int grantpt(int fd);
    [DllImport("libc")] static extern int unlockpt(int fd);
    [DllImport("libc")] static extern int ptsname_r(int fd, byte[] buf, nint len);
    [DllImport("libc")] static extern int close(int fd);
    [DllImport("libc")] static extern nint read(int fd, byte[] buf, nint count);
    [DllImport("libc")] static extern nint write(int fd, byte[] buf, nint count);
    [DllImport("libc")] static extern int poll(ref PollFd fds, uint nfds, int timeout);

    [StructLayout(LayoutKind.Sequential)]
    struct PollFd { public int Fd; public short Events; public short REvents; }

    readonly int m_Fd;
    public readonly string SlavePath;

    public Pty()
    {
        m_Fd = posix_openpt(0x102); // O_RDWR | O_NOCTTY
        grantpt(m_Fd);
        unlockpt(m_Fd);
        // ptsname_r, not ptsname: the test classes open their terminals in parallel.
        var name = new byte[64];
        ptsname_r(m_Fd, name, name.Length);
        SlavePath = Encoding.ASCII.GetString(name, 0, Array.IndexOf(name, (byte)0));
    }

    public void Write(string s) => Write(Encoding.Latin1.GetBytes(s));

    public void Write(byte[] data) => write(m_Fd, data, data.Length);

    /// <summary>Reads exactly iCount bytes, or fails after iMs without them.</summary>
    public string Read(int iCount, int iMs = 3000)
    {
        var sb = new StringBuilder();
        var deadline = DateTime.UtcNow.AddMilliseconds(iMs);
        var buf = new byte[1];
        while (sb.Length < iCount)
        {
            int iLeft = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
            var pfd = new PollFd { Fd = m_Fd, Events = 1 };
            if (iLeft <= 0 || poll(ref pfd, 1, iLeft) <= 0 || (pfd.REvents & 1) == 0 || read(m_Fd, buf, 1) != 1)
            {
                // POLLHUP until the port is opened: wait a little and look again.
                Thread.Sleep(20);
                if (DateTime.UtcNow < deadline) continue;
                throw new TimeoutException($"read {sb.Length} of {iCount} bytes: {Show(sb.ToString())}");
            }
            sb.Append((char)buf[0]);
        }
        return sb.ToString();
    }

    public static string Show(string s) => string.Concat(s.Select(c => c < ' ' ? $"<{(int)c:X2}>" : c.ToString()));

    public void Dispose() => close(m_Fd);
}
