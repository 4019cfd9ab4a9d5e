using System;

namespace cylerel.DSP
{
/// <summary>
/// This class performs a variety of non-spectral processes on audio signals and audio sample data,
/// such as normalization, cropping (trimming flat/silence), fading, and padding (adding flat/silence).
/// It does not introduce audio effects such as filtering.
/// </summary>
	public class Processors
	{
		/// <summary>
		/// Defines the mode for the Crop method.
		/// </summary>
		public enum CroppingMode
		{
			/// <summary>
			/// Remove the specified chunks from both sides of the signal.
			/// </summary>
			RemoveFixedAmounts,
			/// <summary>
			/// Crop the signal down to the specified duration. The same amount is removed from each side.
			/// </summary>
			EnsureGivenDuration
		}

		/// <summary>
		/// Defines the mode for the PadWithSilence method.
		/// </summary>
		public enum PaddingMode
		{
			/// <summary>
			/// Add silence on both sides of the signal to ensure at least the specified total duration after padding. The same amount is added to each side.
			/// </summary>
			EnforceMinDuration,
			/// <summary>
			/// Add the specified amount of silence to each side of the signal.
			/// </summary>
			AddFixedSilence
		}

		/// <summary>
		/// Defines the curve members of the Fade method. All curves rise towards an amplitude of 1.
		/// The Linear curve raises linearly, the Exponential curve follows e^(4x) / e^4.
		/// The half sine curve follows the rising first half of a sine wave (0 to 90 degrees).
		/// </summary>
		public enum LevelCurve
		{
			Linear,
			Exponential,
			HalfSine
		}

		/// <summary>
		/// Defines the mode for gain calculations in the Normalize method. In Linked mode, the level reference for all channels is defined by the
		/// one with the highest level. The yields the correct stereo panning, but won't move the RMS level of each channel to the target level.
		/// In Unlinked mode, each channel is normalized individually, so its level is corrected accordingly.
		/// </summary>
		public enum ChannelsMode
		{
			Linked,
			Unlinked
		}

		/// <summary>
		/// Processes an audio signal (Signal type) by cropping (trimming flat/silence) at both sides, in either of two modes (see CroppingMode).
		/// Defined amounts can be removed from each side, or the signal can be cropped down to a given duration.
		/// </summary>
		/// <param name="signal">The original signal.</param>
		/// <param name="mode">The cropping mode (see CroppingMode).</param>
		/// <param name="cropLeft">Defines the amount to be cropped from the beginning in seconds when using Mode CroppingMode.RemoveFixedAmounts.</param>
		/// <param name="cropRight">Defines the amount to be cropped from the end in seconds when using Mode CroppingMode.RemoveFixedAmounts.</param>
		/// <param name="maxDuration">The duration the cropped signal will have in seconds when using Mode CroppingMode.EnsureGivenDuration.</param>
		/// <returns>Returns the cropped signal as a Signal type.</returns>
		public static Signal Crop(Signal signal, CroppingMode mode, float cropLeft, float cropRight, float maxDuration)
		{
			if (signal == null)
			{
				throw new Exception("The signal is null.");
			}

			// Duration uses Data.Length while the copy below uses signal.Length; both must count
			// the same samples for the bounds to hold.
			float signalDuration = (float)signal.Data.Length / signal.SampleRate;

			if (mode == CroppingMode.EnsureGivenDuration)
			{
				// A maxDuration equal to the signal duration passes and crops nothing; a negative
				// one gives negative crop amounts and a longer output that reads past the end.
				if (maxDuration > signalDuration)
				{
					throw new Exception("The new duration must be shorter than the signal's original duration.");
				}
			}

			if (mode == CroppingMode.RemoveFixedAmounts)
			{
				// The equal case throws too, so at least a fraction of a second must remain.
				// Negative crop amounts are not rejected here.
				if (signalDuration <= (cropLeft + cropRight))
				{
					throw new Exception("The signal is shorter than the total duration to remove.");
				}
			}

			if (mode == CroppingMode.EnsureGivenDuration)
			{
				// Splits the excess evenly. Example: 10 s down to 6 s at 44100 Hz removes 2 s,
				// i.e. 88200 samples, from each side.
				cropLeft = (signalDuration - maxDuration) / 2;
				cropRight = cropLeft;
			}

			// Truncation toward zero can leave the result one sample longer than the exact target
			// duration.
			int startSample = (int)(cropLeft * signal.SampleRate);
			int endSample = (int)(cropRight * signal.SampleRate);
			// The long cast keeps the subtraction from wrapping if Length is unsigned.
			int newLength = (int)((long)signal.Length - startSample - endSample);
			float[] data = new float[newLength];
	
			// Copy a range of the orignal into the new signal
			for (uint pos = 0; pos < newLength; pos++)
			{
				data[pos] = signal.Data[startSample + pos];
			}
			return new Signal(data, signal.SampleRate);
		}
	
