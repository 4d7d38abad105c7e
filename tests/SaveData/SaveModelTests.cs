/*
 * Checks the flag and branch tables and the note model without the save files: each table's index
 * bounds, its byte round trip through WriteByte/ReadByte or CopyTo/CopyFrom, and how the note
 * ranks trust and fills in its default names.
 */
using Qualalin.Game;
using Xunit;

namespace Qualalin.Tests.SaveData
{
    public class SaveModelTests : HostTest
    {
        [Fact]
        public void FlagTablesKeepTheirBoundsAndMergeOnRead()
        {
            // With 20 flags, indices 0 to 19 are valid. Set(20) has no effect, and Get(20) reads
            // false.
            var bits = new BitFlag(20, 4);
            bits.Set(19); bits.Set(20);
            Assert.True(bits.Get(19));
            Assert.False(bits.Get(20) || bits.Get(18));
            var other = new BitFlag(20, 4);
            other.Set(0);
            // The target already has flag 0 and keeps it next to 19, so ReadByte merges rather
            // than replaces.
            other.ReadByte(bits.WriteByte(out _));
            Assert.True(other.Get(0) && other.Get(19));
            bits.Clr(19);
            Assert.False(bits.Get(19));

            var bools = new BoolFlag(10, 16);
            bools.Set(-1); bools.Set(10); bools.Set(9);
            Assert.False(bools.Get(-1) || bools.Get(10));
            var packed = new byte[2];
            bools.CopyTo(packed);
            // Index 9 packs into byte 9 / 8 = 1 at bit 9 % 8 = 1, giving 1 << 1 = 2, so the bytes
            // are { 0, 2 }.
            Assert.Equal(new byte[] { 0, 2 }, packed);
            var unpacked = new BoolFlag(10, 16);
            unpacked.CopyFrom(packed);
            Assert.True(unpacked.Get(9));

            var ints = new IntFlag(2, 3);
            ints.Set(0, -5); ints.Set(1, 20000); ints.Set(2, 7);
            // CheckLimit raises -5 to 0 and lowers 20000 to 10000. Index 2 reads 0 because Set(2,
            // 7) took no effect on this table.
            ints.CheckLimit();
            Assert.Equal((0, 10000, 0), (ints.Get(0), ints.Get(1), ints.Get(2)));
            var intsBack = new IntFlag(2, 3);
            intsBack.ReadByte(ints.WriteByte(out _));
            Assert.Equal(10000, intsBack.Get(1));

            var br = new Branchs(8, 32);
            br.Set("S_A", 1, 0); br.Set("S_A", 1, 0); br.Set("S_B", 2, 1);
            var read = new Branchs(8, 32);
            read.Set("S_B", 2, 1);
            var block = br.WriteByte(out _);
            Assert.Equal(br.Length(), block.Length);
            read.ReadByte(block);
            // The repeated S_A was kept once. ReadByte keeps the reader's S_B and appends S_A, and
            // each label reads as name@n@m.
            Assert.Equal(new[] { "S_B@2@1", "S_A@1@0" }, read.lbl);
            br.Set("S_LONG_NAME_THAT_FILLS", 10, 10);
            var cut = new Branchs(8, 32);
            // With the long label added, a Branchs(8, 32) reader keeps only the two labels ahead
            // of it and drops the last.
            cut.ReadByte(br.WriteByte(out _));
            Assert.Equal(new[] { "S_A@1@0", "S_B@2@1" }, cut.lbl);
        }

        [Fact]
        public void TrustOrderAndNamesOfTheNote()
        {
            var game = Rig.Boot();
            var note = game.gbal.note;
            note.trust = new[] { 90, 10, 50, 50, 80, 0, 0, 0, 0, 0, 0 };
            note.version = 1 << 4;
            note.Trust();
            // index 0 always last; a version bit puts its character below every other; equal trust keeps the lower index first
            Assert.Equal(new[] { 2, 3, 1, 5, 6, 7, 8, 9, 10, 4, 0 }, note.trustUpper);
            // 190 is 10 + 50 + 50 + 80; index 0's 90 is left out of the sum.
            Assert.Equal(190, note.trustSum);

            game.penv.options.LanguageMode = Language.Mode.En;
            note.InitData();
            Assert.Equal(("Sakuraba", "Suzuka", PrjAssign.Year.GEN1), (note.lname, note.fname, note.year));
            // GetNames joins last and first name with a tab.
            Assert.Equal("Sakuraba\tSuzuka", game.gbal.GetNames());

            var env = new PlayEnv(8);
            env.NameToByte("桜庭\t鈴花");
            // NameToByte keeps the first 8 UTF-8 bytes of the name, which is cut in the middle of
            // a character.
            Assert.Equal(System.Text.Encoding.UTF8.GetBytes("桜庭\t鈴花")[..8], env.namebuf);
            env.NameToByte("A");
            // A shorter name is padded with zero bytes, which NameToString returns as '\0'
            // characters.
            Assert.Equal("A\0\0\0\0\0\0\0", env.NameToString());
        }
    }
}
