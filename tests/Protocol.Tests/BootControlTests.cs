/*
 * Drives BootControl against a pty that plays the bootloader. Start writes a temp file holding a
 * '!' disclaimer record and the four Rows, registers a Listener, calls StartProgramming and
 * answers the hello record. The test then reads each record and replies ACK or NAK, and checks the
 * event ids that were gathered. Listener sets Ended when one of the ids 600, 603, 608 or 609
 * arrives, so each test waits on Ended before it reads Ids.
 */
using System.Collections.Concurrent;
using System.Text;
using Jalbevel;
using Xunit;

namespace Protocol.Tests;

/// <summary>
/// BootControl over BootMessage and BootCom; the test plays the bootloader on a pty.
/// </summary>
public class BootControlTests
{
    /// <summary>
    /// Single-byte bootloader replies: ACK takes a record, NAK asks for it again, and BUSY is sent
    /// just ahead of the ACK for the reboot record.
    /// </summary>
    const string ACK = "\x06", NAK = "\x15", BUSY = "\x11";

    sealed class Listener : IEventListener
    {
        public readonly ConcurrentQueue<(int Id, int Data, string Text)> Events = new();
        public readonly ManualResetEventSlim Ended = new();

        public void OnNotification(IEventPublisher publisher, PublisherListenerEventArgs args)
        {
            Events.Enqueue((args.EventID, args.EventIntData, args.EventFormattedData));
            // In these tests these ids end a run: 608 after success, 609 after three NAKs, 603 for
            // a missing file and 600 for a missing port.
            if (new[] { 600, 603, 608, 609 }.Contains(args.EventID)) Ended.Set();
        }

        public int[] Ids => Events.Select(e => e.Id).ToArray();
    }

    /// <summary>
    /// Layout: '&gt;', type, data length plus one, a zero byte, the data, then the complement of
    /// the low byte of the sum of every earlier byte. Example: Record('H') is '&gt;' 'H' 1 0, sum
    /// 135, checksum 120, five chars in all. Latin1 keeps one char per byte, so the string length
    /// is the byte count.
    /// </summary>
    static string Record(char type, params byte[] data)
    {
        var r = new List<byte> { (byte)'>', (byte)type, (byte)(data.Length + 1), 0 };
        r.AddRange(data);
        r.Add((byte)~r.Sum(b => b));
        return Encoding.Latin1.GetString(r.ToArray());
    }

    /// <summary>
    /// The four records are 9, 7, 8 and 6 chars long, so their running totals are 9, 16, 24 and 30,
    /// which the 607 events report.
    /// </summary>
    static readonly string[] Rows = { Record('1', 0, 1, 2, 3), Record('1', 4, 5), Record('2', 6, 7, 8), Record('3', 9) };

    /// <summary>Starts programming a disclaimer and four records, answers hello, returns the listener.</summary>
    static Listener Start(Pty boot, string port, string file = null, string hello = null)
    {
        // The disclaimer record is 8 chars, which makes the file 38 chars long. It is never sent
        // to the pty, because the first read after the hello is Rows[0].
        if (file == null)
        {
            file = Path.GetTempFileName();
            File.WriteAllText(file, Record('!', (byte)'(', (byte)'c', (byte)')') + string.Concat(Rows), Encoding.Latin1);
        }
        var listener = new Listener();
        var control = new BootControl();
        control.RegisterListener(listener);
        control.StartProgramming(port, file);
        // A null boot skips the hello for runs that fail before they talk to the port.
        if (boot != null)
        {
            Assert.Equal(Record('H'), boot.Read(5));
            // By default the hello reply carries one data byte. TakesAHelloReplyWithNoData passes
            // an empty 'H' record instead.
            boot.Write(hello ?? Record('H', 0x12));
        }
        return listener;
    }

    /// <summary>Acknowledges each record, then the reboot with BUSY and ACK in one write.</summary>
    static void AcknowledgeAll(Pty boot)
    {
        foreach (string row in Rows)
        {
            Assert.Equal(row, boot.Read(row.Length));
            boot.Write(ACK);
        }
        Assert.Equal(Record('R'), boot.Read(5));
        // Sending both bytes in one write checks that BUSY is skipped and the ACK that follows in
        // the same read is still taken.
        boot.Write(BUSY + ACK);
    }

    [Fact]
    public void ProgramsAFileRecordByRecord()
    {
        using var boot = new Pty();
        var listener = Start(boot, boot.SlavePath);
        AcknowledgeAll(boot);

        Assert.True(listener.Ended.Wait(5000));
        Assert.Equal(new[] { 601, 602, 604, 610, 607, 607, 607, 607, 605, 608 }, listener.Ids);
        Assert.Equal(boot.SlavePath, listener.Events.First().Text);
        // 604 carries the whole file size: 8 for the disclaimer plus 30 for the rows.
        Assert.Equal(8 + 30, listener.Events.Single(e => e.Id == 604).Data);
        Assert.Equal(new[] { 9, 16, 24, 30 }, listener.Events.Where(e => e.Id == 607).Select(e => e.Data));
    }

    [Fact]
    public void ResendsARecordAfterANak()
    {
        using var boot = new Pty();
        var listener = Start(boot, boot.SlavePath);
        Assert.Equal(Rows[0], boot.Read(Rows[0].Length));
        boot.Write(NAK);
        AcknowledgeAll(boot);

        Assert.True(listener.Ended.Wait(5000));
        Assert.Equal(608, listener.Ids.Last());
    }

    [Fact]
    public void TakesAHelloReplyWithNoData()
    {
        using var boot = new Pty();
        var listener = Start(boot, boot.SlavePath, hello: Record('H'));
        AcknowledgeAll(boot);

        Assert.True(listener.Ended.Wait(5000));
        Assert.Equal(608, listener.Ids.Last());
    }

    [Fact]
    public void FailsAfterThreeNaks()
    {
        using var boot = new Pty();
        var listener = Start(boot, boot.SlavePath);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(Rows[0], boot.Read(Rows[0].Length));
            boot.Write(NAK);
        }

        Assert.True(listener.Ended.Wait(5000));
        Assert.Equal(new[] { 601, 602, 604, 610, 609 }, listener.Ids);
        // After the third NAK nothing more is written to the port, so this read must time out.
        Assert.Throws<TimeoutException>(() => boot.Read(1, 300));
    }

    [Fact]
    public void ReportsAMissingFileOrPort()
    {
        using var boot = new Pty();
        var listener = Start(null, boot.SlavePath, "/no/such/firmware.hex");
        Assert.True(listener.Ended.Wait(5000));
        Assert.Equal(new[] { 601, 603 }, listener.Ids);

        listener = Start(null, "/dev/no-such-port");
        Assert.True(listener.Ended.Wait(5000));
        Assert.Equal(new[] { 600 }, listener.Ids);
    }
}
