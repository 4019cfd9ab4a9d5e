using System;
using System.Runtime.InteropServices;

namespace cylerel.PluginHost.Vamp.std {
    /// <summary>
    /// Native vector of features: a range [first, last) of GCHandle pointers, each to a Feature.
    /// </summary>
    internal unsafe struct eb {
        public IntPtr* first;
        public IntPtr* last;
    }

    /// <summary>
    /// Native map from output index to feature vector: count keys and their vectors, side by side.
    /// </summary>
    internal unsafe struct cv {
        public int* keys;
        public eb* values;
        public int count;
    }
}

namespace cylerel.PluginHost.Vamp {
    public partial class FeatureList {
        internal static unsafe void Append(FeatureList list, std.eb* rhs) {
            for (IntPtr* p = rhs->first; p < rhs->last; p++) {
                list.Add((Feature)GCHandle.FromIntPtr(*p).Target);
            }
        }
    }

    public partial class FeatureSet {
        internal static unsafe void Append(FeatureSet set, std.cv* rhs) {
            for (int i = 0; i < rhs->count; i++) {
                FeatureList list;
                if (!set.TryGetValue(rhs->keys[i], out list)) {
                    list = new FeatureList();
                    set.Add(rhs->keys[i], list);
                }
                FeatureList.Append(list, rhs->values + i);
            }
        }
    }
}