		/// <summary>
		/// Processes audio sample data (float[]) by cropping (trimming flat/silence) at both sides, in either of two modes (see CroppingMode).
		/// Defined amounts can be removed from each side, or the signal can be cropped down to a given duration.
		/// </summary>
		/// <param name="data">The original sample data.</param>
		/// <param name="channels">The number of channels in data (2 for a stereo signal).</param>
		/// <param name="sampleRate">The original signal's sample rate (needed for timecode calculations).</param>
		/// <param name="mode">The cropping mode (see CroppingMode).</param>
		/// <param name="cropLeft">Defines the amount to be cropped from the beginning in seconds when using Mode CroppingMode.RemoveFixedAmounts.</param>
		/// <param name="cropRight">Defines the amount to be cropped from the end in seconds when using Mode CroppingMode.RemoveFixedAmounts.</param>
		/// <param name="maxDuration">The duration the cropped signal will have in seconds when using Mode CroppingMode.EnsureGivenDuration.</param>
		/// <returns>Returns the cropped data as a float[] type.</returns>
		public static float[] Crop(float[] data, uint channels, float sampleRate, CroppingMode mode, float cropLeft, float cropRight, float maxDuration)
		{
			if (data == null)
			{
				throw new Exception("The signal is null.");
			}

			// Integer division drops a trailing partial frame, so data whose length is not a
			// multiple of channels loses its last samples. Zero channels throws
			// DivideByZeroException.
			uint lengthInFrames = (uint)data.Length / channels;
			float signalDuration = (float)lengthInFrames / sampleRate;

			if (mode == CroppingMode.EnsureGivenDuration)
			{
				if (maxDuration > signalDuration)
				{
					throw new Exception("The new duration must be shorter than the signal's original duration.");
				}
			}

			if (mode == CroppingMode.RemoveFixedAmounts)
			{
				if (signalDuration <= (cropLeft + cropRight))
				{
					throw new Exception("The signal is shorter than the total duration to remove.");
				}
			}

			if (mode == CroppingMode.EnsureGivenDuration)
			{
				cropLeft = (signalDuration - maxDuration) / 2;
				cropRight = cropLeft;
			}

			// Crop amounts are in frames, not samples; the interleaved index below multiplies by
			// channels.
			int startFrame = (int)(cropLeft * sampleRate);
			int endFrame = (int)(cropRight * sampleRate);
			int newLengthInFrames = (int)((long)lengthInFrames - startFrame - endFrame);
			float[] newData = new float[newLengthInFrames * channels];

			// Copy a range of the orignal into the new signal
			for (uint frame = 0; frame < newLengthInFrames; frame++)
			{
				for (uint channel = 0; channel < channels; channel++)
				{
					// Frame f, channel c lives at f * channels + c. Example: stereo frame 3, right
					// channel is index 7.
					newData[frame * channels + channel] = data[(startFrame + frame) * channels + channel];
				}
			}
			return newData;
		}

