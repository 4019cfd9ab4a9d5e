/*
 * Describes a string property by name, description, default and a StringType marking plain text, a
 * file path or a folder path.
 */
using System;

namespace AudioBotPlugIns
{

[AttributeUsage(AttributeTargets.Property)]
public sealed class PlugInStringParameter : PlugInParameterAttribute
{
	public readonly string m_defValue;
	public readonly StringType m_stringType;

	public PlugInStringParameter(string name, string description, string def, StringType stringType)
	{
		m_name = name;
		m_description = description;
		m_defValue = def;
		m_stringType = stringType;
	}
};

}
