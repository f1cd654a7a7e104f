/*
 * Runs PrileFen.Dex against a pty that plays the vending machine. Session points Dex at the pty
 * and records each DexEv together with Dex.BlockCount at that moment, and it sets Ended on
 * SESSION_COMPLETE or DEX_ABORT. Crc and Block build the frames the machine sends. Handshakes
 * replays the first handshake, led by Dex, and the second, led by the machine, up to the ENQ that
 * opens data transfer. Each test then checks the replies Dex writes and the order of its events.
 */
using System.Collections.Concurrent;
using PrileFen;
using Xunit;

namespace Protocol.Tests;

/// <summary>
/// PrileFen.Dex reads an audit over SerialDex; the test plays the vending machine on a pty.
/// </summary>
public class DexTests
{
    const string DLE = "\x10", ENQ = "\x05", EOT = "\x04", NAK = "\x15";

    /// <summary>
    /// CRC-16 using the reflected polynomial 0xA001 and starting from 0, taken over each char's
    /// code.
    /// </summary>
    static int Crc(string s)
    {
        int crc = 0;
        foreach (char c in s)
        {
            crc ^= c;
            for (int i = 0; i < 8; i++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
        }
        return crc;
    }

    static string Block(string start, string text, string end)
    {
        int crc = Crc(text + end);
        // The CRC covers the text and the end char but not the DLEs or the start char, and it is
        // sent low byte first.
        return DLE + start + text + DLE + end + (char)(crc & 0xFF) + (char)(crc >> 8);
    }

    sealed class Session
    {
        public readonly Dex Dex = new Dex();
        public readonly ConcurrentQueue<(DexEvEnum Ev, string Data, int Count)> Events = new();
        public readonly ManualResetEventSlim Ended = new();

        public Session(string port)
        {
            Dex.Port = port;
            Dex.DexEv += (s, e) =>
            {
                Events.Enqueue((e.DexEv, e.DexData, Dex.BlockCount));
                if (e.DexEv == DexEvEnum.SESSION_COMPLETE || e.DexEv == DexEvEnum.DEX_ABORT) Ended.Set();
            };
        }

        public DexEvEnum[] Kinds => Events.Select(e => e.Ev).ToArray();
    }

    /// <summary>Both handshakes, as the machine sees them, up to its first data ENQ.</summary>
    static void Handshakes(Pty machine)
    {
        Assert.Equal(ENQ, machine.Read(1));
        machine.Write(DLE + "0");
        // The 23 bytes are: DLE SOH at 0–1, 17 text chars at 2–18, DLE ETX at 19–20 and the CRC at
        // 21–22. Substring(12, 9) takes the last seven text chars plus DLE ETX.
        string hs1 = machine.Read(23);
        Assert.Equal(DLE + "\x01", hs1.Substring(0, 2));
        Assert.Equal("RR00L06" + DLE + "\x03", hs1.Substring(12, 9));
        Assert.Equal(Crc(hs1.Substring(2, 17) + "\x03"), hs1[21] | hs1[22] << 8);
        // Acknowledgements alternate between DLE '0' and DLE '1'; the ENQ was answered with '0',
        // so the handshake block is answered with '1'.
        machine.Write(DLE + "1");
        Assert.Equal(EOT, machine.Read(1));
        // From here the machine leads. Its ENQ gets DLE '0', its handshake block gets DLE '1', and
        // EOT closes the handshake.
        machine.Write(ENQ);
        Assert.Equal(DLE + "0", machine.Read(2));
        machine.Write(Block("\x01", "00" + "VM00000001" + "R00L06", "\x03"));
        Assert.Equal(DLE + "1", machine.Read(2));
        machine.Write(EOT);
        machine.Write(ENQ);
        Assert.Equal(DLE + "0", machine.Read(2));
    }

    [Fact]
    public void ReadsAnAuditSentInThreeBlocks()
    {
        string[] blocks = { "DXS*VMC0000001*VA*V0/6*1\r\nST*001*0001\r\n", "ID1*123456*AB12**1\r\nCA2*1500*30*1500*30\r\n", "G85*1A2B\r\nSE*5*0001\r\nDXE*1*1\r\n" };
        using var machine = new Pty();
        var session = new Session(machine.SlavePath);
        Assert.True(session.Dex.Start("R"));
        Handshakes(machine);
        // The data ENQ took DLE '0', so the block replies carry on alternating from '1'.
        string[] acks = { DLE + "1", DLE + "0", DLE + "1" };
        for (int i = 0; i < 3; i++)
        {
            // ETB (0x17) ends the blocks that more blocks follow; ETX ends the last one.
            machine.Write(Block("\x02", blocks[i], i < 2 ? "\x17" : "\x03"));
            Assert.Equal(acks[i], machine.Read(2));
        }
        machine.Write(EOT);

        Assert.True(session.Ended.Wait(3000));
        Assert.Equal(new[] { DexEvEnum.HS1OK, DexEvEnum.HS2OK, DexEvEnum.RCV_BLOCK, DexEvEnum.RCV_BLOCK, DexEvEnum.RCV_BLOCK, DexEvEnum.SESSION_COMPLETE }, session.Kinds);
        var received = session.Events.Where(e => e.Ev == DexEvEnum.RCV_BLOCK).ToArray();
        // BlockCount is read inside the handler, so it counts the blocks taken up to and including
        // the one being reported.
        Assert.Equal(new[] { 1, 2, 3 }, received.Select(e => e.Count));
        Assert.Equal(string.Concat(blocks), string.Concat(received.Select(e => e.Data)));
    }

    [Fact]
    public void NaksABadBlockAndTakesItsResend()
    {
        using var machine = new Pty();
        var session = new Session(machine.SlavePath);
        Assert.True(session.Dex.Start("R"));
        Handshakes(machine);
        // DEX-UCS check value: DLE STX 123456789 DLE ETX carries CRC 0xD03A, low byte first.
        machine.Write(DLE + "\x02" + "123456789" + DLE + "\x03" + "\x3A\xD1");
        // Only the CRC high byte differs between the two frames. The bad frame gets NAK and a
        // DEX_ERROR, and the resend gets DLE '1' as a first block would.
        Assert.Equal(NAK, machine.Read(1));
        machine.Write(DLE + "\x02" + "123456789" + DLE + "\x03" + "\x3A\xD0");
        Assert.Equal(DLE + "1", machine.Read(2));
        machine.Write(EOT);

        Assert.True(session.Ended.Wait(3000));
        Assert.Equal(new[] { DexEvEnum.HS1OK, DexEvEnum.HS2OK, DexEvEnum.DEX_ERROR, DexEvEnum.RCV_BLOCK, DexEvEnum.SESSION_COMPLETE }, session.Kinds);
        Assert.Equal("123456789", session.Events.Single(e => e.Ev == DexEvEnum.RCV_BLOCK).Data);
    }

    [Fact]
    public void WackDelaysAndASilentMachineEndsInAbort()
    {
        using var machine = new Pty();
        var session = new Session(machine.SlavePath);
        Assert.True(session.Dex.Start("R"));
        Assert.Equal(ENQ, machine.Read(1));
        // DLE ';' is a wait reply. Dex reports DEX_DELAY and sends ENQ again; when the machine
        // stays silent after that, Dex aborts and sends EOT.
        machine.Write(DLE + ";");
        Assert.Equal(ENQ, machine.Read(1));

        Assert.True(session.Ended.Wait(5000));
        Assert.Equal(new[] { DexEvEnum.DEX_DELAY, DexEvEnum.DEX_ABORT }, session.Kinds);
        Assert.Equal(EOT, machine.Read(1));
        // The link is closed: a new session can start.
        Assert.True(session.Dex.Start("R"));
        // Ends the second session so the pty can be closed.
        session.Dex.Abort();
    }

    [Fact]
    public void StartRefusesAMissingPortAndOtherCommands()
    {
        var dex = new Dex { Port = "/dev/no-such-port" };
        Assert.False(dex.Start("R"));
        using var machine = new Pty();
        dex.Port = machine.SlavePath;
        // The port opens, but any command other than "R" is refused.
        Assert.False(dex.Start("W"));
    }
}