		/// <summary>
		/// Processes an audio signal (Signal type) by fading it in or out at one or both of its sides.
		/// </summary>
		/// <param name="signal">The original signal.</param>
		/// <param name="durationIn">The duration for the fade-in in seconds.</param>
		/// <param name="durationOut">The duration for the fade-out in seconds.</param>
		/// <param name="curveIn">The fade-in level curve (see LevelCurve).</param>
		/// <param name="curveOut">The fade-out level curve (see LevelCurve).</param>
		/// <returns>Returns the faded signal as a Signal type.</returns>
		public static Signal Fade(Signal signal, float durationIn, float durationOut, LevelCurve curveIn, LevelCurve curveOut)
		{
			if (signal == null)
			{
				throw new Exception("The signal is null.");
			}

			if (durationIn < 0 || durationOut < 0)
			{
				throw new Exception("Durations must be greater or equal to 0.");
			}

			float signalDuration = (float)signal.Data.Length / signal.SampleRate;

				// A fade equal to the whole duration is allowed, and the fade-in and fade-out may
				// overlap, multiplying the same samples twice.
				if (durationIn > signalDuration || durationOut > signalDuration)
				{
					throw new Exception("Fade-in/out durations must be shorter than the duration of the signal.");
				}

			// Works on a copy so the caller's signal is left untouched.
			Signal tmpSignal = new Signal(signal);
			uint fadeInSamples = (uint)(durationIn * signal.SampleRate);
			uint fadeOutSamples = (uint)(durationOut * signal.SampleRate);

			// Fade in
			for (int i = 0; i < fadeInSamples; i++)
			{
				// Runs 0 at the first sample to 1 at the last. With fadeInSamples == 1 the divisor
				// is 0, giving NaN for 0/0 and so a NaN sample.
				float direction = (float)i / (fadeInSamples - 1);

				switch (curveIn)
				{
				case LevelCurve.Linear:
					tmpSignal.Data[i] *= direction;
					break;
				case LevelCurve.Exponential:
					// Dividing by e^4 makes the curve end at exactly 1; it starts at e^-4, about
					// 0.018, not 0.
					tmpSignal.Data[i] *= (float)(Math.Exp(4 * direction) / Math.Exp(4));
					break;
				case LevelCurve.HalfSine:
					tmpSignal.Data[i] *= (float)(Math.Sin(Math.PI / 2 * direction));
					break;
				}
			}

			// Fade out
			for (int i = 0; i < fadeOutSamples; i++)
			{
				// Here i counts back from the end, so the gain grows toward 1 inward: the last
				// sample gets 0 and the first faded sample gets 1.
				float direction = (float)i / (fadeOutSamples - 1);
				// Indexes from signal.Length while the duration check used Data.Length.
				int pos = (int)(signal.Length - 1 - i);
				switch (curveOut)
				{
				case LevelCurve.Linear:
					tmpSignal.Data[pos] *= direction;
					break;
				case LevelCurve.Exponential:
					tmpSignal.Data[pos] *= (float)(Math.Exp(4 * direction) / Math.Exp(4));
					break;
				case LevelCurve.HalfSine:
					tmpSignal.Data[pos] *= (float)(Math.Sin(Math.PI / 2 * direction));
					break;
				}
			}
			return tmpSignal;
		}

