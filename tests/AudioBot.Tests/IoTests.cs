/*
 * Round-trips audio through the library's writer and reader in memory. A fixed two-tone stereo
 * signal is written at each WAV bit depth and in each other writable format, then read back and
 * compared within a tolerance for each format. Other tests check that the format is identified by
 * content, not by file extension, and that non-audio input throws InvalidDataException. A last
 * test checks that WAV metadata survives a write and read: generic properties, user data, markers,
 * regions, loops and a broadcast extension chunk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using cylerel.Io;
using cylerel.Io.Metadata;
using Xunit;

namespace AudioBot.Tests
{
    public class IoTests
    {
        /// <summary>
        /// Half a second at 44.1 kHz gives 22050 frames, interleaved into 44100 floats.
        /// </summary>
        const int Rate = 44100, Channels = 2, Frames = 22050;

        static float[] Signal()
        {
            float[] data = new float[Frames * Channels];
            for (int i = 0; i < Frames; i++)
            {
                // Left is 440 Hz at 0.8 and right is 1000 Hz at -0.5, so a swapped or mixed
                // channel would show in the comparison.
                data[2 * i] = 0.8f * (float)Math.Sin(2 * Math.PI * 440 * i / Rate);
                data[2 * i + 1] = -0.5f * (float)Math.Sin(2 * Math.PI * 1000 * i / Rate);
            }
            return data;
        }

        static MemoryStream Write(AudioFileInfo info, float[] data)
        {
            MemoryStream stream = new MemoryStream();
            AudioFileWriter writer = new AudioFileWriter(stream, info);
            bool cancelled;
            // The frame count is the float count divided by channels, 44100 / 2 = 22050 here.
            writer.Write(data, (uint)(data.Length / info.NumChannels), null, out cancelled);
            // The reader later reads this stream, so the test relies on Close leaving the
            // MemoryStream open and complete.
            writer.Close();
            stream.Position = 0;
            return stream;
        }

        static AudioFileInfo NewInfo(AudioFormat format, UncompressedBitDepth depth)
        {
            return new AudioFileInfo(format) { NumChannels = Channels, SampleRate = Rate, BitDepth = depth };
        }

        static float[] ReadAll(Stream stream, out AudioFileInfo info)
        {
            AudioFileReader reader = new AudioFileReader(stream);
            info = reader.FileInfo;
            float[] data = new float[0];
            bool cancelled;
            // The buffer starts empty and is passed by ref, so the reader must grow it. 10000
            // frames more than the header states are requested, and the returned count is the
            // number actually read.
            uint frames = reader.Read(ref data, 0, (uint)info.NumFrames + 10000, null, out cancelled);
            reader.Close();
            // The resize trims the buffer to the frames read, for example 22050 * 2 = 44100
            // floats.
            Array.Resize(ref data, (int)(frames * info.NumChannels));
            return data;
        }

        [Fact]
        public void WavKeepsSamplesAtEachBitDepth()
        {
            float[] signal = Signal();
            // The allowed error is one quantisation step for 8, 16 and 24 bits, 1e-7 for 32-bit
            // integers, and none for the float formats.
            var depths = new Dictionary<UncompressedBitDepth, double> {
                { UncompressedBitDepth.Bit8, 1.0 / 128 }, { UncompressedBitDepth.Bit16, 1.0 / 32768 }, { UncompressedBitDepth.Bit24, 1.0 / 8388608 },
                { UncompressedBitDepth.Bit32, 1e-7 }, { UncompressedBitDepth.Bit32f, 0 }, { UncompressedBitDepth.Bit64f, 0 } };
            foreach (var depth in depths)
            {
                AudioFileInfo info;
                float[] read = ReadAll(Write(NewInfo(AudioFormat.WAVE, depth.Key), signal), out info);
                Assert.Equal(depth.Key, info.BitDepth);
                Assert.Equal((ulong)Frames, info.NumFrames);
                Assert.Equal(signal.Length, read.Length);
                // The largest absolute sample difference must stay within the tolerance; the depth
                // name serves as the failure message.
                Assert.True(signal.Zip(read, (a, b) => Math.Abs(a - b)).Max() <= depth.Value, depth.Key.ToString());
            }

            // a progress callback returning true cancels the read
            AudioFileReader cancelledReader = new AudioFileReader(Write(NewInfo(AudioFormat.WAVE, UncompressedBitDepth.Bit16), signal));
            bool cancelled;
            float[] buffer = null;
            // The buffer is null this time, and a callback returning true must leave cancelled
            // set.
            cancelledReader.Read(ref buffer, 0, Frames, (percent, task) => true, out cancelled);
            Assert.True(cancelled);
        }

        [Fact]
        public void FormatIsIdentifiedByContentNotName()
        {
            string path = Path.Combine(Path.GetTempPath(), "io-" + Guid.NewGuid() + ".mp3");
            try
            {
                // The WAV bytes are saved under an .mp3 name.
                File.WriteAllBytes(path, Write(NewInfo(AudioFormat.WAVE, UncompressedBitDepth.Bit16), Signal()).ToArray());
                using (FileStream stream = File.OpenRead(path))
                {
                    Assert.Equal(AudioFormat.WAVE, AudioFileReader.IdentifyFileFormat(stream, false));
                    // Identification must leave the stream at position 0 so the reader can still
                    // start from the beginning.
                    Assert.Equal(0, stream.Position);
                    Assert.Equal(AudioFormat.WAVE, new AudioFileReader(stream).FileInfo.Format);
                }
            }
            finally
            {
                File.Delete(path);
            }
            // Text starting with the ID3 tag marker is not taken as audio, and identification
            // yields the enum's default value.
            Assert.Equal(default(AudioFormat), AudioFileReader.IdentifyFileFormat(new MemoryStream(Encoding.ASCII.GetBytes("ID3 but not really audio")), false));
        }

        [Fact]
        public void ReadingNonAudioFailsWithTheLibrarysError()
        {
            Assert.Throws<InvalidDataException>(() => new AudioFileReader(new MemoryStream(Encoding.ASCII.GetBytes("plain text, not audio"))));
            // a WAV header with nothing readable behind it
            Assert.Throws<InvalidDataException>(() => new AudioFileReader(new MemoryStream(Encoding.ASCII.GetBytes("RIFF\x30\0\0\0WAVEjunk"))));
        }

        [Fact]
        public void WavMetadataReadsBack()
        {
            AudioFileInfo info = NewInfo(AudioFormat.WAVE, UncompressedBitDepth.Bit16);
            var generic = (AudioFileMetadataFormatGeneric)info.GetMetadataAsGenericMetadataFormat();
            generic.SetPropertyValue("Artist", "An Artist", PropertySetState.set);
            generic.SetPropertyValue("Title", "A Title", PropertySetState.set);
            // Album is set with the cleared state, and it must read back as cleared.
            generic.SetPropertyValue("Album", "dropped", PropertySetState.cleared);
            generic.SetPropertyValue("RootNote", 60u, PropertySetState.set);
            generic.UserDataText.Add(new AudioFileMetadataFormatGeneric.AudioFileMetadataFormatUserDataText { Name = "Mood", Text = "calm" });
            generic.UserDataBinary.Add(new AudioFileMetadataFormatGeneric.AudioFileMetadataFormatUserDataBinary { Name = "Blob", Data = new byte[] { 1, 2, 3 } });
            generic.Markers.Add(new AudioFileMetadataFormatGeneric.Marker { Name = "M1", Offset = 100 });
            generic.Regions.Add(new AudioFileMetadataFormatGeneric.Region { Text = "R1", StartOffset = 200, EndOffset = 900 });
            generic.Loops.Add(new AudioFileMetadataFormatGeneric.Loop { StartOffset = 10, EndOffset = 20, LoopType = 1 });
            // The generic edits only go into info through this call.
            info.SetMetadataUsingGenericMetadataFormat(generic);
            var bext = new AudioFileMetadataFormatWave.BroadcastExtensionChunk { Description = "Desc", Originator = "AudioBot", LoudnessValue = -23.5f };
            bext.CodingHistory = new List<AudioFileMetadataFormatWave.BroadcastExtensionCodingHistoryRow> {
                new AudioFileMetadataFormatWave.BroadcastExtensionCodingHistoryRow { Variables = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("A", "PCM"), new KeyValuePair<string, string>("F", "44100") } } };
            ((AudioFileMetadataFormatWave)info.Metadata.GetMetadataFormat(AudioFileMetadataFormatType.Riff)).BroadcastExtension = bext;

            AudioFileInfo read;
            // Only the read info is used; the samples are discarded.
            ReadAll(Write(info, Signal()), out read);

            var back = (AudioFileMetadataFormatGeneric)read.GetMetadataAsGenericMetadataFormat();
            // state is passed by ref, and each GetPropertyValue call overwrites it.
            PropertySetState state = PropertySetState.cleared;
            Assert.Equal("An Artist", back.GetPropertyValue("Artist", ref state));
            Assert.Equal(PropertySetState.set, state);
            Assert.Equal("A Title", (string)back.Title);
            back.GetPropertyValue("Album", ref state);
            Assert.Equal(PropertySetState.cleared, state);
            Assert.Equal(60u, (uint)back.RootNote);
            Assert.Equal("calm", back.UserDataText.Single(u => u.Name == "Mood").Text);
            Assert.Equal(new byte[] { 1, 2, 3 }, back.UserDataBinary.Single().Data);
            Assert.Equal(100u, back.Markers.Single(m => m.Name == "M1").Offset);
            Assert.Equal(new uint[] { 200, 900 }, back.Regions.Where(r => r.Text == "R1").Select(r => new[] { r.StartOffset, r.EndOffset }).Single());
            Assert.Equal(new uint[] { 10, 20, 1 }, back.Loops.Select(l => new[] { l.StartOffset, l.EndOffset, l.LoopType }).Single());

            var wave = (AudioFileMetadataFormatWave)read.Metadata.GetMetadataFormat(AudioFileMetadataFormatType.Riff);
            AudioFileMetadataFormatWave.BroadcastExtensionChunk bextBack = wave.BroadcastExtension;
            Assert.Equal("Desc", (string)bextBack.Description);
            Assert.Equal("AudioBot", (string)bextBack.Originator);
            Assert.Equal(-23.5f, (float)bextBack.LoudnessValue);
            // LoudnessRange is never set, and it is expected back in the cleared state.
            Assert.Equal(PropertySetState.cleared, (PropertySetState)bextBack.LoudnessRange);
            Assert.Equal("PCM", ((List<KeyValuePair<string, string>>)bextBack.CodingHistory.Value.Single().Variables).First(v => v.Key == "A").Value);
        }

        [Fact]
        public void OtherWritableFormatsRoundTrip()
        {
            // .ci/run installs the native encoders, so every format must be writable here
            Assert.Equal(new[] { AudioFormat.WAVE, AudioFormat.AIFF, AudioFormat.MP3, AudioFormat.OGG, AudioFormat.FLAC }, AudioFileWriter.SupportedAudioFormats.ToArray());
            float[] signal = Signal();
            // The channel RMS values 0.8/√2 and 0.5/√2 give a mean square of (0.32 + 0.125) / 2,
            // so the RMS is about 0.47.
            double rms = Math.Sqrt(signal.Average(x => x * x));
            foreach (AudioFormat format in AudioFileWriter.SupportedAudioFormats.Where(f => f != AudioFormat.WAVE))
            {
                AudioFileInfo info;
                float[] read = ReadAll(Write(NewInfo(format, UncompressedBitDepth.Bit16), signal), out info);
                Assert.Equal(format, info.Format);
                Assert.Equal((uint)Channels, info.NumChannels);
                Assert.Equal(Rate, info.SampleRate);
                if (format == AudioFormat.AIFF || format == AudioFormat.FLAC)
                {
                    // lossless: the samples come back within 16-bit precision
                    Assert.Equal(signal.Length, read.Length);
                    Assert.True(signal.Zip(read, (a, b) => Math.Abs(a - b)).Max() <= 1.0 / 32768, format.ToString());
                }
                else
                {
                    // lossy: about the same length and level
                    Assert.InRange(read.Length, signal.Length, signal.Length + 2 * 4096);
                    // The level must stay within ±10% of the original RMS.
                    Assert.InRange(Math.Sqrt(read.Average(x => x * x)), 0.9 * rms, 1.1 * rms);
                }
            }

            // 24-bit mono AIFF with an odd number of data bytes: its pad byte is no sample
            float[] odd = { 0.5f, -0.25f, 0.125f };
            // 3 mono samples of 3 bytes each make 9 data bytes, an odd count.
            AudioFileInfo oddInfo = new AudioFileInfo(AudioFormat.AIFF) { NumChannels = 1, SampleRate = Rate, BitDepth = UncompressedBitDepth.Bit24 };
            // Assert.Equal on the arrays requires the same length and exactly the same values.
            Assert.Equal(odd, ReadAll(Write(oddInfo, odd), out oddInfo));
        }
    }
}
