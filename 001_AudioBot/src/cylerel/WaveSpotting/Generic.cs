using System;
using System.IO;
using System.Text;

namespace cylerel.WaveSpotting
{
    /// <summary>
    /// Spots files through the mailslot of a listener inside the editor: one message per file, in
    /// the order given. A message is the 8-byte MailslotMessage header (id SpotFile, payload size)
    /// and a little-endian payload: uint DestinationTrack, uint DestinationPosition,
    /// uint IncrementPositionForSubsequentSpots (0/1), uint index of the file in the job,
    /// uint number of files in the job, then the file path in UTF-16 ending with a 0 character.
    /// The editor classes differ only in the mailslot they write to.
    /// </summary>
    public class Generic : MailslotTarget
    {
        protected const uint SpotFileMessageId = 1;

        protected virtual string MailslotName
        {
            get { return @"\\.\mailslot\cylerel\WaveSpotter\Generic"; }
        }

        /// <summary>
        /// Returns false when a message cannot be delivered (no listener) or a listener cancels.
        /// </summary>
        public override bool Spot(string[] files, Options options)
        {
            bool success = true;
            for (int i = 0; i < files.Length && success; i++)
            {
                NewPerformedTaskEventArgs task = new NewPerformedTaskEventArgs("Spotting " + Path.GetFileName(files[i]));
                WaveSpotter.OnNewPerformedTask(task);
                if (task.Cancel)
                {
                    success = false;
                    break;
                }

                success = WriteBytesToMailslot(MailslotName, BuildSpotFileMessage(files[i], i, files.Length, options));
                if (!success)
                {
                    WaveSpotter.OnNewPerformedTask(new NewPerformedTaskEventArgs("No listener answered on " + MailslotName));
                    break;
                }

                NewCompletionPercentageEventArgs progress = new NewCompletionPercentageEventArgs(100.0f * (i + 1) / files.Length);
                WaveSpotter.OnNewCompletionPercentage(progress);
                success = !progress.Cancel;
            }
            WaveSpotter.OnSpotFinished(EventArgs.Empty);
            return success;
        }

        byte[] BuildSpotFileMessage(string file, int index, int count, Options options)
        {
            MemoryStream payload = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(payload, Encoding.Unicode))
            {
                writer.Write((uint)options.DestinationTrack);
                writer.Write((uint)options.DestinationPosition);
                writer.Write(options.IncrementPositionForSubsequentSpots ? 1u : 0u);
                writer.Write((uint)index);
                writer.Write((uint)count);
                writer.Write(Encoding.Unicode.GetBytes(file + "\0"));
            }
            byte[] data = payload.ToArray();

            MailslotMessage header = new MailslotMessage();
            header.MesssageId = SpotFileMessageId;
            header.DataSize = (uint)data.Length;
            byte[] headerBytes = StructureToBytes(header);

            byte[] message = new byte[headerBytes.Length + data.Length];
            Buffer.BlockCopy(headerBytes, 0, message, 0, headerBytes.Length);
            Buffer.BlockCopy(data, 0, message, headerBytes.Length, data.Length);
            return message;
        }
    }
}