		/// <summary>
		/// Processes audio sample data (float[]) by fading it in or out at one or both of its sides.
		/// </summary>
		/// <param name="data">The original sample data.</param>
		/// <param name="channels">The number of channels in data (2 for a stereo signal).</param>
		/// <param name="sampleRate">The original signal's sample rate (needed for timecode calculations).</param>
		/// <param name="durationIn">The duration for the fade-in in seconds.</param>
		/// <param name="durationOut">The duration for the fade-out in seconds.</param>
		/// <param name="curveIn">The fade-in level curve (see LevelCurve).</param>
		/// <param name="curveOut">The fade-out level curve (see LevelCurve).</param>
		/// <returns>Returns the faded signal as a float[] type.</returns>
		public static float[] Fade(float[] data, uint channels, float sampleRate, float durationIn, float durationOut, LevelCurve curveIn, LevelCurve curveOut)
		{
			if (data == null)
			{
				throw new Exception("The signal is null.");
			}

			if (durationIn < 0 || durationOut < 0)
			{
				throw new Exception("Durations must be greater or equal to 0.");
			}

			uint lengthInFrames = (uint)data.Length / channels;
			float signalDuration = (float)lengthInFrames / sampleRate;

			if (durationIn > signalDuration || durationOut > signalDuration)
			{
				throw new Exception("Fade-in/out durations must be shorter than the duration of the signal.");
			}

			// Clone keeps the caller's array unmodified.
			float[] newData = (float[])data.Clone();
			uint fadeInLengthInFrames = (uint)(durationIn * sampleRate);
			uint fadeOutLengthInFrames = (uint)(durationOut * sampleRate);

			// Fade in
			for (int i = 0; i < fadeInLengthInFrames; i++)
			{
				// All channels of a frame share one gain so the channel balance is kept through
				// the fade.
				float direction = (float)i / (fadeInLengthInFrames - 1);

				switch (curveIn)
				{
				case LevelCurve.Linear:
					for (int channel = 0; channel < channels; channel++)
					{
						newData[i * channels + channel] *= direction;
					}
					break;
				case LevelCurve.Exponential:
					for (int channel = 0; channel < channels; channel++)
					{
						newData[i * channels + channel] *= (float)(Math.Exp(4 * direction) / Math.Exp(4));
					}
					break;
				case LevelCurve.HalfSine:
					for (int channel = 0; channel < channels; channel++)
					{
						newData[i * channels + channel] *= (float)(Math.Sin(Math.PI / 2 * direction));
					}
					break;
				}
			}

			// Fade out
			for (int i = 0; i < fadeOutLengthInFrames; i++)
			{
				float direction = (float)i / (fadeOutLengthInFrames - 1);
				// Counts frames back from the end; the last frame gets gain 0 on the linear and
				// half-sine curves.
				int framePos = (int)(lengthInFrames - 1 - i);
				switch (curveOut)
				{
				case LevelCurve.Linear:
					for (int channel = 0; channel < channels; channel++)
					{
						newData[framePos * channels + channel] *= direction;
					}
					break;
				case LevelCurve.Exponential:
					for (int channel = 0; channel < channels; channel++)
					{
						newData[framePos * channels + channel] *= (float)(Math.Exp(4 * direction) / Math.Exp(4));
					}
					break;
				case LevelCurve.HalfSine:
					for (int channel = 0; channel < channels; channel++)
					{
						newData[framePos * channels + channel] *= (float)(Math.Sin(Math.PI / 2 * direction));
					}
					break;
				}
			}
			return newData;
		}

		/// <summary>
		/// Processes audio sample data (float[]) so that the level of the data is bumped up to meet the target level specified by level.
		/// </summary>
		/// <param name="data">The original sample data.</param>
		/// <param name="channels">The number of channels in data (2 for a stereo signal).</param>
		/// <param name="mode">The mode for the level adjustment (see ChannelsMode).</param>
		/// <param name="level">The target level for the normalization process. For signal with more than one channel, this defines the level of the channel with the highest RMS level.</param>
		/// <returns>Returns the normalized sample data as a float[] type.</returns>
		public static float[] Normalize(float[] data, uint channels, ChannelsMode mode, float level)
		{
		
			if (data == null)
			{
				throw new Exception("The signal is null.");
			}

			// Trailing samples beyond a whole frame are neither measured nor copied, and the
			// output is shortened to whole frames.
			uint lengthInFrames = (uint)data.Length / channels;

			float[] channelRms = new float[channels];
			for (uint channel = 0; channel < channels; channel++)
			{
				float sum = 0;
				for (uint pos = 0; pos < lengthInFrames; pos++)
				{
					float val = data[pos * channels + channel];
					sum += val*val;
				}
				// RMS per channel, not peak. Example: a channel of constant 0.5 has RMS 0.5; with
				// level 0.25 the factor is 0.5. Empty data gives 0/0 = NaN.
				channelRms[channel] = (float)Math.Sqrt(sum / lengthInFrames);
			}

			float[] returnData = new float[lengthInFrames * channels];

			if (mode == ChannelsMode.Linked)
			{
				// Starting at 0 means all-silent input leaves referenceLevel 0; that input is left
				// silent rather than scaled by an infinite factor.
				float referenceLevel = 0f;
				for (uint channel = 0; channel < channels; channel++)
				{
					if (channelRms[channel] > referenceLevel)
					{
						referenceLevel = channelRms[channel];
					}
				}

				// One factor for all channels keeps their ratio; only the loudest channel reaches
				// the target RMS.
				float factor = referenceLevel > 0 ? level / referenceLevel : 1f;

				for (uint pos = 0; pos < lengthInFrames*channels; pos++)
				{
					returnData[pos] = data[pos] * factor;
				}
			}
			else
			{
				for (uint channel = 0; channel < channels; channel++)
				{
					// A silent channel has RMS 0 here, so it is left silent rather than scaled by an
					// infinite factor, which would turn its samples into NaN.
					float factor = channelRms[channel] > 0 ? level / channelRms[channel] : 1f;
					for (uint pos = 0; pos < lengthInFrames; pos++)
					{
						returnData[pos * channels + channel] = data[pos * channels + channel] * factor;
					}
				}
			}
			return returnData;
		}

