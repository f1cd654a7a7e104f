/*
 * Tests DexSegment import, export and merge on a short audit. The static constructor opens and
 * disposes Form1 once before any test, so the segments see what that form sets up.
 */
using System;
using System.IO;
using System.Text;
using Jalbevel;
using Xunit;

namespace Ui.Tests
{
    /// <summary>
    /// The DEX file job's segments, with the hints the program adds (Form1.AddHints).
    /// </summary>
    public class DexSegmentTests
    {
        /// <summary>
        /// The MA5 line's second element "TEMP LOG" is what the segment name MA5_TEMP_LOG is built
        /// from.
        /// </summary>
        const string Audit = "DXS*VMC0000001*VA*V0/6*1\r\nST*001*0001\r\nID1*123456*AB12**1\r\nPA1*10*150\r\nPA1*11*175\r\nMA5*2*TEMP LOG*40\r\nSE*5*0001\r\n";

        static DexSegmentTests()
        {
            Ui.Run(() => Ui.OpenForm1().Dispose());
        }

        static DexSegment Import(string text)
        {
            var seg = new DexSegment("", 0);
            seg.Import(new StringBuilder(text));
            return seg;
        }

        /// <summary>
        /// Compares lines while ignoring the line-ending style and blank lines.
        /// </summary>
        static string[] Lines(string text) => text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

        [Fact]
        public void AnAuditComesBackLineForLine()
        {
            var stream = new MemoryStream();
            Import(Audit).Export(stream);
            Assert.Equal(Lines(Audit), Lines(Encoding.ASCII.GetString(stream.ToArray())));
        }

        [Fact]
        public void AHintedLineTakesItsIndex()
        {
            var seg = Import(Audit);
            // Index 2 comes from the MA5 line's first element. Element 3 is "40" because elements
            // are counted after the segment name.
            Assert.True(seg.InqExists("MA5_TEMP_LOG", 2));
            Assert.True(seg.GetElement("MA5_TEMP_LOG", 2, 3, out string value));
            Assert.Equal("40", value);
        }

        [Fact]
        public void MergeOverwritesMatchingElementsAndAddsMissingSegments()
        {
            var dest = Import(Audit);
            // The source ID1 has only two elements. It replaces element 1 with "999" and leaves
            // element 4, "1", in place, while CA2, which dest lacks, is added.
            Import("ID1*999*AB12\r\nCA2*1*2\r\n").MergeTo(dest);
            dest.GetElement("ID1", 0, 1, out string serial);
            dest.GetElement("ID1", 0, 4, out string kept);
            Assert.Equal(new[] { "999", "1" }, new[] { serial, kept });
            Assert.True(dest.InqExists("CA2", 0));
        }
    }
}
