using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace cylerel.Components.PreferencesManager
{
    /// <summary>
    /// The preferences of one object: every property of it that carries the Preference attribute
    /// is saved to, and loaded from, an XML file.
    /// </summary>
    public class PreferencesGroup
    {
        private object m_target;
        private string m_filePath;

        public object Target { get { return m_target; } }
        public string FilePath { get { return m_filePath; } set { m_filePath = value; } }

        public PreferencesGroup(object target, string filePath)
        {
            m_target = target;
            m_filePath = filePath;
        }

        /// <summary>
        /// Sets each preference property found in the file; properties missing from it, or a
        /// missing file, keep their current (default) values.
        /// </summary>
        public void Load()
        {
            if (!System.IO.File.Exists(m_filePath))
                return;

            XmlDocument doc = new XmlDocument();
            doc.Load(m_filePath);

            foreach (PropertyInfo property in m_target.GetType().GetProperties())
            {
                Preference preference = (Preference)Attribute.GetCustomAttribute(property, typeof(Preference));
                if (preference == null || !property.CanWrite)
                    continue;

                XmlElement node = (XmlElement)doc.SelectSingleNode("/Preferences/Preference[@name='" + property.Name + "']");
                if (node != null)
                    property.SetValue(m_target, FromText(node.InnerText, preference.m_type, property.PropertyType), null);
            }
        }

        /// <summary>
        /// Writes every preference property of the object to the file.
        /// </summary>
        public void Save()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(m_filePath, settings))
            {
                writer.WriteStartElement("Preferences");
                foreach (PropertyInfo property in m_target.GetType().GetProperties())
                {
                    Preference preference = (Preference)Attribute.GetCustomAttribute(property, typeof(Preference));
                    if (preference == null || !property.CanRead)
                        continue;

                    writer.WriteStartElement("Preference");
                    writer.WriteAttributeString("name", property.Name);
                    writer.WriteAttributeString("type", preference.m_type.ToString());
                    writer.WriteString(ToText(property.GetValue(m_target, null), preference.m_type));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        private static string ToText(object value, PreferenceType type)
        {
            switch (type)
            {
                case PreferenceType.Color:
                    return ((Color)value).ToArgb().ToString(CultureInfo.InvariantCulture);
                case PreferenceType.Float:
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
            }
        }

        private static object FromText(string text, PreferenceType type, Type propertyType)
        {
            switch (type)
            {
                case PreferenceType.Color:
                    return Color.FromArgb(int.Parse(text, CultureInfo.InvariantCulture));
                case PreferenceType.Float:
                    return Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), propertyType, CultureInfo.InvariantCulture);
                case PreferenceType.Integer:
                    return Convert.ChangeType(long.Parse(text, CultureInfo.InvariantCulture), propertyType, CultureInfo.InvariantCulture);
                case PreferenceType.Bool:
                    return bool.Parse(text);
                default:
                    return text;
            }
        }
    }
}