		/// <summary>
		/// Processes an audio signal (Signal type) so that all parts of the signal below the specified threshold are cut out.
		/// </summary>
		/// <param name="signal">The original signal.</param>
		/// <param name="threshold">The threshold level used to determine which parts are to be considered "quiet", and which ones are to be kept. In dBFS, max. 0 dBFS.</param>
		/// <param name="minDuration">The minimum duration for quiet sections to be removed (shorter sections will be kept) in seconds.</param>
		/// <param name="analysisWindowDuration">The duration of the window used to measure the RMS level in seconds (at least 1 ms).</param>
		/// <returns>Returns a signal (Signal type) containing the processed signal.</returns>
		public static Signal RemoveQuietParts(Signal signal, float threshold, float minDuration, float analysisWindowDuration)
		{
			if (signal == null)
			{
				throw new Exception("The signal is null.");
			}
	
			if (threshold > 0 || threshold < -96)
			{
				throw new Exception("The threshold must be in the range 0 to -96 dB.");
			}

			if (analysisWindowDuration < 0.001f)
			{
				throw new Exception("The analysis window should be at least 1 ms long.");
			}

			// The window is centred on each position, spanning halfWindow samples on each side.
			int analysisWindow = (int)(analysisWindowDuration * signal.SampleRate);
			int halfWindow = analysisWindow / 2;
			float[] processingData = new float[signal.Data.Length];

			float lastSumSq = 0;
			// Counts how many squared samples are in the running sum; the RMS divides by it so the
			// shorter windows at the edges are averaged correctly.
			uint count = 0;
			float val = 0f;
			uint minDurationInSamples = (uint)(minDuration * signal.SampleRate);
			int lastSampleToKeep = 0;
			int newLength = signal.Data.Length;

			for (int pos = 0; pos < processingData.Length; pos++)
			{
				int posMinus = (pos - halfWindow);
				int posPlus = (pos + halfWindow);
				float sumSq = 0;

				if (pos == 0)
				{
					// The first window is summed in full; later positions only add the entering
					// sample and subtract the leaving one. This reads indices up to posPlus, so a
					// window longer than the signal reads past the end.
					for (int j = 0; j <= posPlus; j++)
					{
						val = signal.Data[j];
						sumSq += val * val;
						count++;
					}
				}
				else
				{
					// Running sum in float: repeated add and subtract can drift slightly and even
					// go a little below zero on long signals.
					sumSq = lastSumSq;
					if (posMinus > 0)
					{
						val = signal.Data[(posMinus - 1)];
						sumSq -= val * val;
						count--;			
					}

					if (posPlus < signal.Data.Length)
					{
						val = signal.Data[posPlus];
						sumSq += val * val;
						count++;
					}
				}

				// processingData doubles as a keep mask: 0 means quiet and dropped, anything else
				// is kept.
				processingData[pos] = (float)Math.Sqrt(sumSq / count);
				lastSumSq = sumSq;
				float processingLevel = Converter.LinearToDB(processingData[pos]);

				if (processingLevel < threshold)
				{
					// Keep track of where the last non-zero part ended
					processingData[pos] = 0;
					// Marks where the current quiet run started, only on its first quiet position.
					if (pos == 0 || processingData[(pos-1)] != 0)
						lastSampleToKeep = pos;
				}
				else
				{

					if (pos != 0 && processingData[(pos-1)] == 0)
					{
						// Quiet runs at least minDuration long are removed from the output length;
						// shorter runs are restored below so they are kept.
						if (pos - lastSampleToKeep >= minDurationInSamples)
						{
							// Remove the last section with zero part from the new length
							newLength = newLength - (pos - lastSampleToKeep);
														
						}
						else
						{
							// If this section was is too short, don't set it to 0
							for (int i = lastSampleToKeep; i < pos; i++)
							{
								// Any non-zero value marks the position as kept; 1 stands out from
								// real RMS values only by being non-zero.
								processingData[i] = 1f;
							}
						}
					}
				}
			}

			// A quiet run reaching the end is never closed by a loud sample inside the loop, so it
			// is settled here.
			if (processingData[signal.Data.Length - 1] == 0)
			{
				if (signal.Data.Length - 1 - lastSampleToKeep >= minDurationInSamples)
				{
					// Remove the last section with zero part from the new length
					newLength = newLength - (signal.Data.Length - 1 - lastSampleToKeep);
							
				}
				else
				{
					// If this section was is too short, don't set it to 0
					for (int i = lastSampleToKeep; i < signal.Data.Length - 1; i++)
					{
						processingData[i] = 1f;
					}
				}
			}


			// newLength must equal the number of non-zero mask entries, or the copy below runs
			// short or overflows.
			float[] resultingSignal = new float[newLength];
			int j2 = 0;
			for (int pos = 0; pos < processingData.Length; pos++)
			{
				if (processingData[pos] != 0)
				{
					resultingSignal[j2++] = signal.Data[pos];
				}
			}

			return new Signal(resultingSignal, signal.SampleRate);
		}

