/*
 * Gives a numeric property its name, description, unit, default and min-max range, plus an integer
 * flag that is false unless given; nothing here checks the default against the range.
 */
using System;

namespace AudioBotPlugIns
{

// Property of a plugin
[AttributeUsage(AttributeTargets.Property)]
public class PlugInNumberParameter : PlugInParameterAttribute
{
	public readonly string m_unit;
	public readonly float m_defValue;
	public readonly float m_minValue;
	public readonly float m_maxValue;
	public readonly bool m_bInteger;

	public PlugInNumberParameter(string name, string description, string unit, float def, float min, float max, bool bInteger = false)
	{
		m_name = name;
		m_description = description;
		m_unit = unit;
		m_defValue = def;
		m_minValue = min;
		m_maxValue = max;
		m_bInteger = bInteger;
	}
};

}
