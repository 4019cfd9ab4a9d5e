/*
 * Translates audio metadata between a List<Metadata> of named text and binary entries and the
 * generic metadata format object that AudioFileInfo exposes, and also flattens a file's metadata
 * into label/value string pairs for display. Writing goes through
 * AudioBotMetaDataToAudioIoMetadata, which maps up to seven standard fields, empties the
 * UserDataText and UserDataBinary lists, refills them from the entry list and then stores the
 * format back. Reading goes through AudioIoMetadataToAudioBotMetaData, which upserts entries into
 * the caller's list by name. The Set, Get and Clear helpers do the per-entry lookups on each side
 * by exact name, using the first match. GetMetadataAsDuple builds display pairs from the generic
 * format and appends broadcast-extension fields when a RIFF format carrying that chunk is present.
 */
namespace AudioBot
{
	using System;
	using System.Text;
	using System.Reflection;
	using System.Collections;
	using System.Collections.Generic;
	
	using cylerel.Io;
	using cylerel.Io.Metadata;
	using static AudioBotPlugIns.AudioFile;

	/// <summary>
	/// Stateless static helpers. Every method works only on the list or format object passed in, so
	/// callers own both sides and must not share them across concurrent calls.
	/// </summary>
	public class AudioMetadataUtils
	{
		/// <summary>
		/// Pushes the caller's entry list into the file's generic metadata and writes it back. The
		/// standard fields are set or cleared first, then the user-data lists are rebuilt from
		/// scratch, and only then is the format stored with SetMetadataUsingGenericMetadataFormat.
		/// The entry list itself is only read here, never changed.
		/// </summary>
		public static void AudioBotMetaDataToAudioIoMetadata(List<Metadata> MetaData, AudioFileInfo audioFileInfo)
        {
            // A null generic format means there is nothing to write to, so the method returns
            // without touching the file or the list.
            AudioFileMetadataFormat metaDataInfo = audioFileInfo.GetMetadataAsGenericMetadataFormat();
            
            if (metaDataInfo == null) return;
            
            // Only properties that the runtime format type actually declares are visited. A format
            // with no Album property leaves any Album entry unused, and properties that match no
            // case below are ignored.
            PropertyInfo[] pis = metaDataInfo.GetType().GetProperties();

            // Both variables are reassigned by the out parameter of every
            // GetAudioBotMetaDataValueText call, so these starting values never reach
            // SetPropertyValue.
            Metadata.UpdateMode updateMode = Metadata.UpdateMode.remove;
            string value = "";
            
            foreach (PropertyInfo pi in pis)
            {
                switch (pi.Name)
                {
                    // In the six text cases, an entry that is absent or flagged remove comes back
                    // as "" with mode remove, so the property is cleared. A list with no Album
                    // entry therefore wipes an Album already in the file, and an entry with Mode
                    // update and Text "Live" sets the property to "Live" with state set.
                    case "Artist":
                        value = AudioMetadataUtils.GetAudioBotMetaDataValueText(MetaData, "Artist", out updateMode);
                        metaDataInfo.SetPropertyValue("Artist", value, (updateMode == Metadata.UpdateMode.remove) ? PropertySetState.cleared : PropertySetState.set);
                        break;
                    case "Title":
                        value = AudioMetadataUtils.GetAudioBotMetaDataValueText(MetaData, "Title", out updateMode);
                        metaDataInfo.SetPropertyValue("Title", value, (updateMode == Metadata.UpdateMode.remove) ? PropertySetState.cleared : PropertySetState.set);
                        break;
                    case "Album":
                        value = AudioMetadataUtils.GetAudioBotMetaDataValueText(MetaData, "Album", out updateMode);
                        metaDataInfo.SetPropertyValue("Album", value, (updateMode == Metadata.UpdateMode.remove) ? PropertySetState.cleared : PropertySetState.set);
                        break;
                    case "Date":
                        value = AudioMetadataUtils.GetAudioBotMetaDataValueText(MetaData, "Date", out updateMode);
                        metaDataInfo.SetPropertyValue("Date", value, (updateMode == Metadata.UpdateMode.remove) ? PropertySetState.cleared : PropertySetState.set);
                        break;
                    case "Comment":
                        value = AudioMetadataUtils.GetAudioBotMetaDataValueText(MetaData, "Comment", out updateMode);
                        metaDataInfo.SetPropertyValue("Comment", value, (updateMode == Metadata.UpdateMode.remove) ? PropertySetState.cleared : PropertySetState.set);
                        break;
                    case "Track":
                        value = AudioMetadataUtils.GetAudioBotMetaDataValueText(MetaData, "Track", out updateMode);
                        metaDataInfo.SetPropertyValue("Track", value, (updateMode == Metadata.UpdateMode.remove) ? PropertySetState.cleared : PropertySetState.set);
                        break;
                    // RootNote is numeric, so it gets its own handling rather than the plain text
                    // path used above.
                    case "RootNote":
                        value = AudioMetadataUtils.GetAudioBotMetaDataValueText(MetaData, "RootNote", out updateMode);
                        // Unlike the text fields, a missing or removed RootNote is never cleared.
                        // The continue moves on to the next property and leaves the file's
                        // existing value in place.
                        if (updateMode == Metadata.UpdateMode.remove) continue;
                        try
                        {
                            // The text is parsed as an unsigned integer. "60" gives 60 and is
                            // stored. "-1", "abc" or "" raise exceptions that the empty catch
                            // swallows, so the property stays unchanged.
                            uint val = Convert.ToUInt32(value);
                            // Because the value is unsigned, only the upper bound filters anything
                            // here. "200" parses but is dropped silently, while "127" is stored.
                            if (val >= 0 && val <= 127) metaDataInfo.SetPropertyValue("RootNote", val, PropertySetState.set);
                        }
                        catch (Exception) {}
                        break;
                }
            }

            // Emptying both user-data lists first makes the file end up holding exactly the user
            // entries in MetaData. An entry flagged remove is then simply not found by the Set
            // helpers, so it is not re-added.
            AudioMetadataUtils.ClearAudioIoMetaDataValueText(metaDataInfo);
            AudioMetadataUtils.ClearAudioIoMetaDataValueBinary(metaDataInfo);
            
            foreach(Metadata m in MetaData)
            {
                // Text and binary entries go to separate lists. An entry of any other Metadata
                // subtype is ignored.
                if (m is MetadataText)
                {
                    MetadataText t = m as MetadataText;
                    // The seven standard names are excluded because they were already written to
                    // dedicated properties above. Without this check, they would also be
                    // duplicated as user text.
                    if (t.Name != "Artist" && t.Name != "Title" && t.Name != "Album" && t.Name != "Date" && t.Name != "Comment" && t.Name != "Track" && t.Name != "RootNote")
                    {
                        AudioMetadataUtils.SetAudioIoMetaDataValueText(metaDataInfo, t);
                    }
                }
                else if (m is MetadataBinary)
                {
                    MetadataBinary b = m as MetadataBinary;
                    // Every binary entry is forwarded regardless of its name. Its Mode decides in
                    // SetAudioIoMetaDataValueBinary whether it is added.
                    AudioMetadataUtils.SetAudioIoMetaDataValueBinary(metaDataInfo, b);
                }
            }

            // This has to be the last step, because all the changes above were made on the local
            // format object.
            audioFileInfo.SetMetadataUsingGenericMetadataFormat(metaDataInfo);
        }

