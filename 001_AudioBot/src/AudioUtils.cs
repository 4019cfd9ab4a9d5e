/*
 * Loads, saves and describes audio files through the cylerel.Io reader and writer, converting
 * between its header info and the program's AudioFile objects. GetAudioData reads a whole file
 * into a float array sized from the header. GetAudioHeader fills the same fields without reading
 * any samples. PutAudioData picks the output format from the file extension and carries over the
 * source rate, channel count and bit depth, using the two switch-based helpers to translate bit
 * depth in each direction. Each reader or writer and its FileStream is closed in a finally block,
 * and failures come back as a null or false result instead of an exception.
 */
using System;
using System.Linq;
using AudioBotPlugIns;
using System.IO;

namespace AudioBot
{
    public class AudioUtils
    {
        /// <summary>
        /// Holds the header of the file most recently opened by GetAudioData. Every call overwrites
        /// it, even one whose read later fails, and all callers of this static class share the one
        /// value.
        /// </summary>
        static public cylerel.Io.AudioFileInfo fileInfoRead;


        /// <summary>
        /// Returns a filled AudioFile, or null when nothing was read or any exception occurred,
        /// logging an error in both cases. wasCancelled reports whether the reader stopped at the
        /// progress callback's request.
        /// </summary>
        static public AudioFile GetAudioData(String fileName, AudioFileProgress progress, out bool wasCancelled)
        {
            System.IO.FileStream fileStream = null;
            cylerel.Io.AudioFileReader audioReader = null;
            AudioFile returnValue = null;

            cylerel.Io.Progress progressCallback = null;
            wasCancelled = false;

            try
            {
                fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                audioReader = new cylerel.Io.AudioFileReader(fileStream);

                // Header values are taken before reading so the sample buffer can be sized up
                // front.
                fileInfoRead = audioReader.FileInfo;
               
               
                uint framesRead;                    // the number of frames read by the audioreader

                uint numFrames = (uint)fileInfoRead.NumFrames;

                // we know exactly how many frames in our file, so allocate that much space in our data array
                float[] data = new float[numFrames * fileInfoRead.NumChannels];

                // progressCallback is always null here, so the ?? always builds a new delegate. It
                // returns false when no progress handler was given and otherwise forwards the
                // handler's result.
                framesRead = audioReader.Read(
                            ref data,
                            0,
                            numFrames,
                            progressCallback ?? (progressCallback = delegate(uint readProgress, String taskDescriptor) { return progress != null && progress(readProgress, taskDescriptor); }),
                            out wasCancelled
                            );

                // Zero frames read counts as a failure, so the method returns null rather than an
                // empty AudioFile.
                if (framesRead != 0)
                {
                    returnValue = new AudioFile();

                    returnValue.FileName = fileName;

                    returnValue.Data = data;
                    returnValue.Channels = fileInfoRead.NumChannels;
                    returnValue.BitDepth = AudioIoBitDepthToAudioBotBitDepth(fileInfoRead.BitDepth);
                    returnValue.SampleRate = (uint)fileInfoRead.SampleRate;
                    // Frames comes from the buffer size, which holds one float per channel per
                    // header frame: a 44100-frame stereo file gives an 88200-float array, and
                    // 88200 / 2 = 44100.
                    returnValue.Frames = (uint)(returnValue.Data.Length) / fileInfoRead.NumChannels;
                }
                else
                {
                    Program.LogFile.Write("No data was read from: " + fileName, Logging.LogLevel.Error);
                }

            }
            catch (System.Exception)
            {
                // Any exception ends here and leaves returnValue null, including one from a
                // missing file or an unreadable header.
                Program.LogFile.Write("Failed to read: " + fileName, Logging.LogLevel.Error);
            }
            finally
            {

                // The reader is closed before the stream it wraps. Either may still be null if
                // construction threw, hence the checks.
                if (audioReader != null)
                {
                    audioReader.Close();
                }

                if (fileStream != null)
                {
                    fileStream.Close();
                }

            }

            return returnValue;
        }

