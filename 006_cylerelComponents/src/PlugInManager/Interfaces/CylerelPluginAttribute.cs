/*
 * Marks a class as a plug-in of the given PlugInType, which Type reads back.
 */
using System;

namespace cylerel.Components.PlugInManager.Interfaces
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CylerelPluginAttribute : Attribute
	{
		private PlugInType m_type;
		public CylerelPluginAttribute(PlugInType type)
		{
			m_type = type;
		}
		public PlugInType Type { get { return m_type; } }
	}
}