        /// <summary>
        /// Merges metadata read from the file into the caller's list. Existing entries with
        /// matching names are overwritten and set to update, new names are appended, and entries
        /// that the file lacks are left as they are. Nothing is ever removed from the list.
        /// </summary>
        public static void AudioIoMetadataToAudioBotMetaData(AudioFileInfo audioFileInfo, List<Metadata> MetaData)
        {
            // This one variable is passed by ref to every GetPropertyValue call, so each call
            // starts with whatever state the previous call left in it.
            PropertySetState propertySetState = PropertySetState.cleared;
            AudioFileMetadataFormat metaDataInfo = audioFileInfo.GetMetadataAsGenericMetadataFormat();

            // With no generic format, the list is returned untouched.
            if (metaDataInfo == null) return;

            // Each standard field is copied only when the format reports it as set and non-null.
            // Empty strings are then dropped by SetAudioBotMetaDataValueText, so a blank Artist in
            // the file never replaces one already in the list.
            if (metaDataInfo.PropertyExists("Artist"))
            {
                Object val = metaDataInfo.GetPropertyValue("Artist", ref propertySetState);
                if (propertySetState == PropertySetState.set && val != null)
                {
                    SetAudioBotMetaDataValueText(MetaData, "Artist", val.ToString());
                }
            }
            if (metaDataInfo.PropertyExists("Title"))
            {
                Object val = metaDataInfo.GetPropertyValue("Title", ref propertySetState);
                if (propertySetState == PropertySetState.set && val != null)
                {
                    SetAudioBotMetaDataValueText(MetaData, "Title", val.ToString());
                }
            }
            if (metaDataInfo.PropertyExists("Album"))
            {
                Object val = metaDataInfo.GetPropertyValue("Album", ref propertySetState);
                if (propertySetState == PropertySetState.set && val != null)
                {
                    SetAudioBotMetaDataValueText(MetaData, "Album", val.ToString());
                }
            }
            if (metaDataInfo.PropertyExists("Date"))
            {
                Object val = metaDataInfo.GetPropertyValue("Date", ref propertySetState);
                if (propertySetState == PropertySetState.set && val != null)
                {
                    SetAudioBotMetaDataValueText(MetaData, "Date", val.ToString());
                }
            }
            if (metaDataInfo.PropertyExists("Comment"))
            {
                Object val = metaDataInfo.GetPropertyValue("Comment", ref propertySetState);
                if (propertySetState == PropertySetState.set && val != null)
                {
                    SetAudioBotMetaDataValueText(MetaData, "Comment", val.ToString());
                }
            }
            if (metaDataInfo.PropertyExists("Track"))
            {
                Object val = metaDataInfo.GetPropertyValue("Track", ref propertySetState);
                if (propertySetState == PropertySetState.set && val != null)
                {
                    SetAudioBotMetaDataValueText(MetaData, "Track", val.ToString());
                }
            }
            // RootNote is stored as its ToString text, for example 60 becomes "60".
            // AudioBotMetaDataToAudioIoMetadata can then parse it back with Convert.ToUInt32.
            if (metaDataInfo.PropertyExists("RootNote"))
            {
                Object val = metaDataInfo.GetPropertyValue("RootNote", ref propertySetState);
                if (propertySetState == PropertySetState.set && val != null)
                {
                    SetAudioBotMetaDataValueText(MetaData, "RootNote", val.ToString());
                }
            }

            // The user-data lists are read without checking propertySetState. Each item's Name and
            // Data are taken through reflection, so any item type with those properties works.
            if (metaDataInfo.PropertyExists("UserDataBinary"))
            {
                Object val = metaDataInfo.GetPropertyValue("UserDataBinary", ref propertySetState);
                if (val != null)
                {
                    IList ul = val as IList;
                    for(int i = 0; i < ul.Count; i++)
                    {
                        Object ud = ul[i];
                        string name = "";
                        byte[] data = null;

                        PropertyInfo pi = ud.GetType().GetProperty("Name");
                        if (pi != null)
                        {
                            Object nameObj = pi.GetValue(ud, null);
                            if (nameObj != null) name = nameObj.ToString();
                        }
                        
                        pi = ud.GetType().GetProperty("Data");
                        if (pi != null)
                        {
                            Object dataObj = pi.GetValue(ud, null);
                            if (dataObj != null) data = dataObj as byte[];
                        }

                        // An item is kept only when it has a non-empty name and its Data is a
                        // byte[]. Data of any other type becomes null through the as cast, so the
                        // item is skipped.
                        if (name != "" && data != null) SetAudioBotMetaDataValueBinary(MetaData, name, data);
                    }
                }
            }
                
            // User text is processed after the standard fields. A user entry named "Title"
            // therefore overwrites the Title value copied a few steps earlier, because both go
            // through the same name lookup.
            if (metaDataInfo.PropertyExists("UserDataText"))
            {
                Object val = metaDataInfo.GetPropertyValue("UserDataText", ref propertySetState);
                if (val != null)
                {
                    IList ul = val as IList;
                    for(int i = 0; i < ul.Count; i++)
                    {
                        Object ud = ul[i];
                        string name = "";
                        string text = "";

                        
                        PropertyInfo pi = ud.GetType().GetProperty("Name");
                        if (pi != null)
                        {
                            Object nameObj = pi.GetValue(ud, null);
                            if (nameObj != null) name = nameObj.ToString();
                        }
                        
                        pi = ud.GetType().GetProperty("Text");
                        if (pi != null)
                        {
                            Object textObj = pi.GetValue(ud, null);
                            if (textObj != null) text = textObj.ToString();

                        }
                        // Items with an empty name or empty text are skipped, which matches the
                        // guard inside SetAudioBotMetaDataValueText.
                        if (name != "" && text != "") SetAudioBotMetaDataValueText(MetaData, name, text);
                    }
                }
            }

        }