        /// <summary>
        /// Writes audioFile to fileName in the format named by its extension and returns false if
        /// any step throws. A write stopped through the progress callback sets wasCancelled, and
        /// the partly written file is then deleted.
        /// </summary>
        static public bool PutAudioData(String fileName, AudioFile audioFile, AudioFileProgress progress, out bool wasCancelled)
        {
            bool writeSucceeded=true;

            cylerel.Io.AudioFileWriter audioWriter = null;
            System.IO.FileStream fileStream = null;

            cylerel.Io.Progress progressCallback = null;
            wasCancelled = false;

            try
            {
                String directory = Path.GetDirectoryName(fileName);
                // An empty directory name means a bare file name in the current directory, so no
                // directory is created.
                if (directory != "" && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                cylerel.Io.AudioFileInfo fileInfoWrite = null;

                // Lowercasing makes .WAV and .wav choose the same format.
                String extension = Path.GetExtension(fileName).ToLower();

                // Each branch copies the source sample rate and channel count. MP3 is set to joint
                // stereo with VBR off at a bit rate of 320000, and OGG to VBR off at 160000. WAV,
                // AIFF and FLAC get no encoder settings.
                if (extension == ".wav")
                {
                    fileInfoWrite = new cylerel.Io.AudioFileInfo(cylerel.Io.AudioFormat.WAVE);
                         fileInfoWrite.SampleRate = audioFile.SampleRate;
                        fileInfoWrite.NumChannels = audioFile.Channels;
                }
                else if (extension == ".aif" || extension == ".aiff")
                {
                    fileInfoWrite = new cylerel.Io.AudioFileInfo(cylerel.Io.AudioFormat.AIFF);
                         fileInfoWrite.SampleRate = audioFile.SampleRate;
                        fileInfoWrite.NumChannels = audioFile.Channels;
                }
                else if (extension == ".mp3")
                {
                    fileInfoWrite = new cylerel.Io.AudioFileInfo(cylerel.Io.AudioFormat.MP3);
                        fileInfoWrite.SampleRate = audioFile.SampleRate;
                        fileInfoWrite.NumChannels = audioFile.Channels;
                        fileInfoWrite.Mp3Mode = cylerel.Io.Mp3Modes.JointStereo;
                        fileInfoWrite.VbrMode = cylerel.Io.VbrModes.Off;
                        fileInfoWrite.BitRate = 320000.0f;
                }
                else if (extension == ".ogg")
                {
                    fileInfoWrite = new cylerel.Io.AudioFileInfo(cylerel.Io.AudioFormat.OGG);
                        fileInfoWrite.SampleRate = audioFile.SampleRate;
                        fileInfoWrite.NumChannels = audioFile.Channels; 
                        fileInfoWrite.VbrMode = cylerel.Io.VbrModes.Off;
                        fileInfoWrite.BitRate = 160000;

                }
                else if (extension == ".flac")
                {
                    fileInfoWrite = new cylerel.Io.AudioFileInfo(cylerel.Io.AudioFormat.FLAC);
                        fileInfoWrite.SampleRate = audioFile.SampleRate;
                        fileInfoWrite.NumChannels = audioFile.Channels;
                 }


                // Use bit depth from source
                    fileInfoWrite.BitDepth=AudioBotBitDepthToAudioIoBitDepth(audioFile.BitDepth);

                
                // An extension outside the six handled ones leaves fileInfoWrite null, so the bit
                // depth assignment above throws and the method returns false before any file is
                // opened. FileMode.Create truncates an existing file of the same name.
                fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                audioWriter = new cylerel.Io.AudioFileWriter(fileStream, fileInfoWrite);

                // Frames, not the array length, tells the writer how many frames of Data to write.
                audioWriter.Write(
                                audioFile.Data,
                                audioFile.Frames,
                                progressCallback ?? (progressCallback = delegate(uint readProgress, String taskDescriptor) { return progress(readProgress, taskDescriptor); }),
                                out wasCancelled
                                );

            }
            catch (System.Exception)
            {
                // Nothing is logged here; the false result is the only signal of the failure.
                writeSucceeded=false;
            }
            finally
            {
                if (audioWriter != null)
                {
                    audioWriter.Close();
                               audioWriter=null;
                }

                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream=null;
                }

                // Deletion comes after both closes, because the FileStream opened above would
                // otherwise still hold the file open.
                if (wasCancelled)
                {
                    File.Delete(fileName);
                }

           }

            return writeSucceeded;

    }       