		/// <summary>
		/// Processes sample data so that all parts of the signal below the specified threshold are cut out.
		/// </summary>
		/// <param name="data">The original sample data.</param>
		/// <param name="channels">The number of channels in data (2 for a stereo signal).</param>
		/// <param name="sampleRate">The original signal's sample rate (needed for timecode calculations).</param>
		/// <param name="threshold">The threshold level used to determine which parts are to be considered "quiet", and which ones are to be kept. In dBFS, max. 0 dBFS.</param>
		/// <param name="minDuration">The minimum duration for quiet sections to be removed (shorter sections will be kept) in seconds.</param>
		/// <param name="analysisWindowDuration">The duration of the window used to measure the RMS level in seconds (at least 1 ms).</param>
		/// <returns>Returns the processed sample data as a float[] type.</returns>
		public static float[] RemoveQuietParts(float[] data, uint channels, float sampleRate, float threshold, float minDuration, float analysisWindowDuration)
		{
			if (data == null)
			{
				throw new Exception("The signal is null.");
			}

			if (threshold > 0 || threshold < -96)
			{
				throw new Exception("The threshold must be in the range 0 to -96 dB.");
			}

			if (analysisWindowDuration < 0.001f)
			{
				throw new Exception("The analysis window should be at least 1 ms long.");
			}

			int analysisWindow = (int)(analysisWindowDuration * sampleRate);
			int halfWindow = analysisWindow / 2;
			// Analysis works on frames: the RMS window sums squares across all channels, so one
			// mask entry keeps or drops a whole frame.
			uint lengthInFrames = (uint)(data.Length / channels);
			float[] processingData = new float[lengthInFrames];

			float lastSumSq = 0;
			uint count = 0;
			float val = 0f;
			uint minDurationInSamples = (uint)(minDuration * sampleRate);
			int lastSampleToKeep = 0;
			int newLengthInFrames = (int)lengthInFrames;

			for (int pos = 0; pos < processingData.Length; pos++)
			{
				int posMinus = (pos - halfWindow);
				int posPlus = (pos + halfWindow);

				float sumSq = 0;

				if (pos == 0)
				{
					for (int j = 0; j <= posPlus; j++)
					{
						for (int chan = 0; chan < channels; chan++)
						{
							val = data[j * channels + chan];
							sumSq += val * val;
							count++;
						}
					}
				}
				else
				{
					sumSq = lastSumSq;
					if (posMinus > 0)
					{
						for (int chan = 0; chan < channels; chan++)
						{
							val = data[(posMinus - 1) * channels + chan];
							sumSq -= val * val;
							count--;
						}
					}

					if (posPlus < lengthInFrames)
					{
						for (int chan = 0; chan < channels; chan++)
						{
							val = data[posPlus * channels + chan];
							sumSq += val * val;
							count++;
						}
					}
				}

				// count covers the samples of all channels, so this is the RMS over every channel in the
				// window.
				processingData[pos] = (float)Math.Sqrt(sumSq / count);
				lastSumSq = sumSq;
				float processingLevel = Converter.LinearToDB(processingData[pos]);

				if (processingLevel < threshold)
				{
						// Keep track of where the last non-zero part ended
					processingData[pos] = 0;
					if (pos == 0 || processingData[(pos-1)] != 0)
						lastSampleToKeep = pos;
				}
				else
				{

					if (pos != 0 && processingData[(pos-1)] == 0)
					{
						if (pos - lastSampleToKeep >= minDurationInSamples)
						{
							// Remove the last section with zero part from the new length
							newLengthInFrames = newLengthInFrames - (pos - lastSampleToKeep);
						}
						else
						{
							// If this section was is too short, don't set it to 0
							for (int i = lastSampleToKeep; i < pos; i++)
							{
								processingData[i] = 1f;
							}
						}
					}
				}

			}

			// Empty input makes lengthInFrames - 1 wrap around and throw here.
			if (processingData[lengthInFrames-1] == 0)
			{
				if (lengthInFrames - 1 - lastSampleToKeep >= minDurationInSamples)
				{
					// Remove the last section with zero part from the new length
					newLengthInFrames = newLengthInFrames - (int)(lengthInFrames - 1 - lastSampleToKeep);

				}
				else
				{
					// If this section was is too short, don't set it to 0
					for (int i = lastSampleToKeep; i < lengthInFrames - 1; i++)
					{
						processingData[i] = 1f;
					}
				}
			}

			float[] resultingSignal = new float[newLengthInFrames * channels];

			int j2 = 0;
			for (int pos = 0; pos < processingData.Length; pos++)
			{
				if (processingData[pos] != 0)
				{
					for (int chan = 0; chan < channels; chan++)
					{
						// Copies every channel of a kept frame, keeping the interleaving intact.
						resultingSignal[j2++] = data[pos * channels + chan];						
					}
				}
			}

            return resultingSignal;
		}
	
