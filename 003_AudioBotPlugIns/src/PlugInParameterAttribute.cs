/*
 * Shared base holding the name and description each parameter attribute sets.
 */
using System;

namespace AudioBotPlugIns
{

[AttributeUsage(AttributeTargets.Property)]
public abstract class PlugInParameterAttribute : Attribute
{
	public string m_name;
	public string m_description;
};

}
