/*
 * Reads and writes the WAV metadata chunks held by the metadata objects. Read takes chunk id and
 * body pairs in file order and fills one Wave object, created by the first chunk that yields data.
 * Cue points are only collected during the pass and become markers or regions after it, once every
 * adtl label and ltxt length is known, so the order of 'cue ' and LIST/adtl does not matter. Write
 * emits its chunks in a fixed order (INFO list, bext, cue with adtl list, smpl, utxt, ubin)
 * through Chunk. Cue ids are renumbered on every write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using cylerel.Io.Metadata;
using Generic = cylerel.Io.Metadata.AudioFileMetadataFormatGeneric;
using Wave = cylerel.Io.Metadata.AudioFileMetadataFormatWave;

namespace cylerel.Io
{
    /// <summary>
    /// The WAV metadata chunks: LIST/INFO tags, 'bext', 'cue ' with LIST/adtl labels (markers,
    /// and regions by their 'ltxt' length), 'smpl' (root note, loops) and the user data chunks
    /// 'utxt' (name, text) and 'ubin' (name, bytes).
    /// </summary>
    internal static class WaveChunks
    {
        /// <summary>
        /// Pairs each INFO sub-chunk id with the property name used by GetPropertyValue and
        /// SetPropertyValue. Read and Write both go through this table, so an id absent from it is
        /// neither read nor written.
        /// </summary>
        static readonly string[,] InfoIds = { { "IART", "Artist" }, { "INAM", "Title" }, { "IPRD", "Album" }, { "ICRD", "Date" }, { "ICMT", "Comment" }, { "ITRK", "Track" } };
        /// <summary>
        /// INFO values, labels and user data names and texts are encoded and decoded as UTF-8.
        /// </summary>
        static readonly Encoding Text = Encoding.UTF8;
        /// <summary>
        /// 0x7FFF in a bext loudness field marks the value as absent. Loudness turns it into a
        /// cleared property, and BextBytes writes it for every unset one.
        /// </summary>
        const short LoudnessUnset = 0x7FFF;

        /// <summary>Null when none of the chunks is present.</summary>
        public static Wave Read(IEnumerable<KeyValuePair<string, byte[]>> chunks)
        {
            Wave wave = null;
            // Cues keep file order. labels and lengths are keyed by cue id, and an id with an
            // entry in lengths makes its cue a region.
            var cues = new List<KeyValuePair<uint, uint>>();          // id, offset
            var labels = new Dictionary<uint, string>();
            var lengths = new Dictionary<uint, uint>();
            foreach (var chunk in chunks)
            {
                byte[] d = chunk.Value;
                // A body shorter than four bytes gets an empty form, so it matches neither LIST
                // branch.
                string form = d.Length >= 4 ? Encoding.ASCII.GetString(d, 0, 4) : "";
                if (chunk.Key == "LIST" && form == "INFO")
                {
                    foreach (var sub in SubChunks(d, 4))
                    {
                        for (int i = 0; i < InfoIds.GetLength(0); i++)
                        {
                            // The Wave is created only when a listed id appears. A repeated id
                            // overwrites the earlier value, so the last one wins. Trailing NULs
                            // are trimmed.
                            if (sub.Key == InfoIds[i, 0]) (wave = wave ?? new Wave()).SetPropertyValue(InfoIds[i, 1], String(sub.Value, 0, sub.Value.Length), PropertySetState.set);
                        }
                    }
                }
                else if (chunk.Key == "LIST" && form == "adtl")
                {
                    foreach (var sub in SubChunks(d, 4))
                    {
                        // Both 'labl' and 'ltxt' begin with the cue id they belong to. The ltxt
                        // length at byte 4 is the region length. Other sub-chunk types are
                        // skipped.
                        uint id = BitConverter.ToUInt32(sub.Value, 0);
                        if (sub.Key == "labl") labels[id] = String(sub.Value, 4, sub.Value.Length - 4);
                        else if (sub.Key == "ltxt") lengths[id] = BitConverter.ToUInt32(sub.Value, 4);
                    }
                }
                else if (chunk.Key == "cue ")
                {
                    // Cue records are 24 bytes each after the 4-byte count, with the id at record
                    // byte 0 and the sample offset at byte 20. The loop ends at the declared count
                    // or when a whole record no longer fits. A 52-byte body yields at most 2
                    // records even if the count says more.
                    uint count = BitConverter.ToUInt32(d, 0);
                    for (int i = 0; i < count && 4 + 24 * i + 24 <= d.Length; i++)
                    {
                        cues.Add(new KeyValuePair<uint, uint>(BitConverter.ToUInt32(d, 4 + 24 * i), BitConverter.ToUInt32(d, 4 + 24 * i + 20)));
                    }
                    // A 'cue ' chunk creates the result even when it holds no points.
                    wave = wave ?? new Wave();
                }
                else if (chunk.Key == "smpl" && d.Length >= 36)
                {
                    // The 36-byte header has the root note at byte 12 and the loop count at byte
                    // 28. Loop records start at 36, 24 bytes each, with fields taken from +4, +8,
                    // +12 and +20. The loop count is also cut short when the body ends.
                    wave = wave ?? new Wave();
                    wave.RootNote = BitConverter.ToUInt32(d, 12);
                    uint loops = BitConverter.ToUInt32(d, 28);
                    for (int i = 0; i < loops && 36 + 24 * i + 24 <= d.Length; i++)
                    {
                        int p = 36 + 24 * i;
                        wave.Loops.Add(new Generic.Loop { LoopType = BitConverter.ToUInt32(d, p + 4), StartOffset = BitConverter.ToUInt32(d, p + 8), EndOffset = BitConverter.ToUInt32(d, p + 12), Mode = BitConverter.ToUInt32(d, p + 20) });
                    }
                }
                else if (chunk.Key == "bext" && d.Length >= 602)
                {
                    (wave = wave ?? new Wave()).BroadcastExtension = ReadBext(d);
                }
                else if (chunk.Key == "utxt" || chunk.Key == "ubin")
                {
                    // Both user data chunks create the result even when empty.
                    wave = wave ?? new Wave();
                    // Entries are packed without padding: int32 name length, UTF-8 name, int32
                    // data length, data. For example, name "ab" with 3 data bytes takes 4+2+4+3 =
                    // 13 bytes. The walk stops once fewer than four bytes remain.
                    for (int p = 0; p + 4 <= d.Length;)
                    {
                        int nameLength = BitConverter.ToInt32(d, p);
                        string name = Text.GetString(d, p + 4, nameLength);
                        int dataLength = BitConverter.ToInt32(d, p + 4 + nameLength);
                        byte[] data = new byte[dataLength];
                        Buffer.BlockCopy(d, p + 8 + nameLength, data, 0, dataLength);
                        p += 8 + nameLength + dataLength;
                        if (chunk.Key == "utxt") wave.UserDataText.Add(new Generic.AudioFileMetadataFormatUserDataText { Name = name, Text = Text.GetString(data) });
                        else wave.UserDataBinary.Add(new Generic.AudioFileMetadataFormatUserDataBinary { Name = name, Data = data });
                    }
                }
            }
            // wave is never null here when cues has entries, because any 'cue ' chunk creates it.
            foreach (var cue in cues)
            {
                string label;
                labels.TryGetValue(cue.Key, out label);
                uint length;
                // A cue with an ltxt length becomes a region from offset to offset+length, and any
                // other cue becomes a marker. A missing label gives an empty string.
                if (lengths.TryGetValue(cue.Key, out length)) wave.Regions.Add(new Generic.Region { Text = label ?? "", StartOffset = cue.Value, EndOffset = cue.Value + length });
                else wave.Markers.Add(new Generic.Marker { Name = label ?? "", Offset = cue.Value });
            }
            // Null means no recognised chunk was found, as distinct from an empty Wave.
            return wave;
        }

        /// <summary>Writes the chunks of whatever the metadata holds, after the data chunk.</summary>
        public static void Write(BinaryWriter w, Generic m, float sampleRate)
        {
            // INFO tags
            var info = new MemoryStream();
            // The INFO list body is the form type followed by sub-chunks. Only set, non-empty
            // values are written, each NUL-terminated.
            var iw = new BinaryWriter(info);
            iw.Write(Encoding.ASCII.GetBytes("INFO"));
            PropertySetState state = PropertySetState.cleared;
            for (int i = 0; i < InfoIds.GetLength(0); i++)
            {
                object value = m.GetPropertyValue(InfoIds[i, 1], ref state);
                if (state == PropertySetState.set && !string.IsNullOrEmpty((string)value)) Chunk(iw, InfoIds[i, 0], ZeroTerminated((string)value));
            }
            // A length of 4 means only the form type was written, so no LIST is emitted when no
            // tag applies.
            if (info.Length > 4) Chunk(w, "LIST", info.ToArray());

            Wave wave = m as Wave;
            // A metadata object that is not a Wave never gets a bext chunk.
            if (wave != null && (PropertySetState)wave.BroadcastExtension == PropertySetState.set) Chunk(w, "bext", BextBytes(wave.BroadcastExtension));

            // markers and regions: cue points with labels, regions with an 'ltxt' length
            int cueCount = m.Markers.Count + m.Regions.Count;
            if (cueCount > 0)
            {
                var cue = new BinaryWriter(new MemoryStream());
                var adtl = new BinaryWriter(new MemoryStream());
                // The cue body is the point count followed by one 24-byte record per marker and
                // region.
                cue.Write(cueCount);
                adtl.Write(Encoding.ASCII.GetBytes("adtl"));
                // Ids start at 1 and run through markers and then regions. With 2 markers and 1
                // region, the region gets id 3, and that id ties its cue record to its labl and
                // ltxt.
                uint id = 1;
                foreach (var marker in m.Markers) CuePoint(cue, adtl, id++, marker.Offset, marker.Name, null);
                foreach (var region in m.Regions) CuePoint(cue, adtl, id++, region.StartOffset, region.Text, region.EndOffset - region.StartOffset);
                Chunk(w, "cue ", ((MemoryStream)cue.BaseStream).ToArray());
                // This LIST is written whenever there are cue points, because each point always
                // gets a labl, even an empty one.
                Chunk(w, "LIST", ((MemoryStream)adtl.BaseStream).ToArray());
            }

            if (m.RootNote.State == PropertySetState.set || m.Loops.Count > 0)
            {
                var smpl = new BinaryWriter(new MemoryStream());
                // The header is nine 32-bit fields (36 bytes), which is what Read requires. The
                // sample period is in nanoseconds, truncated: 1e9/44100 gives 22675. A rate of
                // zero or less writes 0.
                smpl.Write(0); smpl.Write(0);
                smpl.Write(sampleRate > 0 ? (uint)(1e9 / sampleRate) : 0u);
                // When only loops are present, the root note defaults to 60.
                smpl.Write(m.RootNote.State == PropertySetState.set ? m.RootNote.Value : 60u);
                smpl.Write(0); smpl.Write(0); smpl.Write(0);
                smpl.Write(m.Loops.Count);
                smpl.Write(0);
                uint id = 0;
                foreach (var loop in m.Loops)
                {
                    // Each loop is 24 bytes: an id counting from 0, type, start, end, zero, then
                    // Mode. Read takes its values from +4, +8, +12 and +20.
                    smpl.Write(id++); smpl.Write(loop.LoopType); smpl.Write(loop.StartOffset); smpl.Write(loop.EndOffset); smpl.Write(0); smpl.Write(loop.Mode);
                }
                Chunk(w, "smpl", ((MemoryStream)smpl.BaseStream).ToArray());
            }

            // Null text is written as empty, and null binary data as an empty array, because
            // UserData reads every value's length.
            if (m.UserDataText.Count > 0) Chunk(w, "utxt", UserData(m.UserDataText.Select(u => new KeyValuePair<string, byte[]>(u.Name, Text.GetBytes(u.Text ?? "")))));
            if (m.UserDataBinary.Count > 0) Chunk(w, "ubin", UserData(m.UserDataBinary.Select(u => new KeyValuePair<string, byte[]>(u.Name, u.Data ?? new byte[0]))));
        }

        /// <summary>
        /// Each cue record is id, position (the offset), the 'data' chunk id, two zero fields, then
        /// the offset again at byte 20, where Read takes it. The labl body is the id followed by
        /// the NUL-terminated UTF-8 label.
        /// </summary>
        private static void CuePoint(BinaryWriter cue, BinaryWriter adtl, uint id, uint offset, string label, uint? length)
        {
            cue.Write(id); cue.Write(offset); cue.Write(Encoding.ASCII.GetBytes("data")); cue.Write(0); cue.Write(0); cue.Write(offset);
            byte[] text = ZeroTerminated(label ?? "");
            byte[] labl = new byte[4 + text.Length];
            BitConverter.GetBytes(id).CopyTo(labl, 0);
            text.CopyTo(labl, 4);
            Chunk(adtl, "labl", labl);
            if (length.HasValue)
            {
                // The ltxt body is 20 bytes: id, length, the 'rgn ' code, and eight zero bytes.
                // Read uses only the id and the length.
                byte[] ltxt = new byte[20];
                BitConverter.GetBytes(id).CopyTo(ltxt, 0);
                BitConverter.GetBytes(length.Value).CopyTo(ltxt, 4);
                Encoding.ASCII.GetBytes("rgn ").CopyTo(ltxt, 8);
                Chunk(adtl, "ltxt", ltxt);
            }
        }

        /// <summary>
        /// Produces the same unpadded layout that Read walks. A null name becomes empty, but each
        /// value must be non-null, which Write ensures.
        /// </summary>
        private static byte[] UserData(IEnumerable<KeyValuePair<string, byte[]>> entries)
        {
            var w = new BinaryWriter(new MemoryStream());
            foreach (var e in entries)
            {
                byte[] name = Text.GetBytes(e.Key ?? "");
                w.Write(name.Length); w.Write(name); w.Write(e.Value.Length); w.Write(e.Value);
            }
            return ((MemoryStream)w.BaseStream).ToArray();
        }

        /// <summary>
        /// Requires the 602-byte fixed part, which the caller checks. The text fields end at byte
        /// 338 and bytes 338 to 345 are skipped. The version at 346 gates the UMID at 348 (version
        /// 1 and up) and the five loudness shorts at 412 to 420 (version 2 and up). Anything past
        /// 602 is coding history.
        /// </summary>
        private static Wave.BroadcastExtensionChunk ReadBext(byte[] d)
        {
            var b = new Wave.BroadcastExtensionChunk();
            b.Description = Ascii(d, 0, 256);
            b.Originator = Ascii(d, 256, 32);
            b.OriginatorReference = Ascii(d, 288, 32);
            b.OriginationDate = Ascii(d, 320, 10);
            b.OriginationTime = Ascii(d, 330, 8);
            short version = BitConverter.ToInt16(d, 346);
            b.Version = version;
            if (version >= 1)
            {
                byte[] umid = new byte[64];
                Buffer.BlockCopy(d, 348, umid, 0, 64);
                b.Umid = umid;
            }
            if (version >= 2)
            {
                b.LoudnessValue = Loudness(d, 412);
                b.LoudnessRange = Loudness(d, 414);
                b.MaxTruePeakLevel = Loudness(d, 416);
                b.MaxMomentaryLoudness = Loudness(d, 418);
                b.MaxShortTermLoudness = Loudness(d, 420);
            }
            var rows = new List<Wave.BroadcastExtensionCodingHistoryRow>();
            // History is split into lines at CR or LF, and each line into comma-separated
            // name=value pairs. Pairs without '=' or starting with it are dropped.
            // "A=PCM,F=48000\r\n" gives one row with A and F. With no rows, CodingHistory stays
            // unset.
            foreach (string line in Ascii(d, 602, d.Length - 602).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var variables = new List<KeyValuePair<string, string>>();
                foreach (string variable in line.Split(','))
                {
                    int eq = variable.IndexOf('=');
                    if (eq > 0) variables.Add(new KeyValuePair<string, string>(variable.Substring(0, eq), variable.Substring(eq + 1)));
                }
                rows.Add(new Wave.BroadcastExtensionCodingHistoryRow { Variables = variables });
            }
            if (rows.Count > 0) b.CodingHistory = rows;
            return b;
        }

        /// <summary>
        /// The fixed part totals 602 bytes: 256+32+32+10+8 = 338, then time reference 346, version
        /// 348, UMID 412, loudness 422, and 180 reserved bytes give 602. Coding history lines
        /// follow.
        /// </summary>
        private static byte[] BextBytes(Wave.BroadcastExtensionChunk b)
        {
            var w = new BinaryWriter(new MemoryStream());
            w.Write(Fixed(b.Description, 256)); w.Write(Fixed(b.Originator, 32)); w.Write(Fixed(b.OriginatorReference, 32));
            w.Write(Fixed(b.OriginationDate, 10)); w.Write(Fixed(b.OriginationTime, 8));
            w.Write(0L);                                    // time reference
            bool loudness = (PropertySetState)b.LoudnessValue == PropertySetState.set || (PropertySetState)b.LoudnessRange == PropertySetState.set
                || (PropertySetState)b.MaxTruePeakLevel == PropertySetState.set || (PropertySetState)b.MaxMomentaryLoudness == PropertySetState.set
                || (PropertySetState)b.MaxShortTermLoudness == PropertySetState.set;
            // A set Version is kept. Otherwise the version is 2 when any loudness value is set,
            // else 1.
            short version = (PropertySetState)b.Version == PropertySetState.set ? b.Version.Value : (short)(loudness ? 2 : 1);
            w.Write(version);
            byte[] umid = new byte[64];
            // A UMID longer than 64 bytes is truncated, and a shorter one is zero-padded.
            if (b.Umid.Value != null) Buffer.BlockCopy(b.Umid.Value, 0, umid, 0, Math.Min(64, b.Umid.Value.Length));
            w.Write(umid);
            foreach (var l in new[] { b.LoudnessValue, b.LoudnessRange, b.MaxTruePeakLevel, b.MaxMomentaryLoudness, b.MaxShortTermLoudness })
            {
                // Loudness is stored in hundredths, so -23.0 becomes -2300.
                w.Write(l.State == PropertySetState.set ? (short)Math.Round(l.Value * 100) : LoudnessUnset);
            }
            w.Write(new byte[180]);
            if (b.CodingHistory.Value != null)
            {
                foreach (var row in b.CodingHistory.Value)
                {
                    var variables = row.Variables.Value ?? new List<KeyValuePair<string, string>>();
                    // Each row is written as name=value pairs joined by commas and ending in CRLF,
                    // which is the form ReadBext splits.
                    w.Write(Encoding.ASCII.GetBytes(string.Join(",", variables.Select(v => v.Key + "=" + v.Value)) + "\r\n"));
                }
            }
            return ((MemoryStream)w.BaseStream).ToArray();
        }

        private static PropertyValue<float> Loudness(byte[] d, int pos)
        {
            short v = BitConverter.ToInt16(d, pos);
            // Reverses BextBytes: -2300 becomes -23.0, and 0x7FFF gives a cleared value.
            return v == LoudnessUnset ? new PropertyValue<float>(0, PropertySetState.cleared) : new PropertyValue<float>(v / 100f, PropertySetState.set);
        }

        /// <summary>
        /// The declared size is clipped to the bytes left, so a truncated last sub-chunk yields
        /// what is there. An odd size skips one pad byte before the next header.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, byte[]>> SubChunks(byte[] d, int pos)
        {
            while (pos + 8 <= d.Length)
            {
                string id = Encoding.ASCII.GetString(d, pos, 4);
                int size = Math.Min(BitConverter.ToInt32(d, pos + 4), d.Length - pos - 8);
                byte[] data = new byte[size];
                Buffer.BlockCopy(d, pos + 8, data, 0, size);
                yield return new KeyValuePair<string, byte[]>(id, data);
                pos += 8 + size + (size & 1);
            }
        }

        /// <summary>A chunk, padded to an even length.</summary>
        public static void Chunk(BinaryWriter w, string id, byte[] data)
        {
            // The size field excludes the pad byte, so a 5-byte body writes 8+5+1 = 14 bytes.
            w.Write(Encoding.ASCII.GetBytes(id));
            w.Write(data.Length);
            w.Write(data);
            if ((data.Length & 1) != 0) w.Write((byte)0);
        }

        /// <summary>
        /// String drops trailing NULs, which undoes the single NUL that ZeroTerminated appends.
        /// </summary>
        private static string String(byte[] d, int pos, int length) { return Text.GetString(d, pos, length).TrimEnd('\0'); }
        private static string Ascii(byte[] d, int pos, int length) { return Encoding.ASCII.GetString(d, pos, length).TrimEnd('\0'); }
        private static byte[] ZeroTerminated(string s) { return Text.GetBytes(s + "\0"); }

        /// <summary>
        /// ASCII text is truncated or zero-padded to exactly length bytes. Characters outside ASCII
        /// become '?'.
        /// </summary>
        private static byte[] Fixed(string s, int length)
        {
            byte[] result = new byte[length];
            byte[] text = Encoding.ASCII.GetBytes(s ?? "");
            Buffer.BlockCopy(text, 0, result, 0, Math.Min(length, text.Length));
            return result;
        }
    }
}
