/*
 * Kinds of values that a stored preference can have.
 */
using System;

namespace cylerel.Components.PreferencesManager {
	public enum PreferenceType { String, Integer, Float, Color, Bool };
}
