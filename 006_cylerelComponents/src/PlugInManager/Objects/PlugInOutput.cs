/*
 * Base for a plug-in's set of outputs. Each output is a property tagged with a PlugInOutput
 * attribute that gives its name, description, type, unit, rate and sample count. The set carries
 * one event slot per output, which the analyzer fills with its handler. It also offers a shallow
 * Clone for snapshotting values and can write each tagged property's value to XML.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

namespace cylerel.Components.PlugInManager.Objects
{
	public abstract class PlugInOutputs : PlugInItem<PlugInOutput>
	{
		public PlugInOutputs()
		{
			// Field initializers run before this body, so m_outputEvents already exists here. One
			// null slot per output lets callers assign OutputEvents[j] by index.
			for (int i = 0; i < this.Count; i++)
			{
				m_outputEvents.Add(null);
			}
		}


		public object Clone()
		{
			// MemberwiseClone copies fields shallowly, so the clone shares the same m_outputEvents
			// list.
			return this.MemberwiseClone();
		}


		public delegate void OutputEvent(object sender, OutputEventArgs args);
		public class OutputEventArgs
		{
			public enum OutputEventType
			{
				NewOutputValue,
				Error
			};

			private string m_name;
			public string OutputName { get { return m_name; } set { m_name = value; } }

			private uint m_index;
			public uint OutputIndex { get { return m_index; } set { m_index = value; } }

			private OutputEventType m_type;
			public OutputEventType EventType { get { return m_type; } set { m_type = value; } }

			private string m_errorMessage;
			public string ErrorMessage { get { return m_errorMessage; } set { m_errorMessage = value; } }

			public OutputEventArgs(string name, uint index, OutputEventType type, string errorMessage)
			{
				m_name = name;
				m_index = index;
				m_type = type;
				m_errorMessage = errorMessage;
			}
		}

		private List<OutputEvent> m_outputEvents = new List<OutputEvent>();
		public List<OutputEvent> OutputEvents { get { return m_outputEvents; } set { m_outputEvents = value; } }

		public void Write(ref XmlTextWriter writer)
		{
			writer.WriteStartElement("ouputs");

			Type type = this.GetType();
			// Reflects over the runtime type's public properties. Each property carrying a
			// PlugInOutput attribute becomes an output element with its name and its ToString
			// value.
			PropertyInfo[] propertyInfo = type.GetProperties();
			foreach (PropertyInfo property in propertyInfo)
			{
				object[] descriptors = property.GetCustomAttributes(false);
				foreach (object descriptor in descriptors)
				{
					if (descriptor.GetType() == typeof(PlugInOutput))
					{
						writer.WriteStartElement("output");
						writer.WriteAttributeString("name", property.Name);
						writer.WriteAttributeString("value", property.GetValue(this, null).ToString());
						writer.WriteEndElement();
					}
				}
			}

			writer.WriteEndElement();
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class PlugInOutput : Attribute
	{
		public readonly string m_name;
		public readonly string m_description;
		public readonly OutputType m_type;
		public readonly string m_unit;
		public readonly OutputRate m_rate;
		public readonly uint m_perSamples;

		public PlugInOutput(string name, string description, OutputType type, string unit, OutputRate rate, uint perSamples)
		{
			m_name = name;
			m_description = description;
			m_type = type;
			m_unit = unit;
			m_rate = rate;
			m_perSamples = perSamples;
		}
	}
}