        /// <summary>
        /// Reads only the header. It returns an AudioFile with FileName, Channels, BitDepth,
        /// SampleRate and Frames set but no Data, or null without logging if opening or parsing
        /// throws.
        /// </summary>
        static public AudioFile GetAudioHeader(String fileName)
        {

            System.IO.FileStream fileStream = null;
            cylerel.Io.AudioFileReader audioReader = null;
            AudioFile returnValue = null;

            try
            {
                fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                audioReader = new cylerel.Io.AudioFileReader(fileStream);

                cylerel.Io.AudioFileInfo infoRead;
                infoRead = audioReader.FileInfo;

                returnValue = new AudioFile();
                returnValue.FileName = fileName;
                returnValue.Channels = infoRead.NumChannels;
                returnValue.BitDepth = AudioIoBitDepthToAudioBotBitDepth(infoRead.BitDepth);
                returnValue.SampleRate = (uint)infoRead.SampleRate;
                returnValue.Frames = (uint)infoRead.NumFrames;

            }
            catch (System.Exception)
            {

            }
            finally
            {

                if (audioReader != null)
                {
                    audioReader.Close();
                }

                if (fileStream != null)
                {
                    fileStream.Close();
                }

            }

            return returnValue;
        }




        /// <summary>
        /// Maps each library bit depth to the matching AudioFile value. Any value not listed falls
        /// back to Bit16.
        /// </summary>
        static public AudioFile.BitDepthType AudioIoBitDepthToAudioBotBitDepth(cylerel.Io.UncompressedBitDepth bitDepth)
        {
            AudioFile.BitDepthType returnValue = AudioFile.BitDepthType.Bit16;

            switch (bitDepth)
            {
                case cylerel.Io.UncompressedBitDepth.Bit8:
                returnValue=AudioFile.BitDepthType.Bit8;
                break;

                case cylerel.Io.UncompressedBitDepth.Bit16:
                returnValue=AudioFile.BitDepthType.Bit16;
                break;

                case cylerel.Io.UncompressedBitDepth.Bit24:
                returnValue=AudioFile.BitDepthType.Bit24;
                break;

                case cylerel.Io.UncompressedBitDepth.Bit32:
                returnValue=AudioFile.BitDepthType.Bit32;
                break;

                case cylerel.Io.UncompressedBitDepth.Bit32f:
                returnValue=AudioFile.BitDepthType.Bit32f;
                break;

                case cylerel.Io.UncompressedBitDepth.Bit64f:
                returnValue=AudioFile.BitDepthType.Bit64f;
                break;
            }

            return returnValue;
        }

        /// <summary>
        /// Inverse of the mapping above, with the same Bit16 fallback for unlisted values.
        /// </summary>
        static public cylerel.Io.UncompressedBitDepth AudioBotBitDepthToAudioIoBitDepth(AudioFile.BitDepthType bitDepth)
        {
            cylerel.Io.UncompressedBitDepth returnValue = cylerel.Io.UncompressedBitDepth.Bit16;

            switch (bitDepth)
            {
                case AudioFile.BitDepthType.Bit8:
                returnValue= cylerel.Io.UncompressedBitDepth.Bit8;
                break;

                case AudioFile.BitDepthType.Bit16:
                returnValue= cylerel.Io.UncompressedBitDepth.Bit16;
                break;

                case AudioFile.BitDepthType.Bit24:
                returnValue= cylerel.Io.UncompressedBitDepth.Bit24;
                break;

                case AudioFile.BitDepthType.Bit32:
                returnValue= cylerel.Io.UncompressedBitDepth.Bit32;
                break;

                case AudioFile.BitDepthType.Bit32f:
                returnValue= cylerel.Io.UncompressedBitDepth.Bit32f;
                break;

                case AudioFile.BitDepthType.Bit64f:
                returnValue= cylerel.Io.UncompressedBitDepth.Bit64f;
                break;

            }

            return returnValue;
        }




        /// <summary>
        /// Returns a user-displayable string describing the properties of the loaded audio file
        /// </summary>

