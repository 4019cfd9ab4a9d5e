using System;
using System.Xml;

namespace cylerel.WaveSpotting
{
    /// <summary>
    /// Where an editor places spotted files. Written as one WaveSpotter element named after the
    /// target; Read is handed every WaveSpotter element and takes only its own.
    /// </summary>
    public abstract class Options
    {
        public enum DestinationTrackOption { Current, New }
        public enum DestinationPositionOption { Current, ProjectStart }

        public DestinationTrackOption DestinationTrack { get; set; }
        public DestinationPositionOption DestinationPosition { get; set; }
        /// <summary>
        /// Places each file after the previous one instead of all at the same position.
        /// </summary>
        public bool IncrementPositionForSubsequentSpots { get; set; }

        protected abstract string Name { get; }

        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("WaveSpotter");
            writer.WriteAttributeString("Name", Name);
            writer.WriteElementString("DestinationTrack", DestinationTrack.ToString());
            writer.WriteElementString("DestinationPosition", DestinationPosition.ToString());
            writer.WriteElementString("IncrementPositionForSubsequentSpots", IncrementPositionForSubsequentSpots.ToString());
            writer.WriteEndElement();   // WaveSpotter
        }

        public void Read(XmlNode node)
        {
            XmlAttribute name = node.Attributes["Name"];
            if (name == null || name.Value != Name)
            {
                return;
            }
            DestinationTrack = (DestinationTrackOption)Enum.Parse(typeof(DestinationTrackOption), node["DestinationTrack"].InnerText);
            DestinationPosition = (DestinationPositionOption)Enum.Parse(typeof(DestinationPositionOption), node["DestinationPosition"].InnerText);
            IncrementPositionForSubsequentSpots = Convert.ToBoolean(node["IncrementPositionForSubsequentSpots"].InnerText);
        }
    }

    public class GenericOptions : Options { protected override string Name { get { return "Generic"; } } }
    public class ReaperOptions : Options { protected override string Name { get { return "Reaper"; } } }
    public class ProToolsOptions : Options { protected override string Name { get { return "ProTools"; } } }
    public class CubaseOptions : Options { protected override string Name { get { return "Cubase"; } } }
    public class NuendoOptions : Options { protected override string Name { get { return "Nuendo"; } } }
}
