/*
 * Base for wave-spotter implementations that send their data through a Windows mailslot. A
 * subclass's Spot can turn structures such as MailslotMessage into bytes with StructureToBytes and
 * pass them to WriteBytesToMailslot. Every send opens the named mailslot, which must already
 * exist, writes the whole buffer in one WriteFile call, and closes the handle. No handle is kept
 * between sends.
 */
using System;
using System.Runtime.InteropServices;

namespace cylerel.WaveSpotting
{
	public abstract class MailslotTarget : IWaveSpotterImpl 
	{
		#region public abstract methods
		public abstract bool Spot(string[] files, Options options);
		#endregion

		#region protected methods
		#region structure serialization and transfer helpers
		/// <summary>
		/// Sequential layout of two 32-bit fields gives an 8-byte block, id first and data size
		/// second, which is what StructureToBytes copies out.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
		protected struct MailslotMessage
		{
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 MesssageId;
			[MarshalAs(UnmanagedType.U4)]
			public UInt32 DataSize;
		}

		/// <summary>
		/// Copies the structure's unmanaged layout into a new array through a temporary HGlobal
		/// buffer of Marshal.SizeOf bytes. A MailslotMessage yields 8 bytes.
		/// </summary>
		protected byte[] StructureToBytes(object structure)
		{
			int size = Marshal.SizeOf(structure);
			byte[] bytes = new byte[size];
			IntPtr mem = Marshal.AllocHGlobal(size);
			Marshal.StructureToPtr(structure, mem, true);
			Marshal.Copy(mem, bytes, 0, size);
			Marshal.FreeHGlobal(mem);
			return bytes;
		}

		protected bool WriteBytesToMailslot(string mailslotName, byte[] bytes)
		{
			NativeMethods.SafeMailslotHandle hMailslot = OpenMailslot(mailslotName);
			// OpenMailslot returns null instead of an invalid handle, so a mailslot that does not
			// exist makes the send return false.
			if (hMailslot == null)
			{
				return false;
			}
			bool success = WriteMailslot(hMailslot, bytes);
			CloseMailslot(hMailslot);
			return success;
		}

		// Helper function
		static NativeMethods.SafeMailslotHandle OpenMailslot(string mailslotName)
		{

			NativeMethods.SafeMailslotHandle hMailslot = NativeMethods.CreateFile(
			   mailslotName,
			   NativeMethods.FileDesiredAccess.GENERIC_WRITE, // Writing to a mailslot
													// requires GENERIC_WRITE access.
			   NativeMethods.FileShareMode.FILE_SHARE_READ,   // Writeing to a mailslot
													// requires FILE_SHARE_READ.
			   IntPtr.Zero,                                   // No security attributes
			   NativeMethods.FileCreationDisposition.OPEN_EXISTING, // Writing to a mailslot
													// requires OPEN_EXISTING.
			   0,                                             // No flags or attributes
			   IntPtr.Zero);                                  // No template

			if (hMailslot.IsInvalid) return null;
			else return hMailslot;
		}

		// Helper function
		static void CloseMailslot(NativeMethods.SafeMailslotHandle mailslot)
		{
			if (mailslot != null)
			{
				mailslot.Close();
				mailslot = null;
			}
		}

		// Helper function
		static bool WriteMailslot(NativeMethods.SafeMailslotHandle mailslot, byte[] data)
		{
			bool ret = false;
			Int32 NumberOfBytesToWrite = 0;
			Int32 NumberOfBytesWritten = 0;

			NumberOfBytesToWrite = data.Length;

			bool wmSuccess = NativeMethods.WriteFile(mailslot, data, NumberOfBytesToWrite,
				out NumberOfBytesWritten, IntPtr.Zero);

			// A partial write counts as a failure, just like a failed call. Either outcome is only
			// logged to the console, and the caller sees just the returned bool.
			if (!wmSuccess || (NumberOfBytesToWrite != NumberOfBytesWritten))
			{
				Console.WriteLine("WriteFile failed w/err 0x{0:X}", Marshal.GetLastWin32Error());
				ret = false;
			}
			else
			{
				Console.WriteLine("{0} bytes were written to the slot", NumberOfBytesWritten);
				ret = true;
			}

			return ret;

		}
		#endregion
		#endregion
	}
}
