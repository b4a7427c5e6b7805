/*
 * Checks a position index read from a light emitting object's table. It also checks that lamp
 * selection records passed in and returned through unmanaged memory are all kept.
 */
using System;
using System.Runtime.InteropServices;
using Landeno.Ralneren.UnifiedLuminaireData;
using Xunit;

namespace Program.Tests.UnifiedLuminaireData
{
    public class LightEmittingObjTests
    {
        /// <summary>
        /// Expects the exact table value 3.91 for these node arguments, to six decimals.
        /// </summary>
        [Fact]
        public void PositionIndex_IsReadFromTheRowOfTAndTheColumnOfH()
        {
            // H/R = 0.5 and T/R = 1.0 are grid nodes of the position index table.
            Assert.Equal(3.91, new LightEmittingObjClass().get_PositionIndex(0.5, 1.0, 1.0), 6);
        }

        [Fact]
        public void LampSelectionData_EveryRecordIsStoredAndHandedOutOnce()
        {
            var leo = new LightEmittingObjClass();
            var records = new[]
            {
                new LampSelectionData { ParamsVersion = 1, LampType = "LED", Manufacturer = "Acme", SocketType = "GU10", BallastType = "none", Power = 7 },
                new LampSelectionData { ParamsVersion = 1, LampType = "T5", Manufacturer = "Other", SocketType = "G5", BallastType = "EB", Power = 28 }
            };
            // The count and a reference to the first element hand over the whole array as one
            // contiguous block.
            leo.put_LampSelectionData(records.Length, ref records[0]);

            // The slot holds one pointer, into which the getter writes the address of the stored
            // records.
            var slot = Marshal.AllocHGlobal(IntPtr.Size);
            leo.get_LampSelectionData(out int count, slot);
            // The second record starts one marshalled struct size past that address.
            var second = Marshal.PtrToStructure<LampSelectionData>(Marshal.ReadIntPtr(slot) + Marshal.SizeOf<LampSelectionData>());
            Marshal.FreeHGlobal(slot);

            Assert.Equal((2, 2), (leo.NrLampSelectionData, count));
            Assert.Equal(("T5", "G5", 28.0), (second.LampType, second.SocketType, second.Power));
        }
    }
}
