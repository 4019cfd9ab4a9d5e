/*
 * Describes an enum-like plug-in property: its name, description, unit, a short default and the
 * names of its values, all fixed at construction.
 */
using System;

namespace AudioBotPlugIns
{

[AttributeUsage(AttributeTargets.Property)]
public sealed class PlugInEnumParameter : PlugInParameterAttribute
{
	public readonly string m_unit;
	public readonly short m_defValue;
	public readonly string[] m_valueNames;

	public PlugInEnumParameter(string name, string description, string unit, short def, string[] valueNames)
	{
		m_name = name;
		m_description = description;
		m_unit = unit;
		m_defValue = def;
		m_valueNames = valueNames;
	}
};

}