        /// <summary>
        /// Upserts a text entry by name. Only MetadataText entries are searched, so a binary entry
        /// with the same name is neither matched nor replaced.
        /// </summary>
        public static void SetAudioBotMetaDataValueText(List<Metadata> MetaData, string name, string text)
        {
            // An empty name or empty text is a no-op. This helper therefore cannot store an empty
            // value; clearing a field needs an entry whose Mode is remove.
            if (name == "" || text == "") return;
            MetadataText textMetaData = null;
            foreach(Metadata m in MetaData)
            {
                if (m is MetadataText)
                {
                    MetadataText t = m as MetadataText;
                    if (t.Name == name)
                    {
                        textMetaData = t;
                        break;
                    }
                }
            }
            // When no text entry has this name, a new one is appended at the end of the list.
            if (textMetaData == null)
            {
                textMetaData = new MetadataText();
                textMetaData.Name = name;
                MetaData.Add(textMetaData);
            }
            textMetaData.Text = text;
            // Mode is forced to update even when the matched entry was flagged remove, so calling
            // this revives a removed field.
            textMetaData.Mode = Metadata.UpdateMode.update;
        }

        /// <summary>
        /// Looks up a text entry by name and reports through updateMode whether it should be
        /// applied. Only the first MetadataText with that name counts.
        /// </summary>
        public static string GetAudioBotMetaDataValueText(List<Metadata> MetaData, string name, out Metadata.UpdateMode updateMode)
        {
            // Mode starts as remove so that the not-found path reports remove. Callers treat that
            // the same way as an explicit removal.
            updateMode = Metadata.UpdateMode.remove;
            foreach(Metadata m in MetaData)
            {
                if (m is MetadataText)
                {
                    MetadataText t = m as MetadataText;
                    if (t.Name == name)
                    {
                        // A removed entry returns "" even if its Text still holds an old value,
                        // and updateMode stays remove.
                        if (t.Mode == Metadata.UpdateMode.remove) return "";
                        updateMode = Metadata.UpdateMode.update;
                        return t.Text;
                    }
                }
            }
            // No match returns "" with mode remove. An empty string is also the value passed when
            // a standard field is cleared.
            return "";
        }