		/// <summary>
		/// Processes an audio signal (Signal type) by padding (adding silence) on each or both sides.
		/// Either predefined amounts can be padded to each side of the signal, or the signal can be padded evenly on both sides to reach a given minimum duration.
		/// </summary>
		/// <param name="signal">The original signal.</param>
		/// <param name="mode">The padding mode (see PaddingMode).</param>
		/// <param name="minDuration">The minimum duration the resulting signal must have when using Mode PaddingMode.EnforceMinDuration.</param>
		/// <param name="padLeft">The amount to pad to the beginning of the signal in seconds when using Mode PaddingMode.AddFixedSilence.</param>
		/// <param name="padRight">The amount to pad to the end of the signal in seconds when using Mode PaddingMode.AddFixedSilence.</param>
		/// <returns>Returns the padded signal as a Signal type.</returns>
		public static Signal PadWithSilence(Signal signal, PaddingMode mode, float minDuration, float padLeft, float padRight)
		{
			if (signal == null)
				throw new Exception("The signal is null.");

			float signalDuration = (float)signal.Data.Length / signal.SampleRate;

			if (mode == PaddingMode.EnforceMinDuration)
			{
				// A minDuration equal to the signal duration passes and adds no padding.
				if (minDuration < signalDuration)
					throw new Exception("The new duration must be longer than the signal's original duration.");
			}
			// Checked in both modes, even though EnforceMinDuration overwrites the values below.
			if (padLeft < 0 || padRight < 0)
			{
				throw new Exception("padLeft and padRight must be positive.");
			}

			// If in EnforceMinDuration mode, overwrite padLeft and padRight to the required amounts
			if (mode == PaddingMode.EnforceMinDuration)
			{
				// Example: 3 s padded to at least 5 s gets 1 s on each side. Truncation can leave
				// the result slightly below minDuration.
				padLeft = (minDuration - signalDuration) / 2;
				padRight = padLeft;
			}


			// Convert the left and right padding times to a sample count
			uint padLeftInSamples = (uint)(padLeft * signal.SampleRate);
			uint padRightInSamples = (uint)(padRight * signal.SampleRate);

			// Add the total required padding to the original length
			uint newLength = signal.Length + padLeftInSamples + padRightInSamples;

			// Create a new signal buffer and copy the original signal into it using the required offset
			float[] newSignal = new float[newLength];
			for (int i = 0; i < signal.Data.Length; i++)
			{
				// Shifting by the left padding; the slots before and after stay 0.
				newSignal[i + padLeftInSamples] = signal.Data[i];
			}
			return new Signal(newSignal, signal.SampleRate);
		}

