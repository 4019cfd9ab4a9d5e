/*
 * Tags a class with a PlugInType, stored once and read back through Type.
 */
using System;

namespace AudioBotPlugIns
{

[AttributeUsage(AttributeTargets.Class)]
public sealed class AudioBotPluginAttribute : Attribute
{
	PlugInType m_type;

	public AudioBotPluginAttribute(PlugInType type)
	{
		m_type = type;
	}

	public PlugInType Type
	{
		get { return m_type; }
	}
};

}