        /// <summary>
        /// Binary counterpart of SetAudioBotMetaDataValueText. It upserts by name among
        /// MetadataBinary entries only and sets Mode to update.
        /// </summary>
        public static void SetAudioBotMetaDataValueBinary(List<Metadata> MetaData, string name, byte[] data)
        {
            // A null array or empty name does nothing, so this helper never stores a null Data.
            if (name == "" || data == null) return;
            MetadataBinary binaryMetaData = null;
            foreach(Metadata m in MetaData)
            {
                if (m is MetadataBinary)
                {
                    MetadataBinary b = m as MetadataBinary;
                    if (b.Name == name)
                    {
                        binaryMetaData = b;
                        break;
                    }
                }
            }
            if (binaryMetaData == null)
            {
                binaryMetaData = new MetadataBinary();
                binaryMetaData.Name = name;
                MetaData.Add(binaryMetaData);
            }
            binaryMetaData.Data = data;
            binaryMetaData.Mode = Metadata.UpdateMode.update;
        }

        /// <summary>
        /// Applies one text entry to the format's UserDataText list. It removes the first item with
        /// the same name when the entry is flagged remove, and otherwise updates that item or
        /// appends a new one. It does nothing if the property is missing or its value is null.
        /// </summary>
        public static void SetAudioIoMetaDataValueText(AudioFileMetadataFormat genericMetadataFormat, MetadataText metadataText)
        {
            PropertySetState propertySetState = PropertySetState.cleared;
            if (genericMetadataFormat.PropertyExists("UserDataText"))
            {
                object val = genericMetadataFormat.GetPropertyValue("UserDataText", ref propertySetState);
                if (val != null)
                {
                    AudioFileMetadataFormatGeneric.AudioFileMetadataFormatUserDataText userDataText = null;
                    IList ul = val as IList;
                    foreach(object u in ul)
                    {
                        // Items of any other type in the list are skipped, so only
                        // AudioFileMetadataFormatUserDataText items can match.
                        if (u is AudioFileMetadataFormatGeneric.AudioFileMetadataFormatUserDataText)
                        {
                            AudioFileMetadataFormatGeneric.AudioFileMetadataFormatUserDataText t = u as AudioFileMetadataFormatGeneric.AudioFileMetadataFormatUserDataText;
                            if (t.Name == metadataText.Name)
                            {
                                if (metadataText.Mode == Metadata.UpdateMode.remove)
                                {
                                    // Returning right after Remove stops the foreach before it
                                    // advances over the modified list. Continuing would enumerate
                                    // a collection that has just changed, and only the first item
                                    // with a matching name is removed.
                                    ul.Remove(u);
                                    return;
                                }
                                else
                                {
                                    userDataText = t;
                                    break;
                                }
                            }
                        }
                    }
                    // A remove request with no matching item ends here without adding anything.
                    // This is always the case after the Clear helpers have emptied the list.
                    if (metadataText.Mode == Metadata.UpdateMode.remove) return;

                    // Any mode other than remove is treated as an update. A missing item is
                    // created with the entry's name and appended.
                    if (userDataText == null)
                    {
                        userDataText = new AudioFileMetadataFormatGeneric.AudioFileMetadataFormatUserDataText();
                        userDataText.Name = metadataText.Name;
                        ul.Add(userDataText);
                    }
                    
                    userDataText.Text = metadataText.Text;
                }
            }
        }

        /// <summary>
        /// Mirrors SetAudioIoMetaDataValueText for the UserDataBinary list and
        /// AudioFileMetadataFormatUserDataBinary items. It has the same remove, update and append
        /// rules.
        /// </summary>
        public static void SetAudioIoMetaDataValueBinary(AudioFileMetadataFormat genericMetadataFormat, MetadataBinary metadataBinary)
        {
            PropertySetState propertySetState = PropertySetState.cleared;
            if (genericMetadataFormat.PropertyExists("UserDataBinary"))
            {
                object val = genericMetadataFormat.GetPropertyValue("UserDataBinary", ref propertySetState);
                if (val != null)
                {
                    AudioFileMetadataFormatGeneric.AudioFileMetadataFormatUserDataBinary userDataBinary = null;
                    IList ul = val as IList;
                    
                    foreach(object u in ul)
                    {
                        if (u is AudioFileMetadataFormatGeneric.AudioFileMetadataFormatUserDataBinary)
                        {
                            AudioFileMetadataFormatGeneric.AudioFileMetadataFormatUserDataBinary b = u as AudioFileMetadataFormatGeneric.AudioFileMetadataFormatUserDataBinary;
                            if (b.Name == metadataBinary.Name)
                            {
                                if (metadataBinary.Mode == Metadata.UpdateMode.remove)
                                {
                                    // As in the text version, the return directly after Remove
                                    // ends the foreach before it can move on over the changed
                                    // list.
                                    ul.Remove(u);
                                    return;
                                }
                                else
                                {
                                    userDataBinary = b;
                                    break;
                                }
                            }
                        }
                    }
                    if (metadataBinary.Mode == Metadata.UpdateMode.remove) return;

                    if (userDataBinary == null)
                    {
                        userDataBinary = new AudioFileMetadataFormatGeneric.AudioFileMetadataFormatUserDataBinary();
                        userDataBinary.Name = metadataBinary.Name;
                        ul.Add(userDataBinary);
                    }
                    
                    // The item's Data is assigned straight from the entry's Data. No length or
                    // content checks are made.
                    userDataBinary.Data = metadataBinary.Data;
                }
            }
        }