		// Version for data


		/// <summary>
		/// Processes audio sample data (float[]) by padding (adding silence) on each or both sides.
		/// Either predefined amounts can be padded to each side of the signal, or the signal can be padded evenly on both sides to reach a given minimum duration.
		/// </summary>
		/// <param name="data">The original sample data.</param>
		/// <param name="channels">The number of channels in data (2 for a stereo signal).</param>
		/// <param name="sampleRate">The original signal's sample rate (needed for timecode calculations).</param>
		/// <param name="mode">The padding mode (see PaddingMode).</param>
		/// <param name="minDuration">The minimum duration the resulting signal must have when using Mode PaddingMode.EnforceMinDuration.</param>
		/// <param name="padLeft">The amount to pad to the beginning of the signal in seconds when using Mode PaddingMode.AddFixedSilence.</param>
		/// <param name="padRight">The amount to pad to the end of the signal in seconds when using Mode PaddingMode.AddFixedSilence.</param>
		/// <returns>Returns the padded data as a float[] type.</returns>
		public static float[] PadWithSilence(float[] data, uint channels, float sampleRate, PaddingMode mode, float minDuration, float padLeft, float padRight)
		{
			if (data == null)
				throw new Exception("The signal is null.");

			// Durations and padding amounts are in frames; each frame is expanded by channels when
			// indexing.
			uint lengthInFrames = (uint)data.Length / channels;
			float signalDuration = (float)lengthInFrames / sampleRate;

			if (mode == PaddingMode.EnforceMinDuration)
			{
				if (minDuration < signalDuration)
					throw new Exception("The new duration must be longer than the signal's original duration.");
			}
			if (padLeft < 0 || padRight < 0)
			{
				throw new Exception("padLeft and padRight must be positive.");
			}


			// If in EnforceMinDuration mode, overwrite padLeft and padRight to the required amounts
			if (mode == PaddingMode.EnforceMinDuration)
			{
				padLeft = (minDuration - signalDuration) / 2;
				padRight = padLeft;
			}


			// Convert the left and right padding times to a sample count
			uint padLeftInFrames = (uint)(padLeft * sampleRate);
			uint padRightInFrames = (uint)(padRight * sampleRate);

			// Add the total required padding to the original length
			uint newLengthInFrames = lengthInFrames + padLeftInFrames + padRightInFrames;

			// Create a new data buffer and copy the original signal into it using the required offset
			float[] newData = new float[newLengthInFrames * channels];
			for (uint frame = 0; frame < lengthInFrames; frame++)
			{
				for (uint channel = 0; channel < channels; channel++)
				{
					// Offsets by whole frames so channel order is preserved.
					newData[(frame + padLeftInFrames) * channels + channel] = data[frame * channels + channel];
				}
			}
			return newData;
		}


	}
}
