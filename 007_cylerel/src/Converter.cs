namespace cylerel
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This class provides collection of methods useful for some known unit conversions.
    /// </summary>
    public sealed class Converter
    {
        /// <summary>
        /// The private constructor leaves the class with static members only.
        /// </summary>
        private Converter()
        {

        }

        /// <summary>
        /// Converts the mel-scale frequency to Hertz (fs=44.1k).
        /// </summary>
        /// <param name="mel">The mel-scale frequency to be converted.</param>
        /// <returns>The frequency in Hertz.</returns>
        public static float MelToHertz(float mel)
        {
            float fVal;

            // This is the inverse of HertzToMel, mel = 1125 ln(1 + 0.0016 f). For example, 1125
            // mel gives (e - 1) / 0.0016, about 1074 Hz.
            fVal = (float)(Math.Exp(mel / 1125.0) - 1.0) / 0.0016f;

            return fVal;
        }


        /// <summary>
        /// Converts the Hertz frequency to Mel (fs=44.1k).
        /// </summary>
        /// <param name="hertz">The frequency in Hertz to be converted.</param>
        /// <returns>The frequency in the Mel scale.</returns>
        public static float HertzToMel(float hertz)
        {            
            // For example, 1000 Hz gives 1125 ln(2.6), about 1075 mel.
            return 1125.0f * (float)Math.Log(0.0016 * hertz + 1.0);
        }
                
        /// <summary>
        /// Converts the Bark scale frequency to Hertz.
        /// </summary>
        /// <param name="bark">The frequency in Bark.</param>
        /// <returns>The frequency in Hertz.</returns>
        public static float BarkToHertz(float bark)
        {
            float fVal;

            // This is the inverse of HertzToBark, bark = 7 asinh(f / 650). For example, 7 bark
            // gives 650 sinh(1), about 764 Hz.
            fVal = 650 * (float)Math.Sinh(bark / 7.0);

            return fVal;
        }
        

        /// <summary>
        /// Converts the Hertz frequency to Bark scale.
        /// </summary>
        /// <param name="hertz">The frequency in Hertz to be converted.</param>
        /// <returns>The frequency in the Bark scale.</returns>
        public static float HertzToBark(float hertz)
        {
            float fVal;
            float freq_div = hertz / 650.0f;            
            // The inverse hyperbolic sine is written out as ln(x + sqrt(x^2 + 1)), since
            // System.Math in .NET 4.0 has no Asinh. For example, 650 Hz gives 7 ln(1 + sqrt 2),
            // about 6.17.
            fVal = 7.0f * (float)Math.Log(freq_div + Math.Sqrt(freq_div * freq_div + 1.0));

            return fVal;
        }
                
        /// <summary>
        /// Converts Hertz frequencies to ERB frequency scale.
        /// ERB(f) = 21.4 log10(4.37e-3f + 1);
        /// </summary>
        /// <param name="hertz">Hertz</param>
        /// <returns>fERB: The frequency in the ERB scale.</returns>
        public static float Hertz2ERB(float hertz)
        {
            // The divisor 229 makes the step 1/229, about 4.37e-3, as in the summary. For example,
            // 229 Hz gives 21.4 log10(2), about 6.44.
            return 21.4f * (float)Math.Log10(1.0 + hertz / 229.0);            
        }

        /// <summary>
        /// Converts ERB frequencies to Hertz.
        /// </summary>
        /// <param name="erb">The frequency in the ERB scale.</param>
        /// <returns>The frequency in Hertz.</returns>
        public static float ERBToHertz(float erb)
        {
            return (float)(Math.Pow(10, erb / (21.4)) - 1) * (float)(229.0);
        }

        /// <summary>
        /// Converts a frequency ratio to cents.
        /// </summary>
        /// <param name="ratio">The ratio to be converted.</param>
        /// <returns>The number of cents of the frequency ratio.</returns>
        public static int RatioToCents(float ratio)
        {
            int iVal;

            // 3986.3137 is 1200 / log10(2), so this is 1200 log2(ratio). The cast truncates toward
            // zero, so a ratio of 2 gives 1200 and a ratio of 1.5 gives 701.
            iVal = (int)(3986.313714 * Math.Log10(ratio));

            return iVal;
        }

        /// <summary>
        /// Converts a number of cents to frequency ratio.
        /// </summary>
        /// <param name="cents">The number of cents.</param>
        /// <returns>The frequency ratio corresponding to the number of cents.</returns>
        public static float CentsToRatio(int cents)
        {
            // This computes 10^(cents / 3986.31), which is about 2^(cents / 1200). For example,
            // 1200 cents gives about 2.
            return (float)Math.Exp((float)(cents) / 3986.313417 * Math.Log(10.0));
        }

        /// <summary>
        /// Converts a MIDI note number to its corresponding frequency in Hertz.
        /// </summary>
        /// <param name="note">The MIDI note number.</param>
        /// <returns>The frequency in Hertz corresponding to the MIDI note number.</returns>
        public static float MidiToHertz(int note)
        {
            float result;

            // a is the equal-tempered semitone ratio 2^(1/12).
            double a = Math.Pow(2.0, 1.0 / 12.0);
            /* o valor 8.175799 eh a frequencia da nota dó mais grave do piano (8.175799) */
            result = 8.175799f;   /* = Dó0 */
            // For example, note 69 gives 8.175799 * 2^(69/12), about 440 Hz. Negative notes give
            // values below 8.18 Hz.
            result = result * (float)Math.Pow(a, note);

            return result;

        }

        /// <summary>
        /// Converte uma frequencia da escala normal (Hertz) 
        /// para a escala MIDI.
        /// </summary>
        public static int HertzToMidi(float freq)
        {
            int MidiNote;
            float a = 8.175799f;
            float midi_note_f;

            // 1.05946309436 is 2^(1/12) written out, so this is the inverse of MidiToHertz.
            midi_note_f = (float)(Math.Log(freq / a) / Math.Log(1.05946309436));
            // Adding 0.5 before the cast rounds to the nearest note only when midi_note_f is not
            // negative. Below 8.175799 Hz the cast truncates toward zero.
            MidiNote = (int)(midi_note_f + 0.5f);

            return MidiNote;
        }

        /// <summary>
        /// Converts a level intensity dBSPL (decibels of sound press level) to sone units.
        /// Obs. At 40 dBSPL a sound has 1 sone.
        /// </summary>
        /// <param name="dBSPL">The dBSPL to convert.</param>
        /// <returns>The number of sones</returns>
        public static float DBSPLToSone(float dBSPL)
        {
            // From 40 dB SPL up, loudness doubles every 10 dB, so 50 gives 2 sones and 60 gives 4.
            // Below 40, a power law meets it at 1 sone, and 20 dB gives 0.5^2.642, about 0.16.
            if (dBSPL >= 40)
            {
                return (float)(Math.Pow(2, ((double)dBSPL - 40.0) / 10.0));
            }
            else
            {
                return (float)(Math.Pow(dBSPL / 40.0f, 2.642));
            }
        }

        /// <summary>
        /// Converts from sones to dBA (decibels in the A-weighting).
        /// </summary>
        /// <param name="sones">The number of sones.</param>
        /// <returns>The value in dBA.</returns>
        public static float SoneTodBA(float sones)
        {
            // 33.22 log10(2) is about 10, so each doubling of sones adds 10 dBA. 1 sone gives 28
            // and 2 sones give about 38.
            return (float)(33.22) * (float)Math.Log10(sones) + (float)28;
        }
        
        /// <summary>
        /// Converts a value from dB to a linear scale range (from 0 to 1).
        /// </summary>
        /// <param name="dB">The value in dB SPL to be converted.</param>
        /// <returns>linear: The value in the linear scale.</returns>
        public static float DBToLinear(float dB)
        {
            // dB * 0.05 is dB / 20, so -6 dB gives about 0.501. -96 dB and below return exactly 0,
            // which is the same floor LinearToDB returns.
            if (dB > -96.0f)
                return (float)(Math.Pow(10.0, (double)(dB * 0.05f)));
            else
                return 0.0f;
        }

        /// <summary>
        /// Converts a value from an linear scale (0 to 1) to the decibel scale.
        /// </summary>
        /// <param name="linear">Linear value to be converted.</param>
        /// <returns>The value in decibels.</returns>
        public static float LinearToDB(float linear)
        {
            // Zero or negative input returns the -96 dB floor instead of the log of a non-positive
            // number.
            if (linear > 0.0f)
                return (float)(20.0 * Math.Log10(linear));
            else
                return -96.0f;
        }

        /// <summary>
        /// Converts multichanel data to a mono vector.
        /// </summary>
        /// <param name="data">The data array containing the multichannel sample values.</param>
        /// <param name="channels">The number of channels in the data array.</param>        
        public static float[] MultiChannelToMono(float[] data, int channels)
        {            
            // channels must be positive. Samples left over after the last whole frame are dropped.
            int bufferLength = data.Length / channels;
            float[] monoBuffer = new float[bufferLength];

            for (int i = 0; i < bufferLength; i++)
            {
                monoBuffer[i] = 0.0f;

                for (int j = 0; j < channels; j++)
                {
                    monoBuffer[i] += data[i * channels + j];
                }
            }

            // The sum is scaled by its peak, so the output lies in [-1, 1] and the input level is
            // not kept. All-zero input stays zero.
            float max = 0.0f;
            for (int i = 0; i < monoBuffer.Length; i++)
            {
                if (Math.Abs(monoBuffer[i]) > max)
                    max = Math.Abs(monoBuffer[i]);
            }

            if (max != 0.0f)
            {
                for (int i = 0; i < monoBuffer.Length; i++)
                {
                    monoBuffer[i] /= max;
                }   
            }
            
            return monoBuffer;
        }

        /// <summary>
        /// Interleaves a number of channels sample signals.
        /// </summary>
        /// <param name="channels">A list containing the float array with each channel's samples.</param>
        /// <returns>A float array containing the interleaved array.</returns>
        public static float[] Interleave(List<float[]> channels)
        {
            // The list must hold at least one channel, and every channel must have the same length
            // as channel 0.
            if (channels == null)
                throw new Exception("The array of channels is null.");

            for (int i = 1; i < channels.Count; i++)
            {
                if (channels[i] == null) throw new Exception("At least one the channels is null.");
                if (channels[i].Length != channels[0].Length) throw new Exception("All the channels don't have the same size.");
            }

            uint length = (uint)channels[0].Length;
            uint numberOfChannels = (uint)channels.Count;
            float[] data = new float[length * numberOfChannels];

            for (int i = 0; i < length; i++)
            {
                for (int ch = 0; ch < numberOfChannels; ch++)
                {
                    // Frames are stored one after another: with two channels the order is c0[0],
                    // c1[0], c0[1], c1[1] and so on.
                    data[i * numberOfChannels + ch] = channels[ch][i];
                }
            }

            return data;
        }

        /// <summary>
        /// Desinterleaves a sample signal into a number of sample signals.
        /// </summary>
        /// <param name="data">A float array containing the interleaved signal.</param>
        /// <param name="numChannels">The number of channels to separate.</param>
        /// <returns>A List containing the float array with each channel's samples.</returns>
        public static List<float[]> Desinterleave(float[] data, uint numChannels)
        {
            // numChannels must be above zero, and the data length must be a whole number of
            // frames.
            if (data.Length % numChannels != 0)
                throw new Exception("The size of the data is not compatible with the number of channels.");

            uint length = (uint)data.Length / numChannels;
            List<float[]> channels = new List<float[]>();

            for (int i = 0; i < numChannels; i++)
                channels.Add(new float[length]);

            for (int i = 0; i < length; i++)
            {
                for (int ch = 0; ch < numChannels; ch++)
                {
                    // This is the inverse of the layout used by Interleave.
                    channels[ch][i] = data[i * numChannels + ch];
                }
            }

            return channels;
        }

        /// <summary>
        /// Get a vector of frequencies ranged from lowFreq and HighFreq from the ERB scale.
        /// </summary>
        /// <param name="lowFreq">Low frequency limit (Hz).</param>
        /// <param name="highFreq">Upper frequency limit (Hz)</param>
        /// <param name="N">Number of points (Hz).</param>
        /// <returns>Frequencies (Hz).</returns>
        public static float[] GetERBFrequencies(float lowFreq, float highFreq, uint N)
        {
            // earQ * minBW, about 228.8 Hz, is the offset added before the logarithmic spacing.
            float earQ = 9.26449f;
            float minBW = 24.7f;
            float[] cf = new float[N];
            float[] erb = new float[N];

            // Compute center frequencies and accumulated erb bandwidth.
            for (int i = 0; i < N; i++)
            {
                int n = (int)(N-1 - i);
                // The points are evenly spaced in log(f + 228.8), starting with i = 0 at exactly
                // highFreq. The reversed index n puts that point last, so cf rises with index.
                // Dividing by N rather than N - 1 keeps the lowest point above lowFreq.
                cf[n] = -(earQ * minBW) + (float)Math.Exp(i * (-Math.Log(highFreq + earQ * minBW) + Math.Log(lowFreq + earQ * minBW)) / N) * (highFreq + earQ * minBW);
                erb[n] = 6.23e-6f * cf[n] * cf[n] + 9.339e-2f * cf[n] + 28.52f;
            }

            return cf;
        }
    }
}
