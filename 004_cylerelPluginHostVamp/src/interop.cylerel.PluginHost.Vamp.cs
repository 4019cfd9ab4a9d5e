/*
 * Holds managed data types for a plugin host: a scoped mutex lock, second/nanosecond time values,
 * features with optional timestamp and duration, lists and int-keyed sets of features, and
 * parameter descriptors. FeatureList.Create and FeatureSet.Create turn a native vector or map
 * pointer into a new managed collection, or into null when the pointer is null. They fill it
 * through the static Append overloads that take the native pointer. Each type follows the same
 * Dispose pattern: the public Dispose calls Dispose(true), which runs the private dispose, and
 * then suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Reflection;

namespace cylerel.PluginHost.Vamp {
    /// <summary>
    /// Acquires a mutex on construction and releases it on Dispose, so it can be used in a using
    /// block to guard a region.
    /// </summary>
    class CriticalSectionScopedLock : IDisposable {
        System.Threading.Mutex m_mutex;

        /// <summary>
        /// Leaves the lock holding no mutex, so Dispose has nothing to release.
        /// </summary>
        CriticalSectionScopedLock() {
            m_mutex = null;
        }
        public CriticalSectionScopedLock(System.Threading.Mutex mutex) {
            // A null mutex is accepted: nothing is waited on and m_mutex stays null, so the later
            // Dispose is a no-op.
            if (mutex != null) {
                m_mutex = mutex;
                // Blocks until this thread owns the mutex; Dispose must then run on the same
                // thread, since ReleaseMutex throws when the caller does not own it.
                mutex.WaitOne();
            }
        }
        private void dispose() {
            if (m_mutex != null) {
                m_mutex.ReleaseMutex();
                // Clearing the field makes a second Dispose skip ReleaseMutex instead of releasing
                // a mutex this lock no longer holds.
                m_mutex = null;
            }
        }

        /// <summary>
        /// The mutex is released only when disposing is true; a call with false leaves it held.
        /// </summary>
        protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                this.dispose();
            }
        }
        
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Seconds and nanoseconds are stored separately with no normalization, so a NanoSeconds value
    /// of 1,500,000,000 is kept as is rather than carried into Seconds.
    /// </summary>
    public class RealTime : IDisposable {
        private int m_sec;
        private int m_nsec;

        public RealTime() {
            m_sec = 0;
            m_nsec = 0;
        }

        private void dispose() {
        }
        
        public Int32 Seconds { get { return m_sec; } set { m_sec = value; } }
        public Int32 NanoSeconds { get { return m_nsec; } set { m_nsec = value; } }

        protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                this.dispose();
            }
        }
        
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class Feature : IDisposable {
        private bool m_hasTimestamp;
        private RealTime m_timestamp;
        private bool m_hasDuration;
        private RealTime m_duration;
        private float[] m_values;
        private string m_label;
        
        public Feature() {
            m_hasTimestamp = false;
            // Timestamp and duration start as zero RealTime objects; the Has flags are stored
            // independently, so assigning Timestamp or Duration does not set HasTimestamp or
            // HasDuration.
            m_timestamp = new RealTime();
            m_hasDuration = false;
            m_duration = new RealTime();
            m_label = "";
            // Values stays null until assigned, unlike Label, which starts empty.
            m_values = null;
        }

        private void dispose() {
        }
        
        public bool HasTimestamp { get { return m_hasTimestamp; } set { m_hasTimestamp = value; } }
        public RealTime Timestamp { get { return m_timestamp; } set { m_timestamp = value; } }
        public bool HasDuration { get { return m_hasDuration; } set { m_hasDuration = value; } }
        public RealTime Duration { get { return m_duration; } set { m_duration = value; } }
        public float[] Values { get { return m_values; } set { m_values = value; } }
        public string Label { get { return m_label; } set { m_label = value; } }

        /// <summary>
        /// Unlike the other types, this overload does nothing even when disposing is true.
        /// </summary>
        protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing) {
        }
        
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    [DefaultMember("Item")]
    public partial class FeatureList : List<Feature>, IDisposable { 
        public FeatureList() {}

        private void dispose() { }

        /// <summary>
        /// Adds the same Feature references rather than copies, so both lists then share those
        /// objects.
        /// </summary>
        public void Append(FeatureList featureList) {
            if (featureList == null) {
                throw new ArgumentNullException("FeatureList::Append - featureList cannot be null");
            }
            // Passing this list itself throws InvalidOperationException, because Add changes the
            // list being enumerated.
            foreach(Feature i in featureList) {
                Add(i);
            }    
        }
        internal static unsafe FeatureList Create(cylerel.PluginHost.Vamp.std.NativeFeatureVector* rhs) {
            FeatureList list = null;
            // A null native pointer yields null rather than an empty list, so callers must check
            // the result.
            if (rhs == null) {
                return list;
            }
            list = new FeatureList();
            Append(list, rhs);
            return list;
        }

        protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                this.dispose();
            }
        }
        
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    [DefaultMember("Item")]
    public partial class FeatureSet : Dictionary<int, FeatureList>, IDisposable {

        public FeatureSet() {}

        private void dispose() { }

        /// <summary>
        /// Same shape as FeatureList.Create: null for a null map, otherwise a new set filled from
        /// the native map.
        /// </summary>
        internal static unsafe FeatureSet Create(cylerel.PluginHost.Vamp.std.NativeFeatureMap* rhs) {
            FeatureSet set = null;
            if (rhs == null) {
                return set;
            }
            set = new FeatureSet();
            Append(set, rhs);
            return set;
        }

        protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                this.dispose();
            }
        }
        
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class PluginParameterDescriptor : IDisposable {
        private string m_identifier;
        private string m_name;
        private string m_description;
        private string m_unit;
        private float m_minValue;
        private float m_maxValue;
        private float m_defaultValue;
        private bool m_isQuantized;
        private float m_quantizeStep;
        private string[] m_valueNames;

        public PluginParameterDescriptor() {
            m_identifier    = "";
            m_name          = "";
            m_description   = "";
            m_unit          = "";
            // All numeric limits and the default start at zero, so MinValue equals MaxValue until
            // they are set.
            m_minValue      = (float)0.0;
            m_maxValue      = (float)0.0;
            m_defaultValue  = (float)0.0;
            m_isQuantized   = false;
            m_quantizeStep  = (float)0.0;
            // Starts as an empty array so ValueNames is never null before disposal.
            m_valueNames    = new string[0];
        }

        private void dispose() {
            // After Dispose, ValueNames returns null, while the string and numeric properties keep
            // their values.
            m_valueNames = null;
        }
        
        public string Identifier { get { return m_identifier; } set { m_identifier = value; } }
        public string Name { get { return m_name; } set { m_name = value; } }
        public string Description { get { return m_description; } set { m_description = value; } }
        public string Unit { get { return m_unit; } set { m_unit = value; } }
        public float MinValue { get { return m_minValue; } set { m_minValue = value; } }
        public float MaxValue { get { return m_maxValue; } set { m_maxValue = value; } }
        public float DefaultValue { get { return m_defaultValue; } set { m_defaultValue = value; } }
        public bool IsQuantized { get { return m_isQuantized; } set { m_isQuantized = value; } }
        public float QuantizeStep { get { return m_quantizeStep; } set { m_quantizeStep = value; } }
        public string[] ValueNames { get { return m_valueNames; } set { m_valueNames = value; } }

        protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                this.dispose();
            }
        }
        
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
