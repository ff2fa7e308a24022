/*
 * Checks the shared helpers against fixed inputs and expected outputs. It covers RGB, COLORREF and
 * brush-string colour conversion, data-file line reading that skips comment lines, and number
 * range and caret checks. It also covers the character rules for library file and author names.
 * All input is built in memory.
 */
using System.IO;
using System.Text;
using Briveto.Madori.Common;
using Xunit;

namespace Calsarix.Tests
{
    public class ColorConvertTests
    {
        [Fact]
        public void ColorrefKeepsRedInTheLowByteAndBlueInTheHighByte()
        {
            var convert = new ColorConvert();
            // 16711680 is 0xFF0000, and red sits in the low byte, so this is blue 255; 0x563412
            // splits into 0x12, 0x34 and 0x56.
            Assert.Equal(new[] { 0, 0, 255 }, convert.Colorref2RGB(16711680));
            Assert.Equal(new[] { 0x12, 0x34, 0x56 }, convert.Colorref2RGB(0x563412));
            Assert.Equal(0x0000FF, convert.RGB2ColorRef(255, 0, 0));
            Assert.Equal(0x563412, convert.RGB2ColorRef((byte)0x12, (byte)0x34, (byte)0x56));
            // Brush strings are #AARRGGBB (or #RRGGBB); the alpha part is dropped.
            Assert.Equal(0xFF0000, convert.Brush2ColorRef("#FF0000FF"));
            // In "#FF0000FF" the digits after the alpha give blue FF, hence 0xFF0000; lowercase
            // hex digits are read too.
            Assert.Equal(0x563412, convert.Brush2ColorRef("#123456"));
            Assert.Equal(0xE0E0E0, convert.Brush2ColorRef("#FFe0e0e0"));
        }
    }

    public class FileReadLineTests
    {
        [Fact]
        public void DataLinesAreReadPastTheCommentLinesTheSaversWrite()
        {
            // A version line, then '#' comment lines, then data, joined with "\n" and ending in a
            // newline.
            string file = string.Join("\n",
                "MIZ02.02",
                "# Calsarix Data File - MIZ02.02",
                "#  Header部:グループ化種別,要素数,グループ要素数",
                "0,1,0",
                "####################",
                "#   文字列:左下:X,Y",
                "10,20",
                "部屋#1",
                "",
                "# end") + "\n";
            using (var reader = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(file))))
            {
                var read = new FileReadLine();
                // A line without the separator comes back as one element, and the comment lines
                // before "0,1,0" are passed over.
                Assert.Equal(new[] { "MIZ02.02" }, read.GetReadLine(reader, ','));
                Assert.Equal(new[] { "0", "1", "0" }, read.GetReadLine(reader, ','));
                // GetReadLineSub returns the next data line whole, unsplit.
                Assert.Equal("10,20", read.GetReadLineSub(reader));
                // Only a '#' at the start marks a comment: a text line with '#' inside and an
                // empty text line are data.
                Assert.Equal("部屋#1", read.GetReadLineSub(reader));
                Assert.Equal("", read.GetReadLineSub(reader));
                // Only "# end" is left, so both readers reach the end of the stream and give null.
                Assert.Null(read.GetReadLineSub(reader));
                Assert.Null(read.GetReadLine(reader, ','));
            }
        }
    }

    public class DataCheckTests
    {
        [Fact]
        public void ANumberPassesOnlyInsideItsRangeAndEmptyTextPasses()
        {
            // The bounds are inclusive: -360 and 360 pass, 360.01 fails, and 0 fails against a
            // minimum of 0.01.
            Assert.True(DataCheck.CheckIsDouble("12.5", 0.01, 1000000));
            Assert.True(DataCheck.CheckIsDouble("-360", -360, 360));
            Assert.True(DataCheck.CheckIsDouble("360", -360, 360));
            Assert.False(DataCheck.CheckIsDouble("360.01", -360, 360));
            Assert.False(DataCheck.CheckIsDouble("0", 0.01, 1000000));
            Assert.False(DataCheck.CheckIsDouble("1.2.3", 0.01, 1000000));
            Assert.True(DataCheck.CheckIsDouble("", 0.01, 1000000));
        }

        [Fact]
        public void TheCaretGoesWhereTheRejectedTextLeavesThePreviousOne()
        {
            // Each expected position is the length of the common prefix: "12.3" and "123" share
            // "12" (2), "1234" keeps all of "123" (3), and an empty text shares nothing (0).
            Assert.Equal(2, DataCheck.CheckIsPos("12.3", "123"));
            Assert.Equal(3, DataCheck.CheckIsPos("1234", "123"));
            Assert.Equal(0, DataCheck.CheckIsPos("9", ""));
        }
    }

    public class CommonFunctionTests
    {
        [Fact]
        public void LibraryNamesRejectTheCharactersWindowsFileNamesCannotHold()
        {
            var common = new CommonFunction();
            // The tab is rejected along with the nine characters Windows forbids in file names.
            foreach (char c in "\\/:*?\"<>|\t")
            {
                Assert.True(common.IsInvalidLibraryFileNameChars(c.ToString()), c.ToString());
            }
            foreach (char c in "Plan-1_あ図 .mzl")
            {
                Assert.False(common.IsInvalidLibraryFileNameChars(c.ToString()), c.ToString());
            }
        }

        [Fact]
        public void FullWidthCharactersCountTwoBytesAndHalfWidthOnesOne()
        {
            var common = new CommonFunction();
            // The author name may hold 16 bytes: 8 full-width or 16 half-width characters.
            Assert.Equal(16, common.GetStringToByte("作成者名作成者名"));
            Assert.Equal(9, common.GetStringToByte("ﾀﾛｳabcd12"));
            Assert.True(common.IsZenkaku("Ａ"));
            Assert.True(common.IsZenkaku("あ"));
            Assert.False(common.IsZenkaku("A"));
            Assert.False(common.IsZenkaku("ｱ"));
            // Half-width characters an author name may hold.
            Assert.True(common.IsInvalidLibraryUserNameChars("a"));
            Assert.True(common.IsInvalidLibraryUserNameChars("_"));
            Assert.False(common.IsInvalidLibraryUserNameChars("@"));
            Assert.False(common.IsInvalidLibraryUserNameChars(","));
        }
    }
}
