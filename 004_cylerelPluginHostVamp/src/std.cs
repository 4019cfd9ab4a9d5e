using System;
using System.Runtime.InteropServices;

namespace cylerel.PluginHost.Vamp.std {
    /// <summary>
    /// Native vector of features: a range [first, last) of GCHandle pointers, each to a Feature.
    /// </summary>
    internal unsafe struct NativeFeatureVector {
        public IntPtr* first;
        public IntPtr* last;
    }

    /// <summary>
    /// Native map from output index to feature vector: count keys and their vectors, side by side.
    /// </summary>
    internal unsafe struct NativeFeatureMap {
        public int* keys;
        public NativeFeatureVector* values;
        public int count;
    }
}

namespace cylerel.PluginHost.Vamp {
    public partial class FeatureList {
        internal static unsafe void Append(FeatureList list, std.NativeFeatureVector* rhs) {
            for (IntPtr* p = rhs->first; p < rhs->last; p++) {
                list.Add((Feature)GCHandle.FromIntPtr(*p).Target);
            }
        }
    }

    public partial class FeatureSet {
        internal static unsafe void Append(FeatureSet set, std.NativeFeatureMap* rhs) {
            for (int i = 0; i < rhs->count; i++)
                FeatureList.Append(set.GetOrAdd(rhs->keys[i]), rhs->values + i);
        }

        /// <summary>The feature list of an output, added empty when the set has none yet.</summary>
        internal FeatureList GetOrAdd(int output) {
            FeatureList list;
            if (!TryGetValue(output, out list)) {
                list = new FeatureList();
                Add(output, list);
            }
            return list;
        }
    }
}
