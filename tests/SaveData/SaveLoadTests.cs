/*
 * Saves to the Global slot with a password, clears the buffer, loads the slot back and compares
 * the slot data and notes byte for byte. A second test checks that oversize saves are refused and
 * that loading a file that does not exist reports NotFound.
 */
using System.IO;
using Qualalin.Lib;
using Xunit;

namespace Qualalin.Tests.SaveData
{
    public class SaveLoadTests : HostTest
    {
        [Fact]
        public void GlobalSlotIsWrittenEncryptedAndReadBack()
        {
            var sl = new SaveLoad(64, 32, 3, 16) { Password = "pw" };
            byte[] data = new byte[32], note = { 9, 8 };
            for (int i = 0; i < data.Length; i++) data[i] = (byte)(i + 1);
            Assert.True(sl.SaveNonDialog(data, note, SaveLoad.SlotNo.Global, 2));
            string path = Path.Combine(UnityEngine.Application.persistentDataPath, "savedata1.enc");
            // The data is 0x01 to 0x20, so its hex string reads 01-02-…-20, and that run must not
            // appear in the file's hex dump.
            Assert.DoesNotContain(System.BitConverter.ToString(data), System.BitConverter.ToString(File.ReadAllBytes(path)));

            // Clearing the static buffer first means the bytes compared below can only come from
            // the file.
            SaveLoad.ClearDataBuff(SaveLoad.SlotNo.Global);
            Assert.Equal(SaveLoad.ErrorCode.None, sl.LoadNonDialog(SaveLoad.SlotNo.Global));
            sl.GetDataBuff(out byte[] slot, SaveLoad.SlotNo.Global, 2);
            Assert.Equal(data, slot);
            // Index -1 reads back the notes buffer, which may be longer than the note given. Only
            // its first two bytes are compared.
            sl.GetDataBuff(out byte[] notes, SaveLoad.SlotNo.Global, -1);
            Assert.Equal(note, notes[..2]);
        }

        [Fact]
        public void RefusesOversizeDataAndReportsAMissingFile()
        {
            var sl = new SaveLoad(8, 4, 2, 4) { Password = "pw" };
            // A 9-byte System payload is refused under these smaller capacities, as is the Global
            // save to slot 2 with a 4-byte note.
            Assert.False(sl.SaveNonDialog(new byte[9], null, SaveLoad.SlotNo.System, 0));
            Assert.False(sl.SaveNonDialog(new byte[4], new byte[4], SaveLoad.SlotNo.Global, 2));
            // Both saves were refused, so no System file exists and the load reports NotFound.
            Assert.Equal(SaveLoad.ErrorCode.NotFound, sl.LoadNonDialog(SaveLoad.SlotNo.System));
        }
    }
}