        static public String BuildWaveInfoString(AudioFile audioFile)
        {
            // A null file yields an empty string rather than an exception.
            if (audioFile == null) return "";

            // Float division gives seconds. For example, 88200 frames at 44100 Hz is 2 s, which N3
            // below shows as 2.000.
            float durationInSecs = (float)audioFile.Frames / (float)audioFile.SampleRate;

            String chans = "";
            // Common layouts get names, and any other count is printed as a number, so three
            // channels appear as 3.
            switch (audioFile.Channels)
            {
                case 1:
                    chans = "mono";
                    break;
                case 2:
                    chans = "stereo";
                    break;
                case 4:
                    chans = "quad";
                    break;
                case 6:
                    chans = "5.1";
                    break;
                default:
                    chans = "" + audioFile.Channels;
                    break;
            }

            String infoString = durationInSecs.ToString("N3") + " s, " +
                                audioFile.SampleRate.ToString() + " Hz, ";


            // Float depths get an explicit IEEE float label, while integer depths use the enum's
            // name followed by -bit.
            switch (audioFile.BitDepth)
            {
                case AudioFile.BitDepthType.Bit8:
                case AudioFile.BitDepthType.Bit16:
                case AudioFile.BitDepthType.Bit24:
                case AudioFile.BitDepthType.Bit32:
                    infoString += audioFile.BitDepth.ToString() + "-bit, " + chans;
                    break;

                case AudioFile.BitDepthType.Bit32f:
                    infoString += "32-bit (IEEE float), " + chans;
                    break;

                case AudioFile.BitDepthType.Bit64f:
                    infoString += "64-bit (IEEE float), " + chans;
                    break;

                default:
                    infoString += "Unknown Bit Depth, " + chans;
                    break;
            }


            return infoString;
        }

        /// <summary>
        /// Returns a user-displayable string describing the file size and modified date
        /// </summary>

        static public String BuildFileInfoString(String fileName)
        {
            try
            {
                String infoString;
                // Size and date are read separately. If either throws, as for a missing file, the
                // whole string is dropped and an empty one returned.
                infoString = StringUtils.BytesToString(new System.IO.FileInfo(fileName).Length);
                infoString += ", last modified: " +  System.IO.File.GetLastWriteTime(fileName).ToShortDateString();

                return infoString;
            }

            catch
            {
                return "";
            }
        }

        static public String[] GetFiles(string path, SearchOption searchOption)
        {
            return GetFiles(path, "", searchOption);
        }

        /// <summary>
        /// Searches path once per handled extension and concatenates the results grouped by
        /// extension in this order. An empty namePattern matches every name.
        /// </summary>
        static public String[] GetFiles(string path, string namePattern, SearchOption searchOption)
        {
            if (namePattern == "")
            {
                namePattern = "*";
            }

            string[] files = System.IO.Directory.GetFiles(path, namePattern + ".wav", searchOption);
            files = files.Concat(System.IO.Directory.GetFiles(path, namePattern + ".aif", searchOption)).ToArray();
            // Directory.GetFiles lets a three-letter extension pattern such as *.aif also match
            // longer extensions such as .aiff. The .aiff search therefore repeats those files, and
            // Distinct removes them.
            files = files.Concat(System.IO.Directory.GetFiles(path, namePattern + ".aiff", searchOption)).Distinct().ToArray();
            files = files.Concat(System.IO.Directory.GetFiles(path, namePattern + ".mp3", searchOption)).ToArray();
            files = files.Concat(System.IO.Directory.GetFiles(path,  namePattern + ".ogg", searchOption)).ToArray();
            files = files.Concat(System.IO.Directory.GetFiles(path,  namePattern + ".flac", searchOption)).ToArray();

            return files;
        }

        static public bool HasAudioExtension(string path)
        {
            // The check ignores case and covers the same six extensions that PutAudioData and
            // GetFiles handle.
            string extension = System.IO.Path.GetExtension(path).ToLower();

            if ((extension == ".wav") ||
                (extension == ".aif") ||
                (extension == ".aiff") ||
                (extension == ".mp3") ||
                (extension == ".ogg") ||
                (extension == ".flac"))
            {
                return true;
            }

            return false;
        }

    }
}
