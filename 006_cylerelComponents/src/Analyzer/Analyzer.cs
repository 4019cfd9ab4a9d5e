/*
 * Runs each configured analysis plug-in over each listed wave file and gathers per-frame outputs
 * into one FileResult per file. Process drives it: for each file and analysis it starts the
 * plug-in, feeds it windowed signal or spectrum frames, and calls Extract once per frame until
 * every input is finished. The plug-in reports values by raising output events that land in
 * OutputEventHandler. The two methods share m_feature, m_analysisResult, m_dataOffset and
 * m_timeStamp, so the handler records correctly only while Process runs. GetMetaFeature later
 * reduces one output of a finished AnalysisResult to its mean.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using cylerel.Files;

using cylerel.Components.PlugInManager.Interfaces;
using cylerel.Components.PlugInManager.Objects;

namespace cylerel.Components.Analyzer
{
	public class Analyzer
	{
		/// <summary>
		/// Receives the file path, the plug-in name and a whole-number percentage before each
		/// analysis of each file starts.
		/// </summary>
		public delegate void ProgressUpdate(string file, string analysis, int percentage);

		private List<string> m_listFiles = new List<string>();
		public List<string> Files
		{
			get { return m_listFiles; }
			set { m_listFiles = value; }
		}

		private List<Analysis> m_listAnalyses = new List<Analysis>();
		public List<Analysis> Analyses
		{
			get { return m_listAnalyses; }
			set { m_listAnalyses = value; }
		}

		/// <summary>
		/// Sample offset of the current frame, taken from the first input; OutputEventHandler
		/// stamps it onto each stored frame.
		/// </summary>
		private uint m_dataOffset;

		private float m_timeStamp;

		private IAudioAnalysisPlugIn m_feature;

		private AnalysisResult m_analysisResult;

		private List<FileResult> m_listResults;
		public List<FileResult> Results { get { return m_listResults; } }

		private ProgressUpdate m_progressDelegate;
		public ProgressUpdate ProgressDelegate
		{
			get { return m_progressDelegate; }
			set { m_progressDelegate = value; }

		}

		/// <summary>
		/// Finds the descriptor whose m_name equals outputName and, for a Float output, returns
		/// that output's mean over all frames; other types give null. Example: frames holding 1, 2
		/// and 3 give 2. With no frames the float division is 0/0, which gives NaN.
		/// </summary>
		public object GetMetaFeature(AnalysisResult analysisResult, string outputName)
		{
			List<PlugInOutput> lplugInOutput = analysisResult.Analysis.PlugInInstance.Outputs.GetDescriptors();
			int outputIndex = -1;
			for (int i = 0; i < lplugInOutput.Count; i++)
			{
				if (lplugInOutput[i].m_name == outputName)
				{
					outputIndex = i;
					break;
				}
			}

			float meanValue;

			switch (lplugInOutput[outputIndex].m_type)
			{
				case OutputType.Float:
					meanValue = 0;
					foreach (AnalysisFrameResult results in analysisResult.Results)
					{
						meanValue += (float)results.Results[(ushort)outputIndex];
					}
					meanValue /= analysisResult.Results.Count;
					return meanValue;
			}
			return null;
		}

		public bool Process()
		{
			m_listResults = new List<FileResult>();

			ushort k = 0;
			foreach (string file in m_listFiles)
			{
				DateTime fileTime = File.GetLastWriteTime(file);
				WaveFile wavFile = new WaveFile(file);
				wavFile.ReadAll();

				FileResult fileResult = new FileResult(file, fileTime);
				fileResult.SampleRate = wavFile.SampleRate;
				m_listResults.Add(fileResult);

				ushort i = 0;
				foreach (Analysis analysis in m_listAnalyses)
				{
					Analysis a = analysis;
					// A foreach iteration variable cannot be passed by ref, so the local copy a is
					// needed.
					m_analysisResult = new AnalysisResult(ref a);

					m_feature = null;
					if (analysis.PlugInInstance.Type == PlugInType.AudioAnalysis)
					{
						m_feature = (IAudioAnalysisPlugIn)analysis.PlugInInstance;
						m_feature.Start();
					}

					if (m_progressDelegate != null)
					{
						// Share of analyses started so far. With 2 files and 3 analyses, the
						// second file's third analysis gives (1*3+2)*100/6 = 83. It is computed
						// before the work runs, so the last call stays below 100.
						ushort frac = (ushort)((k * m_listAnalyses.Count + i) * 100.0f / (m_listFiles.Count * m_listAnalyses.Count));
						m_progressDelegate(file, analysis.PlugInInstance.Name, frac);
					}

					List<InputInstance> inputInstances = new List<InputInstance>();
					foreach (InputParameters parameters in analysis.InputParameters)
					{
						inputInstances.Add(new InputInstance(parameters));
					}

					PlugInOutputs outputs = null;
					if (analysis.PlugInInstance.Type == PlugInType.AudioAnalysis)
					{
						outputs = m_feature.Outputs;
					}
					for (int j = 0; outputs != null && j < outputs.Count; j++)
					{
						// Routes every output slot to OutputEventHandler, so values the plug-in
						// raises during Extract are stored in m_analysisResult.
						outputs.OutputEvents[j] = OutputEventHandler;
					}
					
					bool allFinished = false;
					// Each pass builds one frame per input and then calls Extract once. With no
					// inputs, the loop still makes one pass.
					while (!allFinished)
					{
						ushort q = 0;
						m_dataOffset = 0;

						List<PlugInInput> plugInInputs = analysis.PlugInInstance.Inputs.GetDescriptors();

						foreach (InputInstance input in inputInstances)
						{
							if (q == 0)
							{
								// The first input's offset is read before it advances, and it
								// becomes the frame's offset and timestamp.
								m_dataOffset = input.DataOffset;
							}

							switch (plugInInputs[q].m_type)
							{
								case InputType.Cepstrum:
									break;

								case InputType.Signal:
									SignalInputParameters parametersSignal = (SignalInputParameters)input.InputParameters;
									// Length 0 sends the whole file as one frame, and the input
									// finishes after this pass.
									if (parametersSignal.Length == 0)
									{
										Signal signal = new Signal(wavFile.Samples);
										Array.Copy(wavFile.Data, 0, signal.Data, 0, wavFile.Samples);
										signal.SampleRate = wavFile.SampleRate;
										cylerel.DSP.Window.ApplyWindow(signal.Data, parametersSignal.WindowType);
										signal.Offset = 0;
										analysis.PlugInInstance.Inputs[q] = signal;
										input.Finished = true;
									}
									else
									{
										Signal signal = new Signal(parametersSignal.Length);
										// Copies Length samples from DataOffset, or only what is
										// left. With Length 1024, Slide 512 and 2000 data values,
										// frames start at 0, 512, 1024 and 1536. The last frame
										// copies 464 values, the offset then reaches 2048, and the
										// input finishes.
										Array.Copy(wavFile.Data, input.DataOffset, signal.Data, 0, Math.Min(parametersSignal.Length, wavFile.Data.Length - input.DataOffset));
										signal.SampleRate = wavFile.SampleRate;
										cylerel.DSP.Window.ApplyWindow(signal.Data, parametersSignal.WindowType);
										signal.Offset = input.DataOffset;
										analysis.PlugInInstance.Inputs[q] = signal;
										input.DataOffset += parametersSignal.Slide;
										if (input.DataOffset >= wavFile.Data.Length)
										{
											input.Finished = true;
										}
									}
									break;

								case InputType.Spectrum:
									SpectrumInputParameters parametersSpectrum = (SpectrumInputParameters)input.InputParameters;
									if (parametersSpectrum.Length == 0)
									{
										Signal signal = new Signal(wavFile.Samples);
										Array.Copy(wavFile.Data, 0, signal.Data, 0, wavFile.Samples);
										float[] signalData = signal.Data;
										// ZeroPad takes the array by ref and may replace it, so
										// signalData rather than signal.Data is windowed and
										// transformed.
										cylerel.DSP.MathUtils.ZeroPad(ref signalData);
										cylerel.DSP.Window.ApplyWindow(signalData, parametersSpectrum.WindowType);
										Spectrum spectrum = cylerel.DSP.Fourier.MagnitudeSpectrum(signalData);
										spectrum.SampleRate = wavFile.SampleRate;
										analysis.PlugInInstance.Inputs[q] = spectrum;
										input.Finished = true;
									}
									else
									{
										Signal signal = new Signal(parametersSpectrum.Length);
										Array.Copy(wavFile.Data, input.DataOffset, signal.Data, 0, Math.Min(parametersSpectrum.Length, wavFile.Data.Length - input.DataOffset));
										float[] signalData = signal.Data;
										cylerel.DSP.MathUtils.ZeroPad(ref signalData);
										cylerel.DSP.Window.ApplyWindow(signalData, parametersSpectrum.WindowType);
										Spectrum spectrum = cylerel.DSP.Fourier.MagnitudeSpectrum(signalData);
										spectrum.SampleRate = wavFile.SampleRate;
										spectrum.Offset = input.DataOffset;
										analysis.PlugInInstance.Inputs[q] = spectrum;
										input.DataOffset += parametersSpectrum.Slide;
										if (input.DataOffset >= wavFile.Data.Length)
										{
											input.Finished = true;
										}
									}
									break;
							}

							q++;
						}

						m_timeStamp = (float)m_dataOffset / wavFile.SampleRate;

						if (analysis.PlugInInstance.Type == PlugInType.AudioAnalysis)
						{
							m_feature.Extract();
						}

						allFinished = true;
						foreach (InputInstance input in inputInstances)
						{
							if (input.Finished == false)
							{
								allFinished = false;
								break;
							}
						}
					}

					i++;

					fileResult.Results.Add(m_analysisResult);

					if (analysis.PlugInInstance.Type == PlugInType.AudioAnalysis)
					{
						m_feature.Stop();
					}
				}
				k++;
			}
			return true;
		}

		/// <summary>
		/// Snapshots the plug-in's outputs under the current offset. If the last stored frame
		/// already has this offset, its outputs are replaced, so several events during one Extract
		/// leave one frame with the latest values. Otherwise a new frame with the offset and
		/// timestamp is added.
		/// </summary>
		public void OutputEventHandler(object sender, PlugInOutputs.OutputEventArgs args)
		{
			// Clone is a shallow MemberwiseClone, so the stored frame keeps this moment's
			// value-type fields while the plug-in writes new ones.
			PlugInOutputs outputs = (PlugInOutputs)m_feature.Outputs.Clone();

			if (m_analysisResult.Results.Count != 0 && m_analysisResult.Results[m_analysisResult.Results.Count - 1].SamplesOffset == m_dataOffset)
			{
				m_analysisResult.Results[m_analysisResult.Results.Count - 1].Results = outputs;
			}
			else
			{
				m_analysisResult.Results.Add(new AnalysisFrameResult(m_dataOffset, m_timeStamp, outputs));
			}
		}
	}
}