        /// <summary>
        /// Empties the list object returned for UserDataText in place; nothing is assigned back to
        /// the property. If the property is missing or null, nothing happens.
        /// </summary>
        public static void ClearAudioIoMetaDataValueText(AudioFileMetadataFormat genericMetadataFormat)
        {
            PropertySetState propertySetState = PropertySetState.cleared;
            
            if (genericMetadataFormat.PropertyExists("UserDataText"))
            {
                object val = genericMetadataFormat.GetPropertyValue("UserDataText", ref propertySetState);
                if (val != null)
                {
                    IList ul = val as IList;
                    ul.Clear();
                }
            }
        }

        /// <summary>
        /// Same in-place emptying as ClearAudioIoMetaDataValueText, applied to the UserDataBinary
        /// list.
        /// </summary>
        public static void ClearAudioIoMetaDataValueBinary(AudioFileMetadataFormat genericMetadataFormat)
        {
            PropertySetState propertySetState = PropertySetState.cleared;
            if (genericMetadataFormat.PropertyExists("UserDataBinary"))
            {
                object val = genericMetadataFormat.GetPropertyValue("UserDataBinary", ref propertySetState);
                if (val != null)
                {
                    IList ul = val as IList;
                    ul.Clear();
                }
            }
        }

        /// <summary>
        /// Returns display pairs for a file. The generic fields come first, then any
        /// broadcast-extension fields. Keys can repeat, for example a user text named "Description"
        /// alongside the BEXT Description, which is why a list of pairs is used rather than a
        /// dictionary.
        /// </summary>
        public static List<KeyValuePair<string, string>> GetMetadataAsDuple(AudioFileInfo audioFileInfo)
        {
            // get metadata from generic class
            List<KeyValuePair<string, string>> metadataAsDuple = GetGenericMetadataAsDuple(audioFileInfo);

            // see if cylerel.io wave metadata chunks exist
            if (audioFileInfo.Metadata != null && audioFileInfo.Metadata.ContainsMetadataFormat(AudioFileMetadataFormatType.Riff))
            {
                // get metadata format object
                AudioFileMetadataFormatWave metadataFormatWave = (AudioFileMetadataFormatWave)audioFileInfo.Metadata.GetMetadataFormat(AudioFileMetadataFormatType.Riff);

                // add wave metadata to list
                if ((PropertySetState)metadataFormatWave.BroadcastExtension == PropertySetState.set) AppendWaveMetadataAsDuple(metadataFormatWave, metadataAsDuple);
            }

            // send back metadata to caller
            return metadataAsDuple;
        }

