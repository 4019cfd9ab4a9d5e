using System;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;

namespace AudioBot
{
    /// <summary>
    /// This class contains audio processing algorithms used by both the Analyser and the AudioProcessor.
    /// I've called it 'Temp' because once the PlugIn classes do their own resampling etc, and there's a custom ChannelConverter
    /// class to replace 'ConvertToChannels', we can probably get rid of this class.
    /// </summary>
    public class ProcessorsTemp
    {

        public enum NormalizationMode { PeakSampleLinked = 0, PeakSampleUnlinked = 1, LufsIntegrated = 2, TruePeak = 3 };

        public enum PaddingMode { EnforceMinDuration = 0, AddFixedSilence = 1 };

        public enum CroppingMode { RemoveFixedAmounts = 0, EnsureMaxDuration = 1};

        public enum LevelCurve { Linear = 0, Exponential = 1, InverseExponential = 2, HalfSine = 3 };

        public enum ChannelConvertOutputMode { Mono = 0, MonoLeftOnly = 1, MonoRightOnly = 2, Stereo = 3, StereoSwap = 4, StereoInvertPhase = 5, StereoInvertPhaseWiden = 6, StereoPannedCenter = 7, StereoLeftOnly = 8, StereoRightOnly = 9};

        public enum BitDepthConvertMode { Unsigned8 = 0, Signed16 = 1, Signed24 = 2, Signed32 = 3, Float = 4, Double = 5};

