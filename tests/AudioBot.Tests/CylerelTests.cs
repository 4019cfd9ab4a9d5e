/*
 * Checks cylerel's numeric building blocks against values worked out by hand: decibel conversion,
 * normalization, WAV write and read with regions, Fourier magnitudes, FFT convolution,
 * Gauss-Newton and linear regression, and Gaussian estimation. Each test builds a signal or data
 * set analytically, so the expected results are closed-form numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using cylerel;
using cylerel.DSP;
using cylerel.Files;
using cylerel.Modelling.Curve_Fitting;
using cylerel.Modelling.Probabililty_Distributions;
using Xunit;

namespace AudioBot.Tests
{
    public class CylerelTests
    {
        [Fact]
        public void ConverterMapsDecibelsAndFloorsAtMinus96()
        {
            // 10^(−6/20) ≈ 0.50119 and 20·log10(0.5) ≈ −6.0206, both checked to three decimals.
            Assert.Equal(0.5012, Converter.DBToLinear(-6f), 3);
            Assert.Equal(-6.0206, Converter.LinearToDB(0.5f), 3);
            // −100 dB lies below the floor and maps to 0, and silence maps back to −96 dB rather
            // than to negative infinity.
            Assert.Equal(0f, Converter.DBToLinear(-100f));
            Assert.Equal(-96f, Converter.LinearToDB(0f));
        }

        [Fact]
        public void NormalizeLeavesASilentChannelSilent()
        {
            // Two interleaved channels: channel 0 peaks at 0.5 and is halved to 0.25, while the
            // all-zero channel 1 stays zero in Unlinked mode; an all-zero buffer also stays zero
            // in Linked mode.
            Assert.Equal(new[] { 0.25f, 0f, -0.25f, 0f }, Processors.Normalize(new[] { 0.5f, 0f, -0.5f, 0f }, 2, Processors.ChannelsMode.Unlinked, 0.25f));
            Assert.Equal(new float[4], Processors.Normalize(new float[4], 2, Processors.ChannelsMode.Linked, 0.25f));
        }

        [Theory]
        [InlineData(16)]
        [InlineData(32)]
        public void WaveFileWrittenWithRegionsReadsBackTheSignal(ushort bitDepth)
        {
            // 1000 samples of a 440 Hz sine at 8000 Hz, amplitude 0.8, below full scale.
            float[] samples = new float[1000];
            for (int i = 0; i < samples.Length; i++)
                samples[i] = 0.8f * (float)Math.Sin(2 * Math.PI * 440 * i / 8000.0);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
            try
            {
                Assert.Equal(Result.Success, new WaveFile(new Signal(samples, 8000)).Write(path, bitDepth));
                // The cue/LIST chunks appended by AddRegions must keep the RIFF structure readable.
                Assert.True(WaveFile.AddRegions(path, new List<Segment<object>> { new Segment<object>("odd", 10, 200, null) }));

                WaveFile read = new WaveFile(path);
                Assert.Equal(Result.Success, read.ReadAll());
                Assert.Equal(8000u, read.SampleRate);
                Assert.Equal(1000u, read.Frames);
                for (int i = 0; i < samples.Length; i++)
                    Assert.InRange(read.Data[i] - samples[i], -1e-3f, 1e-3f);

                // A block asked past the end of the audio stops there, before the region chunks.
                Assert.Equal(Result.Success, read.ReadData(990, 20));
                // 990 + 20 runs past the 1000 frames, so only 10 are delivered.
                Assert.Equal(10u, read.FramesInBlock);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void FourierOfASinePeaksAtItsBinAndFftConvolutionMatchesDirect()
        {
            // Exactly 8 cycles in 64 samples puts all energy in bin 8; a 64-point real spectrum
            // has 64/2 + 1 = 33 bins, and a magnitude of 1.0 for a unit sine shows it is scaled to
            // amplitude.
            float[] sine = new float[64];
            for (int i = 0; i < sine.Length; i++)
                sine[i] = (float)Math.Sin(2 * Math.PI * 8 * i / 64.0);
            float[] magnitudes = Fourier.MagnitudeSpectrum(sine).Magnitudes;
            Assert.Equal(33, magnitudes.Length);
            Assert.Equal(8, Array.IndexOf(magnitudes, magnitudes.Max()));
            Assert.Equal(1.0, magnitudes[8], 3);

            // The overlap-add convolution relies on RealFFT's packing and scaling.
            float[] h = { 1, -2, 0.5f, 3, 1 };
            // A 23-sample input, not a power of two, checks the overlap-add path's edges.
            float[] x = new float[23];
            for (int i = 0; i < x.Length; i++)
                x[i] = (i % 5) - 1.5f;
            float[] direct = Convolution.Convolve(x, h);
            float[] viaFft = Convolution.ConvolveUsingFFT((float[])h.Clone(), x);
            Assert.Equal(direct.Length, viaFft.Length);
            for (int i = 0; i < direct.Length; i++)
                Assert.Equal(direct[i], viaFft[i], 3);
        }

        /// <summary>
        /// Models y = a·exp(b·x) starting from a = 1 and b = 0.1; Regress returns the model
        /// unchanged because the test drives the fitting through GaussNewton.
        /// </summary>
        private class ExponentialModel : Regression
        {
            public ExponentialModel(double[] x, double[] y) : base(ref x, ref y)
            {
                m_regressionParameters = new[] { new Parameter(1.0), new Parameter(0.1) };
                m_observedParameters = new[] { new Parameter() };
                m_regressionFunction = () => RegressionParameters[0] * Math.Exp(RegressionParameters[1] * ObservedParameters[0]);
            }

            public override Regression Regress(ref double[] dataX, ref double[] dataY) { return this; }
        }

        [Fact]
        public void GaussNewtonAndLinearModelFitKnownCurves()
        {
            double[] x = new double[20], yExp = new double[20], yLin = new double[20];
            for (int i = 0; i < x.Length; i++)
            {
                x[i] = i * 0.1;
                yExp[i] = 2.0 * Math.Exp(0.7 * x[i]);
                yLin[i] = 2.0 - 3.0 * x[i];
            }

            ExponentialModel model = new ExponentialModel(x, yExp);
            GaussNewton solver = new GaussNewton(model, 3);
            double ssq = double.MaxValue;
            // Iterates at most 20 times, stopping once the returned sum of squares is 1e-12 or
            // lower.
            for (int i = 0; i < 20 && ssq > 1e-12; i++)
                ssq = solver.Iterate();
            Assert.Equal(2.0, model.RegressionParameters[0].Value, 4);
            Assert.Equal(0.7, model.RegressionParameters[1].Value, 4);

            // Parameter 0 is the intercept, 2, and parameter 1 the slope, −3, so the fitted value
            // at x = 1 is 2 − 3 = −1.
            Regression line = new LinearModel().Regress(ref x, ref yLin);
            Assert.Equal(2.0, line.RegressionParameters[0].Value, 6);
            Assert.Equal(-3.0, line.RegressionParameters[1].Value, 6);
            Assert.Equal(1.0, line.PearsonCoefficient, 6);
            float y = 0;
            line.FittedValue(1.0f, ref y);
            Assert.Equal(-1.0, y, 4);
        }

        [Fact]
        public void GaussEstimatesMeanAndSampleStandardDeviation()
        {
            // Mean 40 / 8 = 5; squared deviations sum to 9+1+1+1+0+0+4+16 = 32, and the sample
            // deviation divides by n − 1 = 7.
            float[] data = { 2, 4, 4, 4, 5, 5, 7, 9 };
            DistributionParameters parameters;
            new Gauss().Estimate(ref data, out parameters);
            GaussParameters gauss = (GaussParameters)parameters;
            Assert.Equal(5.0, gauss.Mu, 5);
            Assert.Equal(Math.Sqrt(32.0 / 7.0), gauss.Sigma, 5);
        }
    }
}