        /// <summary>
        /// Appends broadcast-extension chunk fields as readable pairs. Text fields and optional
        /// values are added only when present. Numbers are formatted with their unit appended
        /// without a space.
        /// </summary>
        private static void AppendWaveMetadataAsDuple(AudioFileMetadataFormatWave metadataFormatWave, List<KeyValuePair<string, string>> metadataAsDuple)
        {
            // create encoding object for umid conversion
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();

            // broadcast audio extension metadata
            if ((PropertySetState)metadataFormatWave.BroadcastExtension == PropertySetState.set)
            {
                // get chunk object
                AudioFileMetadataFormatWave.BroadcastExtensionChunk senderBroadcastExtensionChunk = metadataFormatWave.BroadcastExtension;

                // add metadata
                metadataAsDuple.Add(new KeyValuePair<string, string>("BEXT Version", ((short)senderBroadcastExtensionChunk.Version).ToString()));
                // String fields are added only when non-empty, so a blank Originator produces no
                // row at all. BEXT Version, by contrast, is always added once the chunk is set.
                if ((string)senderBroadcastExtensionChunk.Description != "") metadataAsDuple.Add(new KeyValuePair<string, string>("Description", (string)senderBroadcastExtensionChunk.Description));
                if ((string)senderBroadcastExtensionChunk.Originator != "") metadataAsDuple.Add(new KeyValuePair<string, string>("Originator", (string)senderBroadcastExtensionChunk.Originator));
                if ((string)senderBroadcastExtensionChunk.OriginatorReference != "") metadataAsDuple.Add(new KeyValuePair<string, string>("Originator Reference", (string)senderBroadcastExtensionChunk.OriginatorReference));
                if ((string)senderBroadcastExtensionChunk.OriginationDate != "") metadataAsDuple.Add(new KeyValuePair<string, string>("Origination Date", (string)senderBroadcastExtensionChunk.OriginationDate));
                if ((string)senderBroadcastExtensionChunk.OriginationTime != "") metadataAsDuple.Add(new KeyValuePair<string, string>("Origination Time", (string)senderBroadcastExtensionChunk.OriginationTime));

                // The UMID is added only when its set state is set and its text is non-empty after
                // decoding.
                if ((PropertySetState)senderBroadcastExtensionChunk.Umid == PropertySetState.set)
                {
                    // The bytes are decoded as ASCII and trailing NUL characters are trimmed. A
                    // field padded with zero bytes therefore keeps only its leading text, and an
                    // all-zero field becomes "" and is dropped.
                    string umidString = asciiEncoding.GetString((byte[])senderBroadcastExtensionChunk.Umid).TrimEnd('\0');
                    if (umidString != "") metadataAsDuple.Add(new KeyValuePair<string, string>("UMID", umidString));
                }

                // The "n2" format uses the current culture with two decimals and group separators.
                // A set value of -23 yields "-23.00LUFS", and each loudness figure is added only
                // when its own state is set.
                if ((PropertySetState)senderBroadcastExtensionChunk.LoudnessValue == PropertySetState.set) metadataAsDuple.Add(new KeyValuePair<string, string>("Loudness (Integrated)", ((float)senderBroadcastExtensionChunk.LoudnessValue).ToString("n2")+ "LUFS"));
                if ((PropertySetState)senderBroadcastExtensionChunk.LoudnessRange == PropertySetState.set) metadataAsDuple.Add(new KeyValuePair<string, string>("Loudness Range", ((float)senderBroadcastExtensionChunk.LoudnessRange).ToString("n2") + "LU"));
                if ((PropertySetState)senderBroadcastExtensionChunk.MaxTruePeakLevel == PropertySetState.set) metadataAsDuple.Add(new KeyValuePair<string, string>("Max True Peak", ((float)senderBroadcastExtensionChunk.MaxTruePeakLevel).ToString("n2") + "dBTP"));
                if ((PropertySetState)senderBroadcastExtensionChunk.MaxMomentaryLoudness == PropertySetState.set) metadataAsDuple.Add(new KeyValuePair<string, string>("Loudness (Momentary)", ((float)senderBroadcastExtensionChunk.MaxMomentaryLoudness).ToString("n2") + "LUFS"));
                if ((PropertySetState)senderBroadcastExtensionChunk.MaxShortTermLoudness == PropertySetState.set) metadataAsDuple.Add(new KeyValuePair<string, string>("Loudness (Short Term)", ((float)senderBroadcastExtensionChunk.MaxShortTermLoudness).ToString("n2") + "LUFS"));

                // Every coding-history row is expanded. Several rows with the same letter produce
                // several pairs with the same label.
                if ((PropertySetState)senderBroadcastExtensionChunk.CodingHistory == PropertySetState.set)
                {
                    foreach (AudioFileMetadataFormatWave.BroadcastExtensionCodingHistoryRow codeingHistoryRow in (List<AudioFileMetadataFormatWave.BroadcastExtensionCodingHistoryRow>)senderBroadcastExtensionChunk.CodingHistory)
                    {
                        foreach (KeyValuePair<string, string> row in (List<KeyValuePair<string, string>>)codeingHistoryRow.Variables)
                        {
                            // Only the six letters handled below are mapped to labels. Any other
                            // key in a row is dropped without a pair.
                            switch (row.Key)
                            {
                                case "A":
                                    metadataAsDuple.Add(new KeyValuePair<string, string>("Coding Algorithm", row.Value));
                                    break;
                                case "F":
                                    // The value is appended as-is with a unit suffix, so an F
                                    // value of "48000" becomes the pair "Sampling Rate" /
                                    // "48000Hz".
                                    metadataAsDuple.Add(new KeyValuePair<string, string>("Sampling Rate", row.Value + "Hz"));
                                    break;
                                case "B":
                                    metadataAsDuple.Add(new KeyValuePair<string, string>("Bit Rate", row.Value + "Kbps"));
                                    break;
                                case "W":
                                    metadataAsDuple.Add(new KeyValuePair<string, string>("Word Length", row.Value + "bits"));
                                    break;
                                case "M":
                                    metadataAsDuple.Add(new KeyValuePair<string, string>("Mode", row.Value));
                                    break;
                                case "T":
                                    metadataAsDuple.Add(new KeyValuePair<string, string>("Free Text", row.Value));
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds pairs from the generic format: first the standard fields, then markers, regions,
        /// loops, RootNote and the user data, in that order. List items are labelled with their
        /// zero-based index.
        /// </summary>
        private static List<KeyValuePair<string, string>> GetGenericMetadataAsDuple(AudioFileInfo audioFileInfo)
        {
            PropertySetState propertySetState = PropertySetState.cleared;
            
            // A null file is rejected with an exception. A file without metadata instead yields an
            // empty list.
            if (audioFileInfo == null) throw new ArgumentNullException("Utils.GetGenericMetadataAsDuple - audioFileInfo is null");
            
            List<KeyValuePair<string, string>> metadataAsDuple = new List<KeyValuePair<string,string>>();
            
            // No metadata object or no formats means an empty list, and
            // GetMetadataAsGenericMetadataFormat is not called.
            if (audioFileInfo.Metadata == null || audioFileInfo.Metadata.Formats.Count == 0) return metadataAsDuple;
               
            AudioFileMetadataFormat metaDataInfo = audioFileInfo.GetMetadataAsGenericMetadataFormat();
            if (metaDataInfo == null) return metadataAsDuple;
            
            // The standard fields follow the same set-and-non-null rule as
            // AudioIoMetadataToAudioBotMetaData, but empty strings are kept here as pairs with an
            // empty value.
            if (metaDataInfo.PropertyExists("Artist"))
            {
                Object val = metaDataInfo.GetPropertyValue("Artist", ref propertySetState);
                if (propertySetState == PropertySetState.set && val != null)
                {
                    metadataAsDuple.Add(new KeyValuePair<string, string>("Artist", val.ToString()));
                }
            }
            if (metaDataInfo.PropertyExists("Title"))
            {
                Object val = metaDataInfo.GetPropertyValue("Title", ref propertySetState);
                if (propertySetState == PropertySetState.set && val != null)
                {
                    metadataAsDuple.Add(new KeyValuePair<string, string>("Title", val.ToString()));
                }
            }
            if (metaDataInfo.PropertyExists("Album"))
            {
                Object val = metaDataInfo.GetPropertyValue("Album", ref propertySetState);
                if (propertySetState == PropertySetState.set && val != null)
                {
                    metadataAsDuple.Add(new KeyValuePair<string, string>("Album", val.ToString()));
                }
            }
            if (metaDataInfo.PropertyExists("Date"))
            {
                Object val = metaDataInfo.GetPropertyValue("Date", ref propertySetState);
                if (propertySetState == PropertySetState.set && val != null)
                {
                    metadataAsDuple.Add(new KeyValuePair<string, string>("Date", val.ToString()));
                }
            }
            if (metaDataInfo.PropertyExists("Comment"))
            {
                Object val = metaDataInfo.GetPropertyValue("Comment", ref propertySetState);
                if (propertySetState == PropertySetState.set && val != null)
                {
                    metadataAsDuple.Add(new KeyValuePair<string, string>("Comment", val.ToString()));
                }
            }
            if (metaDataInfo.PropertyExists("Track"))
            {
                Object val = metaDataInfo.GetPropertyValue("Track", ref propertySetState);
                if (propertySetState == PropertySetState.set && val != null)
                {
                    metadataAsDuple.Add(new KeyValuePair<string, string>("Track", val.ToString()));
                }
            }
            // Markers, regions and loops are listed without checking propertySetState. Each item's
            // fields are read through reflection, and a field whose property is absent or null
            // simply produces no pair.
            if (metaDataInfo.PropertyExists("Markers"))
            {
                Object val = metaDataInfo.GetPropertyValue("Markers", ref propertySetState);
                if (val != null)
                {
                    IList ul = val as IList;
                    // The index i is zero-based. Two markers give "Marker 0 Name", "Marker 0
                    // Offset", "Marker 1 Name" and "Marker 1 Offset".
                    for(int i = 0; i < ul.Count; i++)
                    {
                        Object ud = ul[i];

                        PropertyInfo pi = ud.GetType().GetProperty("Name");
                        if (pi != null)
                        {
                            Object nameObj = pi.GetValue(ud, null);
                            if (nameObj != null) metadataAsDuple.Add(new KeyValuePair<string, string>("Marker " + i.ToString() + " Name", nameObj.ToString()));
                        }

                        pi = ud.GetType().GetProperty("Offset");
                        if (pi != null)
                        {
                            Object offsetObj = pi.GetValue(ud, null);
                            if (offsetObj != null) metadataAsDuple.Add(new KeyValuePair<string, string>("Marker " + i.ToString() + " Offset", offsetObj.ToString()));
                        }
                    }
                }
            }
            // Each region can contribute up to three pairs: its text, start offset and end offset,
            // labelled by region index.
            if (metaDataInfo.PropertyExists("Regions"))
            {
                Object val = metaDataInfo.GetPropertyValue("Regions", ref propertySetState);
                if (val != null)
                {
                    IList ul = val as IList;
                    for(int i = 0; i < ul.Count; i++)
                    {
                        Object ud = ul[i];

                        PropertyInfo pi = ud.GetType().GetProperty("Text");
                        if (pi != null)
                        {
                            Object textObj = pi.GetValue(ud, null);
                            if (textObj != null) metadataAsDuple.Add(new KeyValuePair<string, string>("Region " + i.ToString() + " Text", textObj.ToString()));
                        }

                        pi = ud.GetType().GetProperty("StartOffset");
                        if (pi != null)
                        {
                            Object offsetObj = pi.GetValue(ud, null);
                            if (offsetObj != null) metadataAsDuple.Add(new KeyValuePair<string, string>("Region " + i.ToString() + " Start Offset", offsetObj.ToString()));
                        }

                        pi = ud.GetType().GetProperty("EndOffset");
                        if (pi != null)
                        {
                            Object offsetObj = pi.GetValue(ud, null);
                            if (offsetObj != null) metadataAsDuple.Add(new KeyValuePair<string, string>("Region " + i.ToString() + " End Offset", offsetObj.ToString()));
                        }
                    }
                }
            }
            // Each loop can contribute up to four pairs. Mode and LoopType values are shown
            // through ToString, so an enum appears by its member name.
            if (metaDataInfo.PropertyExists("Loops"))
            {
                Object val = metaDataInfo.GetPropertyValue("Loops", ref propertySetState);
                if (val != null)
                {
                    IList ul = val as IList;
                    for(int i = 0; i < ul.Count; i++)
                    {
                        Object ud = ul[i];

                        PropertyInfo pi = ud.GetType().GetProperty("StartOffset");
                        if (pi != null)
                        {
                            Object offsetObj = pi.GetValue(ud, null);
                            if (offsetObj != null) metadataAsDuple.Add(new KeyValuePair<string, string>("Loop " + i.ToString() + " Start Offset", offsetObj.ToString()));
                        }

                        pi = ud.GetType().GetProperty("EndOffset");
                        if (pi != null)
                        {
                            Object offsetObj = pi.GetValue(ud, null);
                            if (offsetObj != null) metadataAsDuple.Add(new KeyValuePair<string, string>("Loop " + i.ToString() + " End Offset", offsetObj.ToString()));
                        }
                        
                        pi = ud.GetType().GetProperty("Mode");
                        if (pi != null)
                        {
                            Object modeObj = pi.GetValue(ud, null);
                            if (modeObj != null) metadataAsDuple.Add(new KeyValuePair<string, string>("Loop " + i.ToString() + " Mode", modeObj.ToString()));
                        }

                        // The LoopType property is reported under the shorter label "Loop i Type".
                        pi = ud.GetType().GetProperty("LoopType");
                        if (pi != null)
                        {
                            Object typeObj = pi.GetValue(ud, null);
                            if (typeObj != null) metadataAsDuple.Add(new KeyValuePair<string, string>("Loop " + i.ToString() + " Type", typeObj.ToString()));
                        }
                    }
                }
            }
            // RootNote comes after the list-valued properties, so it appears later in the output
            // than the other standard fields.
            if (metaDataInfo.PropertyExists("RootNote"))
            {
                Object val = metaDataInfo.GetPropertyValue("RootNote", ref propertySetState);
                if (propertySetState == PropertySetState.set && val != null)
                {
                    metadataAsDuple.Add(new KeyValuePair<string, string>("RootNote", val.ToString()));
                }
            }
            // Binary user data is summarised by name and byte count only; the bytes themselves are
            // never put into a string.
            if (metaDataInfo.PropertyExists("UserDataBinary"))
            {
                Object val = metaDataInfo.GetPropertyValue("UserDataBinary", ref propertySetState);
                if (val != null)
                {
                    IList ul = val as IList;
                    for(int i = 0; i < ul.Count; i++)
                    {
                        Object ud = ul[i];

                        PropertyInfo pi = ud.GetType().GetProperty("Name");
                        if (pi != null)
                        {
                            Object nameObj = pi.GetValue(ud, null);
                            if (nameObj != null) metadataAsDuple.Add(new KeyValuePair<string, string>("Binary User Data " + i.ToString() + " Name", nameObj.ToString()));
                        }
                        
                        pi = ud.GetType().GetProperty("Data");
                        if (pi != null)
                        {
                            Object dataObj = pi.GetValue(ud, null);
                            if (dataObj != null) {
                                byte[] data = dataObj as byte[];
                                // The length is reported as a decimal count, so a 16-byte block
                                // becomes "16".
                                metadataAsDuple.Add(new KeyValuePair<string, string>("Binary User Data " + i.ToString() + " Length", data.Length.ToString()));
                            }
                        }
                    }
                }
            }
                
            // Each user text item is added with its own name as the key, even when the name or the
            // text is empty. This differs from AudioIoMetadataToAudioBotMetaData, which skips such
            // items.
            if (metaDataInfo.PropertyExists("UserDataText"))
            {
                Object val = metaDataInfo.GetPropertyValue("UserDataText", ref propertySetState);
                if (val != null)
                {
                    IList ul = val as IList;
                    for(int i = 0; i < ul.Count; i++)
                    {
                        string name = "";
                        string text = "";

                        Object ud = ul[i];

                        PropertyInfo pi = ud.GetType().GetProperty("Name");
                        if (pi != null)
                        {
                            Object nameObj = pi.GetValue(ud, null);
                            if (nameObj != null) name = nameObj.ToString();
                        }
                        
                        pi = ud.GetType().GetProperty("Text");
                        if (pi != null)
                        {
                            Object textObj = pi.GetValue(ud, null);
                            if (textObj != null) text = textObj.ToString();

                        }
                        // A user item named "Artist" will sit next to the standard Artist pair,
                        // because the list does not check keys for duplicates.
                        metadataAsDuple.Add(new KeyValuePair<string, string>(name, text));
                    }
                }
            }
            // The list is returned in the order its pairs were added; GetMetadataAsDuple then
            // appends the wave pairs after them.
            return metadataAsDuple;
        }
    }
}