        public static float[] NormalizeAnalyze(float[] input, float[] work, uint lengthInFrames, uint channels, float sampleRate, NormalizationMode normalizationMode, AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            // This starts as true, so if no mode branch runs, the caller sees the work as
            // cancelled. Every branch overwrites it.
            wasCancelled = true;
            ProgressTracker progressTracker = new ProgressTracker();
            float[] maxLevels = null;

            if (normalizationMode == NormalizationMode.PeakSampleLinked)
            {
                maxLevels = new float[1];
                // Linked mode scans samples, not frames, so progress is counted per sample here.
                uint totalLengthInSamples = lengthInFrames * channels;
                progressTracker.NumOperations = totalLengthInSamples;
                for (uint i = 0; i < totalLengthInSamples; i++)
                {
                    if (maxLevels[0] < Math.Abs(input[i]))
                        maxLevels[0] = Math.Abs(input[i]);
                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled)
                        break;
                }
            }
            else if (normalizationMode == NormalizationMode.PeakSampleUnlinked)
            {
                float sample;
                maxLevels = new float[channels];
                progressTracker.NumOperations = lengthInFrames;
                for (int i = 0; i < lengthInFrames; i++)
                {
                    for (int c = 0; c < channels; c++)
                    {
                        sample = input[i * channels + c];
                        if (maxLevels[c] < Math.Abs(sample))
                            maxLevels[c] = Math.Abs(sample);
                    }
                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled)
                        break;
                }
            }
            else if (normalizationMode == NormalizationMode.LufsIntegrated)
            {
                maxLevels = new float[1];
                // The meter here is built with no LFE (-1), so every channel, including any LFE,
                // is weighted and measured.
                EbuR128 meter = new EbuR128(channels, sampleRate, -1);
                maxLevels[0] = (float)meter.CalculateLufs(input, work, 0, lengthInFrames, progressUpdate, out wasCancelled);
            }
            else if(normalizationMode == NormalizationMode.TruePeak)
            {
                maxLevels = new float[1];
                EbuR128 meter = new EbuR128(channels, sampleRate, -1);
                maxLevels[0] = meter.CalculateDbTp(input, 0, lengthInFrames, progressUpdate, out wasCancelled);
            }
            progressTracker.CompleteAndFire(progressUpdate);
            return maxLevels;
        }

        public static uint Normalize(float[] input, uint lengthInFrames, uint channels, ref float[] output, NormalizationMode normalizationMode, float levelLinear, float[] maxLevels,
            AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;
            ProgressTracker progressTracker = new ProgressTracker();
            
            progressTracker.NumOperations = lengthInFrames;
            float maxLevel = 0.0f;


            if (normalizationMode == NormalizationMode.LufsIntegrated)
            {
                // maxLevels[0] holds LUFS (dB) here, so it is converted to linear before use.
                // levelLinear is the target as a linear factor; for example, a -23 target on a -17
                // source scales by about 0.5.
                float globalAttenuate = levelLinear / cylerel.Converter.DBToLinear(maxLevels[0]);
                for (int i = 0; i < lengthInFrames; i++)
                {
                    for (int c = 0; c < channels; c++)
                        output[i * channels + c] = input[i * channels + c] * globalAttenuate;
                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled)
                        break;
                }
            }
            else
            {
                for (int i = 0; i < lengthInFrames; i++)
                {
                    for (int c = 0; c < channels; c++)
                    {
                        // Linked and TruePeak modes share one gain across all channels; Unlinked
                        // mode scales each channel by its own peak.
                        if (normalizationMode == NormalizationMode.PeakSampleLinked || normalizationMode == NormalizationMode.TruePeak)
                            maxLevel = maxLevels[0];
                        else if (normalizationMode == NormalizationMode.PeakSampleUnlinked)
                            maxLevel = maxLevels[c];

                        // A zero peak would divide by zero, so silent input produces zeros
                        // instead.
                        if (maxLevel <= 0.0f)    // silent signal - avoid dividing by zero
                            output[i * channels + c] = 0;
                        else
                        {
                            output[i * channels + c] = input[i * channels + c] / maxLevel;
                            output[i * channels + c] *= levelLinear;
                        }
                    }
                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled)
                        break;
                }
            }
            progressTracker.CompleteAndFire(progressUpdate);
            return lengthInFrames;
        }

        public static uint Crop(float[] input, uint inputOffsetInFrames, uint lengthInFrames, uint channels, float sampleRate, uint totalLengthInFrames, ref float[] output, ref uint outputOffsetInFrames,
            CroppingMode mode, float cropLeft, float cropRight, float maxDuration, AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;
            uint numFramesToProcess = 0;
            outputOffsetInFrames = 0;
            ProgressTracker progressTracker = new ProgressTracker();

            // Crop to a maximum duration.
            if(mode == CroppingMode.EnsureMaxDuration)
            {
                // For example, maxDuration 2.5 s at 44100 Hz keeps frames 0..110249. Blocks are
                // positioned in the file by inputOffsetInFrames.
                uint maxLengthInFrames = (uint)(maxDuration * sampleRate);

                // the signal we are passed starts beyond the max duration - nothing of it is kept
                if(inputOffsetInFrames > maxLengthInFrames)
                {
                    outputOffsetInFrames = maxLengthInFrames;
                    progressTracker.CompleteAndFire(progressUpdate);
                    return 0;
                }
                // This is the part of this block that still falls before the limit; it is clamped
                // to the block length below.
                numFramesToProcess = maxLengthInFrames - inputOffsetInFrames;
                if (numFramesToProcess > lengthInFrames)
                    numFramesToProcess = lengthInFrames;

                if (output.Length < numFramesToProcess * channels)
                    output = new float[numFramesToProcess * channels];
                
                // Progress is counted over the whole block even when fewer frames are copied, so
                // the bar may not reach its end before CompleteAndFire.
                progressTracker.NumOperations = lengthInFrames;
                outputOffsetInFrames = inputOffsetInFrames;
                for (int i = 0; i < numFramesToProcess; i++)
                {
                    for (int c = 0; c < channels; c++)
                        output[i * channels + c] = input[i * channels + c];
                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled)
                        break;
                }
            }

            // Crop fixed amounts from the start and end of the audio.
            if (mode == CroppingMode.RemoveFixedAmounts)
            {
                uint numSamplesCroppedFromStart = (uint)(cropLeft * sampleRate);
                if(numSamplesCroppedFromStart > totalLengthInFrames)
                {
                    // crop left would put us beyond end of file - return empty signal
                    progressTracker.CompleteAndFire(progressUpdate);
                    return 0;
                }

                uint numSamplesCroppedFromEnd = (uint)(cropRight * sampleRate);
                if(numSamplesCroppedFromEnd > totalLengthInFrames)
                {
                    // crop right would put us beyond start of file - return empty signal
                    progressTracker.CompleteAndFire(progressUpdate);
                    return 0;
                }

                uint cropRightSamplePos = totalLengthInFrames - numSamplesCroppedFromEnd;
                
                // nothing would be left after crop - return empty signal
                if (numSamplesCroppedFromStart >= cropRightSamplePos)
                {
                    progressTracker.CompleteAndFire(progressUpdate);
                    return 0;
                }

                // the signal we are passed might lie entirely outside the crop area - return empty signal
                if (inputOffsetInFrames + lengthInFrames < numSamplesCroppedFromStart ||
                    inputOffsetInFrames > cropRightSamplePos)
                {
                    progressTracker.CompleteAndFire(progressUpdate);
                    return 0;
                }


                // if the passsed in signal starts before the desired crop, start part way through
                // and figure out how much signal to copy depending on where we are in the 'crop window'..
                uint inStart = inputOffsetInFrames;
                uint inEnd = inputOffsetInFrames + lengthInFrames;
                if (inStart < numSamplesCroppedFromStart)
                    inStart = numSamplesCroppedFromStart;
                if (inEnd > cropRightSamplePos)
                    inEnd = cropRightSamplePos;
                numFramesToProcess = inEnd - inStart;
                // Output positions are relative to the cropped file. For example, a block at frame
                // 1000 with 400 frames cropped from the start lands at 600.
                outputOffsetInFrames = inStart - numSamplesCroppedFromStart;

                if (output.Length < numFramesToProcess * channels)
                    output = new float[numFramesToProcess * channels];

                progressTracker.NumOperations = lengthInFrames;
                for (int i = 0; i < numFramesToProcess; i++)
                {
                    for (int c = 0; c < channels; c++)
                        output[i * channels + c] = input[(i + (inStart - inputOffsetInFrames)) * channels + c];                    
                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled)
                        break;
                }
            }
            progressTracker.CompleteAndFire(progressUpdate);
            return numFramesToProcess;
        }

        public static uint Fade(float[] input, uint inputOffsetInFrames, uint lengthInFrames, uint channels, float sampleRate, uint totalLengthInFrames, ref float[] output, ref uint outputOffsetInFrames,
            float durationIn, float durationOut, LevelCurve curveIn, LevelCurve curveOut, AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;
            ProgressTracker progressTracker = new ProgressTracker();
            // if only doing intro fade,  1st segment is fade-in, second segment ramps to unity, third segment (unused) fades out (in reverse)
            // if only doing outro fade,  1st segment ramps to unity and holds, 2nd segment(unused) is no-op, third segment is fade out.
            // if doing both (overlapping regions), first seg is a fade-in, second segment is sum of linear envelopes, third seg is fade-out.
            outputOffsetInFrames = inputOffsetInFrames;

            float fadeInLen = durationIn * sampleRate;
            float fadeOutLen = durationOut * sampleRate;

            // This can be negative when the fade-out is longer than the file; the overlap test
            // below catches that through the fadeInLen comparison.
            float fadeOutStart = ((float)totalLengthInFrames - fadeOutLen);

            // fade-out segment (x1,y1) -> (x2,y2)
            float x1 = fadeOutStart;
            float y1 = 1.0f;
            float x2 = (float)totalLengthInFrames;
            float y2 = 0.0f;

            // fade-in segment (x3,y3) -> (x4,y4)
            float x3 = 0.0f;
            float y3 = 0.0f;
            float x4 = fadeInLen;
            float y4 = 1.0f;

            bool overlappingEnvelopes = false;
            float intersection = 0.0f;
            // The fades overlap when the fade-out would begin before the fade-in ends. Their
            // crossover point is then used as the switch between the two curves.
            if (fadeOutStart > totalLengthInFrames || fadeOutStart < fadeInLen)
            {
                overlappingEnvelopes = true;
                intersection = IntersectCurves(curveIn, curveOut, x1, y1, x2, y2, x3, y3, x4, y4);

            }
            if (output.Length < lengthInFrames * channels)
                output = new float[lengthInFrames * channels];

            progressTracker.NumOperations = lengthInFrames;
            float gain = 0;
            for (uint i = 0; i < lengthInFrames; i++)
            {
                uint j = i + inputOffsetInFrames;
                for (int c = 0; c < channels; c++)
                {
                    // With zero-length fades, fadeInLen is 0 and fadeOutStart is the total length,
                    // so every frame gets unity gain.
                    if (j >= fadeInLen && j <= fadeOutStart)
                        gain = 1.0f;
                    else if ((!overlappingEnvelopes && j < (uint)fadeInLen) || (overlappingEnvelopes && j <= (uint)intersection))
                        gain = CalculateIn(curveIn, j, x3, x4); 
                    else if ((!overlappingEnvelopes && j > (uint)fadeOutStart) || (overlappingEnvelopes && j > (uint)intersection))
                        gain = CalculateOut(curveOut, j, x1, x2);
                    // gain persists across channels and frames; each branch above sets it, so all
                    // channels of a frame get the same gain.
                    output[i * channels + c] = gain * input[i * channels + c];
                }
                progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                if (wasCancelled)
                    break;
            }
            progressTracker.CompleteAndFire(progressUpdate);
            return lengthInFrames;

        }

        public static uint Pad(float[] input, uint inputOffsetInFrames, uint lengthInFrames, uint channels, float sampleRate, uint totalLengthInFrames, ref float[] output, ref uint outputOffsetInFrames,
            PaddingMode mode, float prePadding, float postPadding, float minDuration, AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;
            ProgressTracker progressTracker = new ProgressTracker();
            uint numOutputFrames = 0;
            outputOffsetInFrames = 0;

            // This pads to ensure a minimum duration
            if (mode == PaddingMode.EnforceMinDuration)
            {
                uint minLengthInFrames = (uint)(minDuration * sampleRate);
                uint numAdditionalFrames = 0;
                // Silence is added only when this block ends at the end of the file, so earlier
                // blocks pass through unchanged. For example, minDuration 3 s at 48 kHz on a 2 s
                // file adds 48000 frames.
                if (totalLengthInFrames == inputOffsetInFrames + lengthInFrames && minLengthInFrames > inputOffsetInFrames + lengthInFrames)
                    numAdditionalFrames = minLengthInFrames - (inputOffsetInFrames + lengthInFrames);
                if (output.Length < (lengthInFrames + numAdditionalFrames) * channels)
                    output = new float[(lengthInFrames + numAdditionalFrames) * channels];

                progressTracker.NumOperations = lengthInFrames + numAdditionalFrames;
                outputOffsetInFrames = inputOffsetInFrames;
                for (int i = 0; i < lengthInFrames; i++)
                {
                    for (int c = 0; c < channels; c++)
                        output[i * channels + c] = input[i * channels + c];
                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled)
                        break;
                }
                if (!wasCancelled)
                {
                    for(int i = 0; i < numAdditionalFrames; i++)
                    {
                        for (int c = 0; c < channels; c++)
                            output[(i + lengthInFrames) * channels + c] = 0;
                        progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                        if (wasCancelled)
                            break;
                    }
                }
                numOutputFrames = lengthInFrames + numAdditionalFrames;
            }
            else if (mode == PaddingMode.AddFixedSilence)
            {
                // if we have selected to pad with a fixed duration of silence then this is added to the start or end of the audio only
                // if the audio is currently at the start or end of the file - don't add anything of a selection was made
                uint preFrames = (uint)(prePadding * sampleRate);
                uint postFrames = (uint)(postPadding * sampleRate);

                uint preFill = 0, postFill = 0;
                // Leading silence is added only to the block at file start, and trailing silence
                // only to the block reaching file end.
                if (inputOffsetInFrames == 0)
                    preFill = preFrames;
                if (inputOffsetInFrames + lengthInFrames == totalLengthInFrames)
                    postFill = postFrames;
                // Blocks not at the start are shifted by the full leading silence, so their file
                // positions stay consistent with the padded first block.
                if (preFill == 0)
                    outputOffsetInFrames = inputOffsetInFrames + preFrames;
                
                if (output.Length < (lengthInFrames + preFill + postFill) * channels)
                    output = new float[(lengthInFrames + preFill + postFill) * channels];

                progressTracker.NumOperations = lengthInFrames + preFill + postFill;
                // preFill
                for (int i = 0; i < preFill; i++)
                {
                    for (int c = 0; c < channels; c++)
                        output[i * channels + c] = 0;
                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled)
                        break;
                }
                if (!wasCancelled)
                {
                    // main signal
                    for (int i = 0; i < lengthInFrames; i++)
                    {
                        for (int c = 0; c < channels; c++)
                            output[(i + preFill) * channels + c] = input[i * channels + c];
                        progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                        if (wasCancelled)
                            break;
                    }
                    if (!wasCancelled)
                    {
                        // postFill
                        for (int i = 0; i < postFill; i++)
                        {
                            for (int c = 0; c < channels; c++)
                                output[(i + preFill + lengthInFrames) * channels + c] = 0;
                            progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                            if (wasCancelled)
                                break;
                        }
                    }
                }
                numOutputFrames = lengthInFrames + preFill + postFill;
            }
            progressTracker.CompleteAndFire(progressUpdate);
            return numOutputFrames;
        }


        /// <summary>
        /// Convert the signal to a different number of channels, using a few different algorithms
        /// Note: this might not work well when converting *from* 1 channel to more than two channels
        /// </summary>
        public static uint ChannelConvert(float[] input, uint lengthInFrames, uint channels, ref float[] output, ref uint outputChannels, ChannelConvertOutputMode mode,
            AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;
            ProgressTracker progressTracker = new ProgressTracker();
            switch (mode)
            {
                case ChannelConvertOutputMode.Mono:
                case ChannelConvertOutputMode.MonoLeftOnly:
                case ChannelConvertOutputMode.MonoRightOnly:
                    outputChannels = 1;
                    break;
                case ChannelConvertOutputMode.Stereo:
                case ChannelConvertOutputMode.StereoSwap:
                case ChannelConvertOutputMode.StereoInvertPhase:
                case ChannelConvertOutputMode.StereoInvertPhaseWiden:
                case ChannelConvertOutputMode.StereoPannedCenter:
                case ChannelConvertOutputMode.StereoLeftOnly:
                case ChannelConvertOutputMode.StereoRightOnly:
                    outputChannels = 2;
                    break;
                default:
                    throw new Exception("ProcessorsTemp.ChannelConvert - unhandled ChannelConvertOutputMode.");
            }
            
            // The output size depends on the new channel count. input is read using the old count,
            // so input and output must not share a buffer when the counts differ.
            uint lengthInSamples = lengthInFrames * outputChannels;
            if (output.Length < lengthInSamples)
                output = new float[lengthInSamples];

            progressTracker.NumOperations = lengthInFrames;
            for (uint i = 0; i < lengthInFrames; i++)
            {
                switch (mode)
                {
                    // Mono modes
                    case ChannelConvertOutputMode.Mono:

                        // Only 1- or 2-channel input is converted; other counts leave output
                        // frames unwritten.
                        if (channels == 1)
                            output[i] = input[i];
                        else if (channels == 2)
                            output[i] = (input[i * channels] * 0.5f + input[i * channels + 1] * 0.5f);
                        break;

                    case ChannelConvertOutputMode.MonoLeftOnly:

                        if (channels == 1)
                            output[i] = input[i];
                        else if (channels == 2)
                            output[i] = (input[i * channels]);
                        break;

                    case ChannelConvertOutputMode.MonoRightOnly:

                        if (channels == 1)
                            output[i] = input[i];
                        else if (channels == 2)
                            output[i] = (input[i * channels + 1]);
                        break;

                    // Stereo modes
                    case ChannelConvertOutputMode.Stereo:

                        if (channels == 1)
                        {
                            output[i * outputChannels] = input[i];
                            output[i * outputChannels + 1] = input[i];
                        }
                        else if (channels == 2)
                        {
                            output[i * outputChannels] = input[i * channels];
                            output[i * outputChannels + 1] = input[i * channels + 1];
                        }
                        break;

                    case ChannelConvertOutputMode.StereoSwap:

                        if (channels == 1)
                        {
                            output[i * outputChannels] = input[i];
                            output[i * outputChannels + 1] = input[i];
                        }
                        else if (channels == 2)
                        {
                            output[i * outputChannels] = input[i * channels + 1];
                            output[i * outputChannels + 1] = input[i * channels];
                        }
                        break;

                    case ChannelConvertOutputMode.StereoInvertPhase:
                        if (channels == 1)
                        {
                            output[i * outputChannels] = -input[i];
                            output[i * outputChannels + 1] = -input[i];
                        }
                        else if (channels == 2)
                        {
                            output[i * outputChannels] = -input[i * channels];
                            output[i * outputChannels + 1] = -input[i * channels + 1];
                        }
                        break;

                    case ChannelConvertOutputMode.StereoInvertPhaseWiden:
                        if (channels == 1)
                        {
                            output[i * outputChannels] = input[i];
                            output[i * outputChannels + 1] = -input[i];
                        }
                        else if (channels == 2)
                        {
                            output[i * outputChannels] = input[i * channels];
                            // Inverting only the right side makes the two channels anti-phase. For
                            // mono input this creates width but cancels when summed back to mono.
                            output[i * outputChannels + 1] = -input[i * channels + 1];
                        }
                        break;

                    case ChannelConvertOutputMode.StereoPannedCenter:
                        if (channels == 1)
                        {
                            output[i * outputChannels] = input[i];
                            output[i * outputChannels + 1] = input[i];
                        }
                        else if (channels == 2)
                        {
                            output[i * outputChannels] = (input[i * channels] * 0.5f + input[i * channels + 1] * 0.5f);
                            // Both output sides get the same mid signal, which is the average of
                            // left and right.
                            output[i * outputChannels + 1] = output[i * outputChannels];
                        }
                        break;

                    case ChannelConvertOutputMode.StereoLeftOnly:
                        if (channels == 1)
                        {
                            output[i * outputChannels] = input[i];
                            output[i * outputChannels + 1] = input[i];
                        }
                        else if (channels == 2)
                        {
                            output[i * outputChannels] = input[i * channels];
                            output[i * outputChannels + 1] = input[i * channels];
                        }
                        break;

                    case ChannelConvertOutputMode.StereoRightOnly:
                        if (channels == 1)
                        {
                            output[i * outputChannels] = input[i];
                            output[i * outputChannels + 1] = input[i];
                        }
                        else if (channels == 2)
                        {
                            output[i * outputChannels] = input[i * channels + 1];
                            output[i * outputChannels + 1] = input[i * channels + 1];
                        }
                        break;
                    default:
                        throw new Exception("ChannelConvert - unhandled mode");
                }
                progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                if (wasCancelled)
                    break;
            }
            progressTracker.CompleteAndFire(progressUpdate);
            return lengthInFrames;
        }

        public static uint Resample(float[] input, uint inputOffsetInFrames, uint lengthInFrames, uint channels, uint totalLengthInFrames, ref float [] output, cylerel.DSP.Src src,
            AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;
            // 500 frames of headroom cover rounding of the ratio and any extra samples the
            // converter releases when flushing.
            int inputLength = (int)(lengthInFrames * src.Factor) + 500;
            if (output.Length < inputLength * channels)
                output = new float[inputLength * channels];

            // The final-block flag is true only when this block reaches the end of the file, so
            // the converter can flush its held samples there.
            int outputProcessed = src.Process(input, 0, (int)(lengthInFrames * channels), (inputOffsetInFrames + lengthInFrames == totalLengthInFrames),
                ref output, 0, inputLength * (int)channels, (uint percent, string taskDescriptor) => 
            {
                // The callback returns whatever the caller's progress delegate returns, and is
                // false when there is no delegate.
                bool didQuit = false;
                if (progressUpdate != null)
                    didQuit = progressUpdate(percent, taskDescriptor);
                return didQuit;
            }, out wasCancelled);

            return (uint)outputProcessed;
        }

        public static uint RemoveQuietParts(float[] input, uint lengthInFrames, uint channels, float sampleRate, uint totalLengthInFrames, ref float[] output, float threshold, float minDuration,
            float analysisWindowDuration, AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;
            ProgressTracker progressTracker = new ProgressTracker();

            if (input == null)
                throw new Exception("The signal is null.");

            // The threshold is in dBFS and must lie between 0 and -96.
            if (threshold > 0.0f || threshold < -96.0f)
                throw new Exception("The threshold must be in the range 0 to -96 dB.");

            if (analysisWindowDuration < 0.001f)
                throw new Exception("The analysis window should be at least 1 ms long.");

            int analysisWindowLength = (int)(analysisWindowDuration * sampleRate);
            // The window is centred on each frame, half on each side; for example, 10 ms at 48 kHz
            // gives 480 frames and 240 per side.
            int analysisWindowLengthDiv2 = analysisWindowLength / 2;

            // analyse short time RMS level
            uint n = lengthInFrames;
            float[] rms = new float[n];
            float sum = 0.0f;
            uint numSamples = 0;
            float val = 0.0f;
            uint minSilenceDurationInSamples = (uint)(minDuration * sampleRate);
            int removeStart = 0;
            int removeEnd = (int)n;

            for (int i = 0; i < rms.Length; i++)
            {
                int indMin = i - analysisWindowLengthDiv2;
                int indMax = i + analysisWindowLengthDiv2;

                float sumLocal = 0.0f;
                // Square each sample into sumLocal...
                if (i == 0)
                {
                    // The first window covers frames 0 to half-window. A signal shorter than that
                    // reads past the end of input.
                    for (int j = 0; j <= indMax; j++)
                    {
                        for (int c = 0; c < channels; c++)
                        {
                            val = input[j * channels + c];
                            sumLocal += val * val;
                            numSamples++;
                        }
                    }
                }
                else
                {
                    // This is a running sum: each frame drops the sample leaving the window and
                    // adds the one entering it, so the cost is constant per frame. numSamples
                    // counts samples across all channels.
                    sumLocal = sum;          // precalculate from previous iteration
                    if (indMin > 0)      // remove the outgoing part of the window
                    {
                        for (int c = 0; c < channels; c++)
                        {
                            val = input[(indMin - 1) * channels + c];
                            sumLocal -= val * val;
                            numSamples--;
                        }
                    }
                    if (indMax < n)       // and add the new incoming part here
                    {
                        for (int c = 0; c < channels; c++)
                        {
                            val = input[indMax * channels + c];
                            sumLocal += val * val;
                            numSamples++;
                        }
                    }
                }

                // Mean-square divides by the summed sample count over all channels, so it is the
                // average power per channel sample.
                rms[i] = (float)Math.Sqrt(sumLocal / (float)numSamples);     // we could compensate for overlap-effect, but it doesn't HURT if it is higher than actual value...
                sum = sumLocal;

                // apply threshold
                if (cylerel.Converter.LinearToDB(rms[i]) <= threshold) // below threshold? then 0
                {
                    rms[i] = 0.0f;
                    // An rms value zeroed just above marks the frame as quiet. The first quiet
                    // frame after loud ones records where the run starts.
                    if (i == 0 || rms[i - 1] != 0.0)        // start of silence?
                    {
                        removeStart = i;
                    }
                }
                else        // above threshold?
                {
                    if (i != 0 && rms[i - 1] == 0.0)      // end of silence?
                    {
                        {
                            // Quiet runs at least minDuration long are dropped. Shorter ones are
                            // marked 1.0 so the copy loop below keeps them.
                            if (i - removeStart >= minSilenceDurationInSamples)      // only remove silence with duration > min
                                removeEnd -= (int)(i - removeStart);
                            else         // but enforce continuity... no digital zeros
                            {
                                for (int j = removeStart; j < i; j++)
                                    rms[j] = 1.0f;
                            }
                        }
                    }
                }
            }
            // A quiet run reaching the end of the input is settled here, because no loud frame
            // follows to close it. This count uses n - 1, so it is one frame shorter than the run.
            if (rms[n - 1] == 0.0)       // end of silence?
            {
                if (n - 1 - removeStart >= minSilenceDurationInSamples)      // only remove silence with duration > min
                    removeEnd -= (int)((n - 1) - removeStart);
                else                    // but enforce continuity... no digital zeros
                {
                    for (int j = removeStart; j < n - 1; j++)
                        rms[j] = 1.0f;
                }
            }

            int outPos = 0;
            for (int i = 0; i < rms.Length; i++)
            {
                // Only frames with nonzero rms are copied, so output must hold at least the kept
                // frames times channels; output is not resized here.
                if (rms[i] != 0.0f)
                {
                    Buffer.BlockCopy(input, (int)(i * channels * sizeof(float)), output, (int)(outPos * sizeof(float)),
                        (int)(channels * sizeof(float)));
                    outPos += (int)channels;
                }
            }

            progressTracker.CompleteAndFire(progressUpdate);

            // The return value is the input length minus the removed run lengths, tracked
            // separately from outPos.
            return (uint)(removeEnd);
        }

        // RemoveDCOffset has two stages - a first stage to assess the DC offset (called from the analyser with the same streams
        // as those used for Normalise and creates the 'means' and 'adjustments' lists, and a second stage that calls this function to 'RemoveDCOffset'
        public static void RemoveDcOffsetAnalyze(float[] input, uint lengthInFrames, uint channels, out float[] means, out float[] adjustments,
            AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;
            ProgressTracker progressTracker = new ProgressTracker();

            // Progress counts every sample, since channels are scanned one after another.
            progressTracker.NumOperations = lengthInFrames * channels;
            

            float DCOffsTotal = 0.0f;

            float min1 = float.MaxValue, max1 = float.MinValue;

            means = new float[channels];
            adjustments = new float[channels];

            for (uint c = 0; c < channels; c++)
            {
                means[c] = 0.0f;
                min1 = float.MaxValue;
                max1 = float.MinValue;
                adjustments[c] = 1.0f;

                for (uint i = 0; i < lengthInFrames; i++)
                {
                    means[c] += input[i * channels + c];
                    if (min1 > input[i * channels + c])
                        min1 = input[i * channels + c];
                    if (max1 < input[i * channels + c])
                        max1 = input[i * channels + c];
                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled)
                        break;
                }
                if (wasCancelled)   // need to break out of the above FOR loop in two locations, so test the flag again here. (Also in two locations - ugly!)
                    break;

                // Zero-length input divides by zero here and gives a NaN mean.
                means[c] /= (float)lengthInFrames;

                if (means[c] != 0.0f)
                {
                    // determine if the offset definitely needs correcting or not
                    if (Math.Abs(means[c]) > Math.Abs(DCOffsTotal))
                        DCOffsTotal = means[c];

                    // Removing the mean can push a peak past ±1. Scaling by 1/(peak - mean) brings
                    // it back to full scale, for example max 0.9 with mean -0.2 gives 1/1.1.
                    if (max1 - means[c] > 1.0f)     // correct only if it would create a sample > 1
                        adjustments[c] = (1.0f / (max1 - means[c]));

                    // This is checked after the upper bound, so when both sides overflow, the
                    // negative-side gain replaces the positive one.
                    if (min1 - means[c] < -1.0f)    // correct only if it would create a sample < -1
                        adjustments[c] = -1.0f / (min1 - means[c]);
                }

            }
            progressTracker.CompleteAndFire(progressUpdate);
        }

        public static uint RemoveDcOffset(float[] input, uint lengthInFrames, uint channels, ref float[] output, float[] means, float[] adjustments,
            AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;
            ProgressTracker progressTracker = new ProgressTracker();

            progressTracker.NumOperations = lengthInFrames * channels;

            for (uint c = 0; c < channels; c++)
            {
                // Iteration is channel-major over interleaved data, so output must already hold
                // lengthInFrames * channels samples; it is not resized here.
                for (uint i = 0; i < lengthInFrames; i++)
                {
                    output[i * channels + c] = input[i * channels + c];

                    // The mean is subtracted before scaling, matching the order in which the
                    // analysis derived the adjustment.
                    output[i * channels + c] -= means[c];
                    if (adjustments[c] != 1.0f)
                        output[i * channels + c] *= adjustments[c];
                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled)
                        break;
                }
                if (wasCancelled)
                    break;
            }

            progressTracker.CompleteAndFire(progressUpdate);
            return lengthInFrames;
        }

        public static AudioBotPlugIns.AudioFile.BitDepthType BitDepthConvertModeToAudioBotBitDepth(ProcessorsTemp.BitDepthConvertMode bitDepthConvertMode)
        {
            // Values not matched below map to Signed16.
            AudioBotPlugIns.AudioFile.BitDepthType bitDepthType = AudioBotPlugIns.AudioFile.BitDepthType.Signed16;
            switch (bitDepthConvertMode)
            {
                case ProcessorsTemp.BitDepthConvertMode.Unsigned8:
                    bitDepthType = AudioBotPlugIns.AudioFile.BitDepthType.Unsigned8;
                    break;
                case ProcessorsTemp.BitDepthConvertMode.Signed16:
                    bitDepthType = AudioBotPlugIns.AudioFile.BitDepthType.Signed16;
                    break;
                case ProcessorsTemp.BitDepthConvertMode.Signed24:
                    bitDepthType = AudioBotPlugIns.AudioFile.BitDepthType.Signed24;
                    break;
                case ProcessorsTemp.BitDepthConvertMode.Signed32:
                    bitDepthType = AudioBotPlugIns.AudioFile.BitDepthType.Signed32;
                    break;
                case ProcessorsTemp.BitDepthConvertMode.Float:
                    bitDepthType = AudioBotPlugIns.AudioFile.BitDepthType.Float;
                    break;
                case ProcessorsTemp.BitDepthConvertMode.Double:
                    bitDepthType = AudioBotPlugIns.AudioFile.BitDepthType.Double;
                    break;
            }
            return bitDepthType;
        }

        public static ProcessorsTemp.BitDepthConvertMode AudioBotBitDepthToBitDepthConvertMode(AudioBotPlugIns.AudioFile.BitDepthType bitDepth)
        {
            ProcessorsTemp.BitDepthConvertMode bitDepthConvertMode = ProcessorsTemp.BitDepthConvertMode.Signed16;
            switch (bitDepth)
            {
                case AudioBotPlugIns.AudioFile.BitDepthType.Unsigned8:
                    bitDepthConvertMode = ProcessorsTemp.BitDepthConvertMode.Unsigned8;
                    break;
                case AudioBotPlugIns.AudioFile.BitDepthType.Signed16:
                    bitDepthConvertMode = ProcessorsTemp.BitDepthConvertMode.Signed16;
                    break;
                case AudioBotPlugIns.AudioFile.BitDepthType.Signed24:
                    bitDepthConvertMode = ProcessorsTemp.BitDepthConvertMode.Signed24;
                    break;
                case AudioBotPlugIns.AudioFile.BitDepthType.Signed32:
                    bitDepthConvertMode = ProcessorsTemp.BitDepthConvertMode.Signed32;
                    break;
                case AudioBotPlugIns.AudioFile.BitDepthType.Float:
                    bitDepthConvertMode = ProcessorsTemp.BitDepthConvertMode.Float;
                    break;
                case AudioBotPlugIns.AudioFile.BitDepthType.Double:
                    bitDepthConvertMode = ProcessorsTemp.BitDepthConvertMode.Double;
                    break;
            }
            return bitDepthConvertMode;
        }

        // fade-in and fade-out curves
        private static float CalculateIn(LevelCurve curveIn, uint frames, float x3, float x4)
        {
            float y = 0.0f;

            switch (curveIn)
            {
                case LevelCurve.Exponential:
                    y = CalculateExpIn(frames, x3, x4);
                    break;

                case LevelCurve.InverseExponential:
                    y = CalculateInvExpIn(frames, x3, x4);
                    break;

                case LevelCurve.HalfSine:
                    y = CalculateHalfSineIn(frames, x3, x4);
                    break;

                case LevelCurve.Linear:
                    y = CalculateLinearIn(frames, x3, x4);
                    break;
            }
            return y;
        }

        private static float CalculateOut(LevelCurve curveOut, uint frames, float x1, float x2)
        {
            float y = 0.0f;

            switch (curveOut)
            {
                case LevelCurve.Exponential:
                    y = CalculateExpOut(frames, x1, x2);
                    break;

                case LevelCurve.InverseExponential:
                    y = CalculateInvExpOut(frames, x1, x2);
                    break;

                case LevelCurve.HalfSine:
                    y = CalculateHalfSineOut(frames, x1, x2);
                    break;

                case LevelCurve.Linear:
                    y = CalculateLinearOut(frames, x1, x2);
                    break;
            }
            return y;
        }

        private static float CalculateLinearIn(uint frames, float x3, float x4)
        {
            // x3 = fade in start position (usually zero)
            // x4 = fade in end position (duration in frames)
            float y = ((float)frames - x3) / (x4 - x3);
            return y;
        }

        private static float CalculateLinearOut(uint frames, float x1, float x2)
        {
            // x1 = fade out start position
            // x2 = fade out end position (end)
            float y = 1.0f - ((float)frames - x1) / (x2 - x1);
            return y;
        }

        private static float CalculateExpIn(uint frames, float x3, float x4)
        {
            // x3 = fade in start position (usually zero)
            // x4 = fade in end position (duration in frames)
            float y = (float)Math.Pow(((float)frames - x3) / (x4 - x3), 3);
            return y;
        }

        private static float CalculateInvExpIn(uint frames, float x3, float x4)
        {
            // x3 = fade in start position (usually zero)
            // x4 = fade in end position (duration in frames)
            float y = 1.0f - (float)Math.Pow(1.0f - ((float)frames - x3) / (x4 - x3), 3);
            return y;
        }

        private static float CalculateExpOut(uint frames, float x1, float x2)
        {
            // x1 = fade out start position
            // x2 = fade out end position (end)
            float y = (float)Math.Pow(1.0f - ((float)frames - x1) / (x2 - x1), 3);
            return y;
        }

        private static float CalculateInvExpOut(uint frames, float x1, float x2)
        {
            // x1 = fade out start position
            // x2 = fade out end position (end)
            float y = 1.0f - (float)Math.Pow(((float)frames - x1) / (x2 - x1), 3);
            return y;
        }

        private static float CalculateHalfSineIn(uint frames, float x3, float x4)
        {
            // x3 = fade in start position (usually zero)
            // x4 = fade in end position (duration in frames)
            float y = 0.5f + 0.5f * (float)Math.Sin(Math.PI * (((float)frames - x3) / (x4 - x3)) - Math.PI * 0.5);
            return y;
        }

        private static float CalculateHalfSineOut(uint frames, float x1, float x2)
        {
            // x1 = fade out start position
            // x2 = fade out end position (end)
            float y = 1.0f - (0.5f + 0.5f * (float)Math.Sin(Math.PI * (((float)frames - x1) / (x2 - x1)) - Math.PI * 0.5));
            return y;
        }

        private static float IntersectCurves(LevelCurve curveIn, LevelCurve curveOut, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
        {
            // this function is only used on overlapping envelopes to find the crossover point, otherwise it has already been determined
            // that the in/out envelopes don't overlap and there is a 'no-op' section between them.

            // [ (x1,y1) : (x2,y2) ] fade-out
            // [ (x3,y3) : (x4,y4) ] fade-in

            // (y - y1) = ((y2 - y1) / (x2 - x1)) * (x - x1)

            // (y - y3) = ((y4 - y3) / (x4 - x3)) * (x - x3)

            // the values for x1..x4 are in frames from the start of file (zero).

            float x = 0.0f; // x coordinate of intersection
            if (curveIn == LevelCurve.Linear && curveOut == LevelCurve.Linear)
            {
                // This is the standard two-line intersection. It returns the x where the linear
                // fade-in meets the linear fade-out.
                x = ((x1 * y2 - y1 * x2) * (x3 - x4) - (x1 - x2) * (x3 * y4 - y3 * x4)) / ((x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4));
            }
            else if (curveIn == LevelCurve.Exponential && curveOut == LevelCurve.Exponential)
            {
                x = ExpExpIntersection(x4 - x3, x2 - x1, x1);
            }
            else if (curveIn == LevelCurve.Linear && curveOut == LevelCurve.Exponential)
            {
                x = LinExpIntersection((y4 - y3) / (x4 - x3), x2 - x1, x1);
            }
            else if (curveIn == LevelCurve.Exponential && curveOut == LevelCurve.Linear)
            {
                x = ExpLinIntersection(x4 - x3, (y2 - y1) / (x2 - x1), x1);
            }
            else // something more complicated involving cosine curves, brute force until we find the intersection
            {
                // We have already determined that the envelopes overlap - so we're not taking the minimum value along the y-axis here
                // and dividing by 50 steps along the x-axis in case one of the curves is non-monotonic.
                float y11 = 0.0f;
                float y22 = 1.0f;
                // This scans from fade-out start to fade-in end in 50 steps and returns the first
                // step where the fade-in is not below the fade-out. If none is found, x stays 0.
                for (float x11 = x1; x11 < x4; x11 += (x4 - x1) / 50.0f)
                {
                    y11 = CalculateIn(curveIn, (uint)x11, x3, x4);
                    y22 = CalculateOut(curveOut, (uint)x11, x1, x2);
                    if (!(y11 < y22))
                    {
                        x = x11;
                        break;
                    }
                }
            }
            return x;

        }

        private static float ExpExpIntersection(float width1, float width2, float offset)
        {
            // (x - p)^3 / q^3 = 1 - (x / r)^3
            float w13 = (width1) * (width1) * (width1);
            float w23 = (width2) * (width2) * (width2);
            float off2 = offset * offset;
            float off3 = off2 * offset;

            // x^3 + a1x^2 + a2x + a3 = 0
            float a1 = -3*w13*offset / (w13+w23);
            float a2 = 3*w13*off2 / (w13+w23);
            float a3 = (-w13*off3 - w13*w23) / (w13+w23);

            return CubicSolve(a1, a2, a3);
        }

        private static float LinExpIntersection(float gradient1, float width2, float offset2)
        {
            // reorder into constants for simple cubic solver
            float w23 = width2 * width2 * width2;
            float off2 = offset2 * offset2;
            float off3 = off2 * offset2;

            float a1 = -3 * offset2;
            float a2 = gradient1 * w23 + 3 * off2;
            float a3 = -off3 - w23;

            return CubicSolve(a1, a2, a3);
        }

        private static float ExpLinIntersection(float width1, float gradient2, float offset2)
        {
            // reorder into constants for simple cubic solver
            float w13 = width1 * width1 * width1;

            float a1 = 0.0f; // because we cancel x2 terms during reordering.
            float a2 = -w13 * gradient2;
            float a3 = -(w13 - gradient2 * offset2 * w13);

            return CubicSolve(a1, a2, a3);
        }

        /// <summary>
        /// Cardano's formula for x^3 + a1x^2 + a2x + a3 = 0. A negative discriminant gives NaN from
        /// Sqrt, so only the single real-root case is handled.
        /// </summary>
        private static float CubicSolve(float a1, float a2, float a3)
        {
            // https://forums.cgsociety.org/t/cubic-function-solver/968669
            // Note that there are other roots but this gives us the first solution, positive x-coordinate - we could 
            // get negative and complex x-coordinates from other roots so we could test the roots to confirm they lie
            // on the fade-out envelope and between 0 and numSamplesTotal - but as we already know the envelopes are
            // overlapping we can assume we are on the right track with the first root.

            float aSquared = a1 * a1;
            float aCubed = a1 * a1 * a1;
            float p = (3.0f * a2 - aSquared) / 9.0f;
            float qq = (9.0f * a1 * a2 - 27.0f * a3 - 2.0f * aCubed) / 54.0f;
            float pCubed = p * p * p;
            float qSquared = qq * qq;
            float someValue = (float)Math.Sqrt(pCubed + qSquared);
            float s1 = (float)CubeRoot(qq + someValue);
            float s2 = (float)CubeRoot(qq - someValue);
            float x = s1 + s2 - (1.0f / 3.0f) * a1;

            return x;
        }

        private static double CubeRoot(double x)
        {
            // Math.Pow returns NaN for a negative base with a fractional exponent, so the sign is
            // handled separately here.
            if (x < 0)
                return -Math.Pow(-x, 1.0 / 3.0);
            return Math.Pow(x, 1.0 / 3.0);
        }


        public class BiquadPrototype
        {
            public double k;			// bandwidth, or half of the -3dB point corner frequency of the lp prototype
            public double q;			// quality factor = (fcenter)/deltaf = w0/deltaw = (omega)/(d(omega)) = z^(-1)-resonance
            public double vb;
            public double vl;
            public double vh;

            public BiquadPrototype()
            {
            }
        }

        public class Biquad
        {
            public double fs;		// sample rate, Hz (=Fs)
            public double a1;		// denominator of transfer fct. (from 2. order section (pole part)) -  for 1 coeff
            public double a2;
            public double b0;		// numerator of transfer fct. - for 3 coeff - because Bilinear Transform improved 
            public double b1;		// --> impulse response to avoid DC-gain near/over 1
            public double b2;
            public double x1, x2;	// input and output delay of buffer 
            public double y1, y2;

            public void Filter(float[] audio, uint numChannels, uint channel, uint offsetInFrames, uint lengthInFrames)
            {
                for (uint i = 0; i < lengthInFrames; i++)
                {
                    uint position = (i + offsetInFrames) * numChannels + channel;
                    double input = audio[position];

                    // process filter algorithm
                    double output = b0 * input + b1 * x1 + b2 * x2 - a1 * y1 - a2 * y2;

                    audio[position] = (float)output;

                    // update buffer
                    x2 = x1;		// delay = z^(-1) - no matter if pos. or neg. coef.! --> set numerator equal to denominator --> this means 
                    x1 = input;		// all zeros, but no pole!! equals impulse response of allpass (allpass == filters which have a flat magnitude 
                    y2 = y1;
                    y1 = output;	// response and a delay that varies with frequency.)
                }
            }

            public void ResetHistory()
            {
                x1 = 0;
                x2 = 0;
                y1 = 0;
                y2 = 0;
            }

            public BiquadPrototype GetPrototype()
            {
                // This solves the 2x2 system that inverts the bilinear-transform denominator,
                // recovering k^2 and 1/Q from a1 and a2. It fails (det = 0) for degenerate
                // coefficients.
                double c0 = a1 - 2;
                double c1 = a1;
                double c2 = -a1 - 2;
                double d0 = a2 - 1;
                double d1 = a2 + 1;
                double d2 = -a2 + 1;

                double det = d1 * c0 - c1 * d0;
                double kSqr = (d1 * c2 - c1 * d2) / det;
                double qInv = (c0 * d2 - d0 * c2) / det;
                double g = 1 + qInv + kSqr;

                BiquadPrototype bqp = new BiquadPrototype();

                bqp.k = Math.Sqrt(kSqr);
                // vb, vl and vh are the band, low and high gains of the analog prototype.
                // Requantize rebuilds b0..b2 from them at the new rate.
                bqp.q = bqp.k / qInv;
                bqp.vb = 0.5 * g * (b0 - b2) / qInv;
                bqp.vl = 0.25 * g * (b0 + b1 + b2) / kSqr;
                bqp.vh = 0.25 * g * (b0 - b1 + b2);

                return bqp;
            }

            public void Requantize(double newFs)
            {

                // Returning early when the rate already matches leaves the coefficients untouched
                // and avoids rounding drift from the round trip through the prototype.
                if (fs == newFs) return;

                BiquadPrototype p = GetPrototype();
                // Bilinear frequency rewarp: the prototype's tan-domain corner is mapped through
                // atan and scaled by fs/newFs, so the analog corner frequency is kept while the
                // rate changes.
                double k = Math.Tan((fs / newFs) * Math.Atan(p.k));
                double kSqr = k * k;
                double kqInv = k / p.q;
                double g = 1 + kqInv + kSqr;

                a1 = 2 * (kSqr - 1) / g;
                a2 = (1 - kqInv + kSqr) / g;
                b0 = (p.vh + p.vb * kqInv + p.vl * kSqr) / g;
                b1 = 2 * (p.vl * kSqr - p.vh) / g;
                b2 = (p.vh - p.vb * kqInv + p.vl * kSqr) / g;

                fs = newFs;
            }

        }

        public class EbuR128
        {
            /// <summary>
            /// The 400 ms block length is the gating block size from the loudness standard.
            /// </summary>
            const float GateDurationInSeconds = 0.4f;   // 400 ms gating - this is according to specs.
            class GateBlock
            {
                public double[] MeanSquares;
                public double WeightedSum;
                public double Loudness;

                public GateBlock(int numChannelsBeingProcessed)
                {
                    MeanSquares = new double[numChannelsBeingProcessed];
                }
            }

            const int TruePeakNumPhases = 4;
            const int TruePeakFirOrder = 12;
            static readonly float[,] TruePeakCoefficients =
            {
                {    0.0017089843750f,    0.0109863281250f,   -0.0196533203125f,    0.0332031250000f,
                    -0.0594482421875f,    0.1373291015625f,    0.9721679687500f,   -0.1022949218750f,
                     0.0476074218750f,   -0.0266113281250f,    0.0148925781250f,   -0.0082397460938f   },
                { -0.0291748046875f,    0.0292968750000f,   -0.0517578125000f,    0.0891113281250f,
                  -0.1665039062500f,    0.4650878906250f,    0.7797851562500f,   -0.2003173828125f,
                   0.1015625000000f,   -0.0582275390625f,    0.0330810546875f,   -0.0189208984375f   },
                { -0.0189208984375f,    0.0330810546875f,   -0.0582275390625f,    0.1015625000000f,
                  -0.2003173828125f,    0.7797851562500f,    0.4650878906250f,   -0.1665039062500f,
                   0.0891113281250f,   -0.0517578125000f,    0.0292968750000f,   -0.0291748046875f   },
                { -0.0082397460938f,    0.0148925781250f,   -0.0266113281250f,    0.0476074218750f,
                  -0.1022949218750f,    0.9721679687500f,    0.1373291015625f,   -0.0594482421875f,
                   0.0332031250000f,   -0.0196533203125f,    0.0109863281250f,    0.0017089843750f   }
            };

            double m_fs = 44100; // sample rate
            uint m_numChannels = 1;
            int m_lfeIndex = -1;
            int m_gateLengthInFrames;
            int m_gateStepInFrames;
            Biquad[,] m_kFilters;

            static readonly double[] ChannelWeights = { 1.0, 1.0, 1.0, 1.41, 1.41 };
            
            // because we have to skip the LFE channel, 
            // precalculate an indexing mechanism to map from processed channel indices to codec channel indices..
            int[] m_indexToChannelMap;


            public EbuR128(uint numChannels, float sampleRate, int lfeIndex)
            {
                // we want to build a list which maps from 0 to numChannels-2, not including LFE.
                // e.g. a 5.1 has LFE at index 3. We want a mapping list of values 0, 1, 2,(3) where (3) is always left out..
                m_fs = sampleRate;
                m_numChannels = numChannels;
                m_lfeIndex = lfeIndex;
                // With an LFE index, the map has numChannels - 1 entries. The loop writes index
                // i-1 for i above lfeIndex, so the last map entry is never set by this loop and
                // stays 0.
                m_indexToChannelMap = new int[m_lfeIndex == -1 ? m_numChannels : m_numChannels - 1];
                for (int i = 0; i < m_indexToChannelMap.GetLength(0); i++)
                {
                    if (m_lfeIndex == -1)
                        m_indexToChannelMap[i] = i;
                    else
                    {
                        if (i < m_lfeIndex)
                            m_indexToChannelMap[i] = i;
                        else if (i > m_lfeIndex)
                            m_indexToChannelMap[i-1] = i-1;
                    }
                    // (no need to test i == m_lfeIndex, we're just skipping LFE)
                }

                // Each measured channel gets its own pair of filters: [c,0] is the first
                // K-weighting stage and [c,1] is the second. Both are retuned from 48 kHz to the
                // actual rate.
                m_kFilters = new Biquad[m_indexToChannelMap.Length, 2];
                for (int c = 0; c < m_kFilters.GetLength(0); c++)
                {
                    m_kFilters[c, 0] = new Biquad();
                    m_kFilters[c, 1] = new Biquad();
                    InitStage1KFilter(m_kFilters[c, 0]);
                    InitStage2KFilter(m_kFilters[c, 1]);
                }

                m_gateLengthInFrames = (int)(sampleRate * GateDurationInSeconds);
                // The step is a quarter of the gate length, which gives 75% block overlap; for 0.4
                // s at 44.1 kHz that is 17640 and 4410 frames.
                m_gateStepInFrames = m_gateLengthInFrames / 4;
            }

            public double CalculateLufs(float[] input, float[] work, uint offsetInFrames, uint lengthInFrames,
                AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
            {
                wasCancelled = false;
                // A signal shorter than one gate block is measured as a single block of its own
                // length. The meter is built for each measurement, so the shorter gate is not
                // carried over.
                if (lengthInFrames < m_gateLengthInFrames)
                    m_gateLengthInFrames = (int)lengthInFrames;

                // Worked example at 48 kHz: gate length 19200 frames and step 4800 frames, so 10 s
                // (480000 frames) gives (480000 - 19200) / 4800 + 1 = 97 blocks.
                int numGateBlocks = (int)(((lengthInFrames - m_gateLengthInFrames) / m_gateStepInFrames) + 1);
                GateBlock[] gateOutputBlocks = new GateBlock[numGateBlocks];
                ProgressTracker progressTracker = new ProgressTracker();
                // progress covers one pass through the signal to measure the gate blocks,
                // then an absolute and a relative gating pass over the blocks
                progressTracker.NumOperations = (uint)(numGateBlocks * 3);
                int inPos = (int)offsetInFrames;
                int outerIter = 0;
                int initI, filterChannel, filterStage;
                // Blocks are 400 ms long and start every 100 ms, so they overlap by 75%;
                // numGateBlocks above counts exactly the blocks this loop visits when the loop is
                // not cancelled.
                while (inPos + m_gateLengthInFrames <= offsetInFrames + lengthInFrames)    // calculate 0.4s blocks
                {
                    gateOutputBlocks[outerIter] = new GateBlock(m_indexToChannelMap.Length);

                    // K-weighting
                    for (filterChannel = 0; filterChannel < m_kFilters.GetLength(0); filterChannel++)         // All channels
                    {
                        for (filterStage = 0; filterStage < m_kFilters.GetLength(1); filterStage++)     // Two-stage filtering
                            m_kFilters[filterChannel, filterStage].ResetHistory();
                    }

                    // fill a work buffer with data
                    for (initI = 0; initI < m_gateLengthInFrames; initI++)
                        for (uint c = 0; c < m_indexToChannelMap.Length; c++)
                            work[initI * m_numChannels + m_indexToChannelMap[c]] = input[(initI + inPos) * m_numChannels + m_indexToChannelMap[c]];

                    for (uint c = 0; c < m_indexToChannelMap.Length; c++)
                        m_kFilters[c, 0].Filter(work, m_numChannels, (uint)m_indexToChannelMap[c], 0, (uint)m_gateLengthInFrames);

                    for (uint c = 0; c < m_indexToChannelMap.Length; c++)
                        m_kFilters[c, 1].Filter(work, m_numChannels, (uint)m_indexToChannelMap[c], 0, (uint)m_gateLengthInFrames);

                    for (uint cc = 0; cc < m_indexToChannelMap.Length; cc++)  // calculate MSs for each channel
                    {
                        gateOutputBlocks[outerIter].MeanSquares[cc] = 0.0;
                        for (int i = 0; i < m_gateLengthInFrames; i++)
                        {
                            double sampleValue = work[i * m_numChannels + m_indexToChannelMap[cc]];
                            gateOutputBlocks[outerIter].MeanSquares[cc] += sampleValue * sampleValue;
                        }
                        gateOutputBlocks[outerIter].MeanSquares[cc] /= m_gateLengthInFrames;
                    }

                    // calculate loudness of block
                    gateOutputBlocks[outerIter].WeightedSum = 0.0;
                    for (int c = 0; c < gateOutputBlocks[outerIter].MeanSquares.Length; c++)
                        gateOutputBlocks[outerIter].WeightedSum += gateOutputBlocks[outerIter].MeanSquares[c]
                            * ChannelWeights[c];
                    // Block loudness is -0.691 + 10*log10(weighted sum of mean squares). An
                    // all-zero block gives log10(0) = -infinity, which the -70 gate below rejects.
                    gateOutputBlocks[outerIter].Loudness = -0.691 + 10.0 * Math.Log10(gateOutputBlocks[outerIter].WeightedSum);
                    inPos += m_gateStepInFrames;
                    outerIter++;

                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled)
                        break;
                }
                if (wasCancelled)
                    return 0.0;

                int numBlocksPassed = 0;    // we use a masked average based on values greater than -70 (LKFS)
                double summation = 0.0;
                int i1;

                // absolute gating, mask elements that are quieter than -70 LKFS
                for (i1 = 0; i1 < numGateBlocks; i1++)
                {
                    if (gateOutputBlocks[i1].Loudness > /*Gamma_A*/-70)
                    {
                        summation += gateOutputBlocks[i1].WeightedSum;
                        numBlocksPassed++;
                    }
                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled)
                        break;
                }
                if (wasCancelled)
                    return 0.0;

                // If no block passes the -70 gate there is nothing to measure, so 0.0 is returned
                // as for a signal shorter than one gate block.
                if (numBlocksPassed == 0)
                    return 0.0;
                summation /= numBlocksPassed;
                // The relative gate sits 10 LU below the loudness of the blocks that passed the
                // absolute gate. For example, a -20 LUFS mean gives a -30 LUFS threshold.
                double newGamma = (-0.691 + 10.0 * Math.Log10(summation)) - /*Gamma_R*/ 10.0;

                numBlocksPassed = 0;
                summation = 0.0;

                for (int order = 0; order < numGateBlocks; order++)
                {
                    if (gateOutputBlocks[order].Loudness > newGamma)
                    {
                        summation += gateOutputBlocks[order].WeightedSum;
                        numBlocksPassed++;
                    }
                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled)
                        break;
                }
                if (wasCancelled)
                    return 0.0;

                summation /= numBlocksPassed;
                double lufs = -0.691 + 10.0 * Math.Log10(summation);

                return lufs;
            }


            // From: https://www.ebu.ch/metadata/ebu-3341-loudness-metering
            // The measurement protocol is:
            // Dual mono processing to bring the IL measurements to within 0.1 LU of the true programme loudness.
            // Equivalent of direct speakers output – i.e. no speaker transfer characteristics (bandwidth) to be modelled
            // 4× over-sampling minimum. Over-sampling improves peak level measurement accuracy

            // Note that the reference to 'true peak' is the max value so doing this on the absolute 4x signal is equivalent to only doing it on the final maximum

            public float CalculateDbTp(float [] input, uint offsetInFrames, uint lengthInFrames, 
                AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
            {
                wasCancelled = false;
                float outLarge = 0.0f;
                float outMin = float.MaxValue, outMax = float.MinValue;
                // outBuf is reset for every window, so each window's four phase outputs are
                // independent.
                float [] outBuf = new float[TruePeakNumPhases];

                ProgressTracker progressTracker = new ProgressTracker();
                // Each channel scans lengthInFrames - 12 windows. With fewer than 12 frames, the
                // uint subtraction wraps to a huge count and input reads run past the array.
                progressTracker.NumOperations = m_numChannels * (lengthInFrames - TruePeakFirOrder);
                for(int c = 0; c < m_numChannels; c++)
                {
                    for(int i = 0; i < lengthInFrames - TruePeakFirOrder; i++)
                    {
                        for(int j = 0; j < TruePeakNumPhases; j++)
                            outBuf[j] = 0.0f;

                        // This is a 4-phase polyphase FIR, 12 taps per phase. Each input window
                        // produces four interpolated values between samples, which amounts to 4x
                        // oversampling.
                        for(int k = 0; k < TruePeakFirOrder; k++)
                        {
                            outLarge = input[(i + k) * m_numChannels + c];
                            for (int j = 0; j < TruePeakNumPhases; j++)
                            {
                                outBuf[j] += outLarge * TruePeakCoefficients[j, k];
                            }
                        }
                        
                        for (int j = 0; j < TruePeakNumPhases; j++)
                        {
                            outMin = Math.Min(outMin, outBuf[j]);
                            outMax = Math.Max(outMax, outBuf[j]);
                        }
                        progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                        // Cancellation breaks only the inner loop, so the remaining channels are
                        // still scanned.
                        if (wasCancelled)
                            break;
                    }
                }
                // The result is a linear peak magnitude, not dBTP, despite the method name.
                // Normalize divides by it directly for TruePeak mode.
                float val = Math.Max(Math.Abs(outMin), Math.Abs(outMax));
                return val;
            }


            // as per documentation, two filters for K-weighting
            void InitStage1KFilter(Biquad biquad)
            {
                biquad.fs = 48.0E3;	// sample rate dependent!
                biquad.a1 = -1.69065929318241;  // from ITU-R BS.1770 (mind the sign of this coefficient)
                biquad.a2 = 0.73248077421585;	// feedback coefficient
                biquad.b0 = 1.53512485958697;   // feed forward coefficients
                biquad.b1 = -2.69169618940638;
                biquad.b2 = 1.19839281085285;
                biquad.Requantize(m_fs);
            }

            void InitStage2KFilter(Biquad biquad)
            {
                biquad.fs = 48.0E3;	// sample rate dependent!
                biquad.a1 = -1.99004745483398;  // high-pass filter (RLB)
                biquad.a2 = 0.99007225036621;
                biquad.b0 = 1.0;
                biquad.b1 = -2.0;
                biquad.b2 = 1.0;
                biquad.Requantize(m_fs);
            }



        }
    }
}
