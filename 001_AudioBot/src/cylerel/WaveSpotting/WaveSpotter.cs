using System;
using System.Collections.Generic;
using System.Reflection;

namespace cylerel.WaveSpotting
{
    /// <summary>
    /// Static entry point that picks an exporter class from the runtime type of the options object
    /// and runs its Spot method through reflection.
    /// </summary>
    public sealed class WaveSpotter
    {
        public delegate void SpotFinishedEventHandler(object sender, EventArgs e);
        public delegate void NewCompletionPercentageEventHandler(object sender, NewCompletionPercentageEventArgs e);
        public delegate void NewPerformedTaskEventHandler(object sender, NewPerformedTaskEventArgs e);

		/// <summary>
		/// Raised when WaveSpotter process an entire job
		/// </summary>
        public static event SpotFinishedEventHandler SpotFinished;
        /// <summary>
        /// Raised when WaveSpotter process a single file
        /// </summary>
		public static event NewCompletionPercentageEventHandler NewCompletionPercentage;
        /// <summary>
        /// Raised when WaveSpotter performed a task
        /// </summary>
        public static event NewPerformedTaskEventHandler NewPerformedTask;

        /// <summary>
        /// Maps each options type to the class that handles it. Lookup is by exact runtime type, so
        /// a subclass of one of these options types is not found here.
        /// </summary>
        private static Dictionary<Type, Type> SpotClassLookup = new Dictionary<Type, Type>
        {
            { typeof(GenericOptions), typeof(Generic) },
            { typeof(ReaperOptions), typeof(Reaper) },
            { typeof(ProToolsOptions), typeof(ProTools) },
            { typeof(CubaseOptions), typeof(Cubase) },
            { typeof(NuendoOptions), typeof(Nuendo) }
        };

        public WaveSpotter()
        {
        }

        /// <summary>
        /// Spots the specified file.
        /// </summary>
        /// <param name="file">The file to spot.</param>
        /// <param name="options">The options to use.</param>
        public static bool Spot(string file, Options options)
        {
            // A single file is wrapped in a one-element array so both overloads share the same
            // validation and dispatch.
            return Spot(new string[] { file }, options);
        }

        /// <summary>
        /// Spots the specified list of files.
        /// </summary>
        /// <param name="files">The list of files to spot.</param>
        /// <param name="options">The options to use.</param>
        public static bool Spot(string[] files, Options options)
        {
            // Input validation
            if (files == null)
            {
                // The exception's parameter name carries this whole message, since the
                // single-argument constructor takes a parameter name.
                throw new ArgumentNullException("WaveSpotter.Spot - files object is null");
            }
            
            if (options == null)
            {
                throw new ArgumentNullException("WaveSpotter.Spot - options object is null");
            }

            // An empty list returns true before the lookup, so any options type is accepted when
            // there is nothing to spot.
            if (files.Length == 0)
            {
                // Checking for an empty list of files is not exactly an error
                // but we want to avoid further processing
                return true;
            }

            // The indexer throws KeyNotFoundException for an unregistered options type, so the
            // null check below only guards a null value stored in the table.
            Type spotType = SpotClassLookup[options.GetType()];

            if (spotType != null)
            {
                // The exporter is found by the method name "Spot"; renaming that method on a
                // handler class makes this return false instead of failing at compile time.
                MethodInfo spotCall = spotType.GetMethod("Spot");
                if (spotCall == null)
                {
                    return false;
                }

                // Each call creates a fresh handler instance, so the handler needs a public
                // parameterless constructor and keeps no state between jobs.
                Object spotClass = Activator.CreateInstance(spotType);
                if (spotClass == null)
                {
                    return false;
                }

                // The arguments are passed as files then options; the handler's Spot signature
                // must accept them in that order.
                Object retval = spotCall.Invoke(spotClass, new object[] { files, options });
                // A handler whose Spot does not return bool ends up returning false below.
                if (retval is bool)
                {
                    return (bool)retval;
                }
            }
            else
            {
                throw new ArgumentException("WaveSpotter.Spot - Invalid options object");
            }

            return false;
        }

        /// <summary>
        /// The events are static, so every listener receives all jobs and the sender is always
        /// null.
        /// </summary>
        internal static void OnSpotFinished(EventArgs e)
        {
            if (SpotFinished != null)
            {
                SpotFinished(null, e);
            }
        }

        internal static void OnNewCompletionPercentage(NewCompletionPercentageEventArgs e)
        {
            if (NewCompletionPercentage != null)
            {
                NewCompletionPercentage(null, e);
            }
        }

        internal static void OnNewPerformedTask(NewPerformedTaskEventArgs e)
        {
            if (NewPerformedTask != null)
            {
                NewPerformedTask(null, e);
            }
        }
    }
}
