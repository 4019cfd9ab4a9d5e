/*
 * Holds the settings and descriptive data that a plugin host exchanges with its callers, and keeps
 * some of that data in XML. PluginEffectChainParams carries block, rate, channel and silence
 * settings, and HostParams bundles one default instance of it with three delegates and a cache
 * path. PluginInfo describes one plugin and owns two lists: PluginInfoParamDesc entries, each
 * optionally holding one PluginInfoParamDescEx, and PluginInfoShellInfo entries. Save and Load
 * walk down this tree, and each level creates or reads its own element under a parent element from
 * the same XmlDocument. Each Load and Save returns true or throws; failures inside their try
 * blocks are written to debug output and rethrown wrapped in a System.Exception.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;


namespace cylerel.VstHost {



    /// <summary>
    /// Effect chain settings. The constructor sets 512 for the block size, 44100 for the sample
    /// rate, two channels and a -60 dB silence threshold, and only the threshold setter checks its
    /// input.
    /// </summary>
    public class PluginEffectChainParams : IDisposable
    {

        public PluginEffectChainParams()
        {
            m_audioBlockSize = 512;
            m_sampleRate = 44100.0f;
            m_numChannels = 2;
            // The default lies inside the -120 to 0 range that the SilenceThresholdInDb setter
            // enforces. Writing the field directly here bypasses that clamp, so any default placed
            // here must already be in range.
            m_silenceThresholdInDb = -60.0f;
        }




        // properties
        public uint AudioBlockSize
        {
            get { return m_audioBlockSize; }
            // No range check is made, so a block size of 0 is stored as given.
            set { m_audioBlockSize = value; }
        }

        public float SampleRate
        {
            get { return m_sampleRate; }
            set { m_sampleRate = value; }
        }

        public uint NumChannels
        {
            get { return m_numChannels; }
            set { m_numChannels = value; }
        }

        public float SilenceThresholdInDb
        {
            get { return m_silenceThresholdInDb; }
            set
            {
                // Clamps the value into [-120, 0]. For example, 6 is stored as 0, -150 is stored
                // as -120, and -45.5 is stored unchanged.
                float d = value;
                // clamp to defined range.
                if( d > 0.0f)
                {
                    m_silenceThresholdInDb = 0.0f;
                }
                else if( d < -120.0f)
                {
                    m_silenceThresholdInDb = -120.0f;
                }
                else
                {
                    m_silenceThresholdInDb = value; 
                }
            }
        }

        // IDispsosable
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches are empty, so neither call path releases anything. A derived class can
            // override this method to add cleanup for either case.
            if (disposing)
            {
                // called via myClass.Dispose(). 
                // OK to use any private object references
            }
            else
            {
                // called via finalizer.
                // only use class's own private unmanged resources here.
                // Do not reference to other objects, as they may not exist anymore.
            }
        }
        public void Dispose()
        {
            // Runs the disposing path first, then tells the garbage collector not to call a
            // finalizer for this object, because cleanup has already run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // member vars
        private uint m_audioBlockSize;
        /// <summary>
        /// Backing fields. Only the silence threshold has its value limited, and only when it is
        /// assigned through its property.
        /// </summary>
        private float m_sampleRate;
        private uint m_numChannels;
        private float m_silenceThresholdInDb;

    }




    /// <summary>
    /// Host-wide settings: a default PluginEffectChainParams instance, three callback delegates and
    /// a cache path string. All of them are set through plain properties that do no validation.
    /// </summary>
    public class HostParams : IDisposable
    {

        public HostParams()
        {
            // Each HostParams creates its own default chain settings object. The setter below
            // replaces the reference, so an earlier instance held elsewhere no longer affects this
            // one.
            m_defaultEffectChainParams = new PluginEffectChainParams();
            // The delegates start as null, so code that invokes them must check for null until a
            // caller assigns them.
            m_displayFileOpenDelegate = null;
            m_displayFileSaveDelegate = null;
            m_logMessageDelegate = null;
            // The cache path starts as an empty string rather than null.
            m_pluginEffectsCachePath = "";
        }




        // properties
        public PluginEffectChainParams DefaultEffectChainParams
        {
            get { return m_defaultEffectChainParams; }
            // Stores the reference it is given, which may be null; no copy of the object is made.
            set { m_defaultEffectChainParams = value; }
        }

        public DisplayFileOpen DisplayFileOpenDelegate
        {
            get { return m_displayFileOpenDelegate; }
            set { m_displayFileOpenDelegate = value; }
        }

        public DisplayFileSave DisplayFileSaveDelegate
        {
            get { return m_displayFileSaveDelegate; }
            set { m_displayFileSaveDelegate = value; }
        }

        public TextFeedbackHandler LogMessageDelegate
        {
            get { return m_logMessageDelegate; }
            set { m_logMessageDelegate = value; }
        }

        public string PluginEffectsCachePath
        {
            get { return m_pluginEffectsCachePath; }
            set { m_pluginEffectsCachePath = value; }
        }


        // IDispsosable
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Same empty dispose pattern as PluginEffectChainParams: neither branch does any work.
            if (disposing)
            {
                // called via myClass.Dispose(). 
                // OK to use any private object references
            }
            else
            {
                // called via finalizer.
                // only use class's own private unmanged resources here.
                // Do not reference to other objects, as they may not exist anymore.
            }
        }
        public void Dispose()
        {
            // Runs the disposing path, then suppresses finalization for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // member vars
        private PluginEffectChainParams m_defaultEffectChainParams;
        private DisplayFileOpen m_displayFileOpenDelegate;
        private DisplayFileSave m_displayFileSaveDelegate;
        private TextFeedbackHandler m_logMessageDelegate;
        private string m_pluginEffectsCachePath;
    }




    /// <summary>
    /// One entry in a shell plugin's list of sub-plugins, holding a name and an integer id. It is
    /// read from and written to a PluginInfoShellInfo XML element.
    /// </summary>
    public class PluginInfoShellInfo : IDisposable
    {

        /// <summary>
        /// Leaves m_name null and m_id 0 until they are set or loaded.
        /// </summary>
        public PluginInfoShellInfo()
        {
        }




        // properties
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        // serialization
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Load( XmlElement element )
        {
            // A null element throws ArgumentNullException before the try block, so this exception
            // reaches the caller unwrapped.
            if (element == null)
            {
                throw new ArgumentNullException("PluginInfoShellInfo::Save - element is null");
            }

            bool result = false;
            
            try
            {
                // The element name must match exactly what Save writes, or loading stops here.
                if (element.Name != "PluginInfoShellInfo") 
                {
                    throw new System.Exception("PluginInfoShellInfo::Load - element was not named PluginInfo");
                }

                string attrVal;
                
                // check version
                attrVal = element.GetAttribute("version");
                // XmlElement.GetAttribute returns an empty string when the attribute is absent, so
                // this test rejects both a missing value and an empty one.
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoShellInfo::Load - no version attribute found");
                }
                // The version must be a non-negative integer no greater than 1. Text such as "abc"
                // throws FormatException and "-1" throws OverflowException from Convert.ToUInt32;
                // the catch below wraps both.
                if (Convert.ToUInt32(attrVal) > 1u)
                {
                    throw new System.Exception("PluginInfoShellInfo::Load - xml version is too great");
                }

                // name
                attrVal = element.GetAttribute("name");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoShellInfo::Load - no name attribute found");
                }
                m_name = attrVal;

                // id
                attrVal = element.GetAttribute("id");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoShellInfo::Load - no id attribute found");
                }
                // The id is parsed as a signed 32-bit integer, so negative ids written by Save
                // load back. Text outside the int range throws OverflowException.
                m_id = Convert.ToInt32(attrVal);

                result = true;
            }
            catch (System.Exception e)
            {
                // Logs the message to debug output, then rethrows it wrapped so the caller sees
                // the original exception as InnerException. As a result, Load never returns false.
                System.Diagnostics.Debug.WriteLine("PluginInfoShellInfo::Load - " + e.Message);
                throw new System.Exception("Exception - PluginInfoShellInfo::Load", e);
            }

            // Reached only on success, so the value returned here is always true.
            return result;
        }

        /// <summary>
        /// Writes version 1, the name and the id as attributes of a new PluginInfoShellInfo
        /// element, then appends that element to parentElement.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Save(XmlDocument xml, XmlElement parentElement)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("PluginInfoShellInfo::Save - xml is null");
            }
            if (parentElement == null)
            {
                throw new ArgumentNullException("PluginInfoShellInfo::Save - parentElement is null");
            }
            
            XmlElement element;
            bool result = false;           

            try
            {
                // The element is created by the given document, so parentElement must belong to
                // that same document. Otherwise AppendChild throws, and the catch wraps the
                // exception.
                element = xml.CreateElement("PluginInfoShellInfo");

                element.SetAttribute("version", "1");
                
                element.SetAttribute("name", m_name);

                element.SetAttribute("id", m_id.ToString());
                
                // Appending comes last, so a failure in any earlier step leaves parentElement
                // unchanged.
                parentElement.AppendChild(element);

                result = true;                
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Debug.WriteLine("PluginInfoShellInfo::Save - " + e.Message);
                throw new System.Exception("Exception - PluginInfoShellInfo::Save", e);
            }

            return result;
        }

        // IDispsosable
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Empty in both branches, as in the other classes here.
            if (disposing)
            {
                // called via myClass.Dispose(). 
                // OK to use any private object references
            }
            else
            {
                // called via finalizer.
                // only use class's own private unmanged resources here.
                // Do not reference to other objects, as they may not exist anymore.
            }
        }
        public void Dispose()
        {
            // Runs the disposing path, then suppresses finalization for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // member vars
        private string m_name;
        private int m_id;

    }



    /// <summary>
    /// Extra numeric and category details about one plugin parameter, kept in a PluginInfoParamEx
    /// element. The element name differs from the class name, and PluginInfoParamDesc searches for
    /// that same tag.
    /// </summary>
    public class PluginInfoParamDescEx : IDisposable
    {

        /// <summary>
        /// All numbers start at zero and the label starts as an empty string, not null, so Save can
        /// write every attribute of a new instance.
        /// </summary>
        public PluginInfoParamDescEx()
        {
            m_stepFloat = 0.0f;
            m_smallStepFloat = 0.0f;
            m_largeStepFloat = 0.0f;
            m_flags = 0;
            m_minInteger = 0;
            m_maxInteger = 0;
            m_stepInteger = 0;
            m_largeStepInteger = 0;
            m_displayIndex = 0;
            m_category = 0;
            m_numParamsInCategory = 0;
            m_categoryLabel = "";
        }


        // properties
        public float StepFloat
        {
            get { return m_stepFloat; }
            set { m_stepFloat = value; }
        }

        public float SmallStepFloat
        {
            get { return m_smallStepFloat; }
            set { m_smallStepFloat = value; }
        }

        public float LargeStepFloat
        {
            get { return m_largeStepFloat; }
            set { m_largeStepFloat = value; }
        }

        public int Flags
        {
            get { return m_flags; }
            set { m_flags = value; }
        }

        public int MinInteger
        {
            get { return m_minInteger; }
            set { m_minInteger = value; }
        }

        public int MaxInteger
        {
            get { return m_maxInteger; }
            set { m_maxInteger = value; }
        }

        public int StepInteger
        {
            get { return m_stepInteger; }
            set { m_stepInteger = value; }
        }

        public int LargeStepInteger
        {
            get { return m_largeStepInteger; }
            set { m_largeStepInteger = value; }
        }

        public uint DisplayIndex
        {
            get { return m_displayIndex; }
            set { m_displayIndex = value; }
        }

        public int Category
        {
            get { return m_category; }
            set { m_category = value; }
        }

        public uint NumParamsInCategory
        {
            get { return m_numParamsInCategory; }
            set { m_numParamsInCategory = value; }
        }

        public string CategoryLabel
        {
            get { return m_categoryLabel; }
            set { m_categoryLabel = value; }
        }

        // serialization
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Load( XmlElement element )
        {
            // Thrown before the try block, so a null element reaches the caller as an unwrapped
            // ArgumentNullException.
            if (element == null)
            {
                throw new ArgumentNullException("PluginInfoParamDescEx::Save - element is null");
            }

            bool result = false;
            
            try
            {
                // Expects the tag PluginInfoParamEx, matching what Save creates.
                if (element.Name != "PluginInfoParamEx") 
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - element was not named PluginInfo");
                }

                string attrVal;
                
                // check version
                attrVal = element.GetAttribute("version");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - no version attribute found");
                }
                // Only versions 0 and 1 are accepted; non-numeric or negative text throws from
                // Convert.ToUInt32 and is wrapped below.
                if (Convert.ToUInt32(attrVal) > 1u)
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - xml version is too great");
                }

                // stepFloat
                attrVal = element.GetAttribute("stepFloat");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - no stepFloat attribute found");
                }
                // Convert.ToSingle parses with the current culture, the same culture that
                // float.ToString uses in Save. The decimal separator expected in the file
                // therefore follows the culture in effect.
                m_stepFloat = Convert.ToSingle(attrVal);
                
                // smallStepFloat
                attrVal = element.GetAttribute("smallStepFloat");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - no smallStepFloat attribute found");
                }
                m_smallStepFloat = Convert.ToSingle(attrVal);
                
                // largeStepFloat
                attrVal = element.GetAttribute("largeStepFloat");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - no largeStepFloat attribute found");
                }
                m_largeStepFloat = Convert.ToSingle(attrVal);
                
                // flags
                attrVal = element.GetAttribute("flags");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - no flags attribute found");
                }
                // Flags is read as unsigned and then cast to int. Text above int.MaxValue wraps,
                // so "3000000000" becomes -1294967296, while text with a minus sign throws
                // OverflowException.
                m_flags = (int) Convert.ToUInt32(attrVal);

                // minInteger
                attrVal = element.GetAttribute("minInteger");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - no minInteger attribute found");
                }
                // Min and max are read as signed integers, so either may be negative.
                m_minInteger = Convert.ToInt32(attrVal);

                // maxInteger
                attrVal = element.GetAttribute("maxInteger");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - no maxInteger attribute found");
                }
                m_maxInteger = Convert.ToInt32(attrVal);

                // stepInteger
                attrVal = element.GetAttribute("stepInteger");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - no stepInteger attribute found");
                }
                // Both step integers use the same unsigned read and cast to int as flags.
                m_stepInteger = (int) Convert.ToUInt32(attrVal);

                // largeStepInteger
                attrVal = element.GetAttribute("largeStepInteger");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - no largeStepInteger attribute found");
                }
                m_largeStepInteger = (int) Convert.ToUInt32(attrVal);

                // displayIndex    
                attrVal = element.GetAttribute("displayIndex");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - no displayIndex attribute found");
                }
                // The display index and the parameter count stay unsigned, so any negative text
                // throws OverflowException.
                m_displayIndex = Convert.ToUInt32(attrVal);

                // category    
                attrVal = element.GetAttribute("category");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - no category attribute found");
                }
                m_category = Convert.ToInt32(attrVal);

                // numParamsInCategory    
                attrVal = element.GetAttribute("numParamsInCategory");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - no numParamsInCategory attribute found");
                }
                m_numParamsInCategory = Convert.ToUInt32(attrVal);

                // categoryLabel
                attrVal = element.GetAttribute("categoryLabel");
                // Unlike the other attributes, the label is only tested for null. Because
                // GetAttribute returns an empty string for a missing attribute, an absent or empty
                // categoryLabel loads as an empty label.
                if (attrVal == null)
                {
                    throw new System.Exception("PluginInfoParamDescEx::Load - no categoryLabel attribute found");
                }
                m_categoryLabel = attrVal;

                result = true;
            }
            catch (System.Exception e)
            {
                // Logs the message, then wraps and rethrows it, so Load returns true or throws.
                System.Diagnostics.Debug.WriteLine("PluginInfoParamDescEx::Load - " + e.Message);
                throw new System.Exception("Exception - PluginInfoParamDescEx::Load", e);
            }

            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Save(XmlDocument xml, XmlElement parentElement)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("PluginInfoParamDescEx::Save - xml is null");
            }
            if (parentElement == null)
            {
                throw new ArgumentNullException("PluginInfoParamDescEx::Save - parentElement is null");
            }
            
            XmlElement element;
            bool result = false;           

            try
            {
                element = xml.CreateElement("PluginInfoParamEx");

                element.SetAttribute("version", "1");
                
                // Floats are written with ToString in the current culture, which Load's
                // Convert.ToSingle reads back.
                float stepFloat = m_stepFloat;
                element.SetAttribute("stepFloat", stepFloat.ToString());

                element.SetAttribute("smallStepFloat", m_smallStepFloat.ToString());

                element.SetAttribute("largeStepFloat", m_largeStepFloat.ToString());

                element.SetAttribute("flags", m_flags.ToString());

                element.SetAttribute("minInteger", m_minInteger.ToString());

                element.SetAttribute("maxInteger", m_maxInteger.ToString());

                element.SetAttribute("stepInteger", m_stepInteger.ToString());

                element.SetAttribute("largeStepInteger", m_largeStepInteger.ToString());

                element.SetAttribute("displayIndex", m_displayIndex.ToString());

                element.SetAttribute("category", m_category.ToString());

                element.SetAttribute("numParamsInCategory", m_numParamsInCategory.ToString());

                // The constructor and Load both leave CategoryLabel non-null, so by default this
                // writes a real string.
                element.SetAttribute("categoryLabel", m_categoryLabel);
                
                // Appended only after every attribute is set, so a throw partway through leaves
                // parentElement untouched.
                parentElement.AppendChild(element);

                result = true;                
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Debug.WriteLine("PluginInfoParamDescEx::Save - " + e.Message);
                throw new System.Exception("Exception - PluginInfoParamDescEx::Save", e);
            }

            return result;
        }

        // IDispsosable
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches are empty; a derived class can override this method to add cleanup.
            if (disposing)
            {
                // called via myClass.Dispose(). 
                // OK to use any private object references
            }
            else
            {
                // called via finalizer.
                // only use class's own private unmanged resources here.
                // Do not reference to other objects, as they may not exist anymore.
            }
        }
        public void Dispose()
        {
            // Runs the disposing path, then suppresses finalization for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // member vars
        private float m_stepFloat;
        private float m_smallStepFloat;
        private float m_largeStepFloat;
        private int m_flags;
        private int m_minInteger;
        private int m_maxInteger;
        private int m_stepInteger;
        private int m_largeStepInteger;
        private uint m_displayIndex;
        private int m_category;
        private uint m_numParamsInCategory;
        private string m_categoryLabel;

    }



    /// <summary>
    /// Describes one plugin parameter by name and label, with an optional PluginInfoParamDescEx
    /// holding extra details. Its XML element is PluginInfoParam, with at most one
    /// PluginInfoParamEx below it.
    /// </summary>
    public class PluginInfoParamDesc : IDisposable
    {

        public PluginInfoParamDesc(PluginInfoParamDesc rhs)
        {
            // A null source leaves all three fields null, unlike the parameterless constructor,
            // which sets empty strings.
            if (rhs != null)
            {
                m_name = rhs.m_name;
                m_label = rhs.m_label;
                // Copies the reference, so the new object and rhs share one PluginInfoParamDescEx.
                // A change to its fields through either object is seen by both.
                m_paramDescEx = rhs.m_paramDescEx;
            }
        }

        public PluginInfoParamDesc()
        {
			m_name = "";
			m_label = "";
			// There are no extra details until ParamDescEx is set or Load finds a
			// PluginInfoParamEx element.
			m_paramDescEx = null;

        }




        // properties
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        public PluginInfoParamDescEx ParamDescEx
        {
            get { return m_paramDescEx; }
            set { m_paramDescEx = value; }
        }

        // serialization
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Load( XmlElement element )
        {
            if (element == null)
            {
                throw new ArgumentNullException("PluginInfoParamDesc::Save - element is null");
            }

            string attrVal;
            bool result = false;
            
            // init - note we may be reloading.
            m_paramDescEx = null;

            try
            {
                // Expects the tag PluginInfoParam, which is what Save creates and what
                // PluginInfo.Load searches for.
                if (element.Name != "PluginInfoParam") 
                {
                    throw new System.Exception("PluginInfoParamDesc::Load - element was not named PluginInfo");
                }

                
                // check version
                attrVal = element.GetAttribute("version");
                if (attrVal == "")
                {
                    throw new System.Exception("PluginInfoParamDesc::Load - no version attribute found");
                }
                if (Convert.ToUInt32(attrVal) > 1u)
                {
                    throw new System.Exception("PluginInfoParamDesc::Load - xml version is too great");
                }

                // name
                attrVal = element.GetAttribute("name");
                // Name and label are only tested for null, which GetAttribute never returns, so a
                // missing name or label loads as an empty string.
                if (attrVal == null)
                {
                    throw new System.Exception("PluginInfoParamDesc::Load - no label attribute found");
                }
                m_name = attrVal;

                // label
                attrVal = element.GetAttribute("label");
                if (attrVal == null)
                {
                    throw new System.Exception("PluginInfoParamDesc::Load - no label attribute found");
                }
                m_label = attrVal;

                // params ex - optional
                XmlNodeList nodeList = element.GetElementsByTagName("PluginInfoParamEx");
                // GetElementsByTagName matches PluginInfoParamEx at any depth below this element,
                // not only among direct children.
                if (nodeList != null)
                {
                    // More than one match is an error. Zero matches leave m_paramDescEx null, as
                    // it was set before the try block.
                    if (nodeList.Count > 1)
                    {
                        throw new System.Exception("PluginInfoParamDesc::Load - incorrect number of PluginInfoParamEx elements");                        
                    }
                    else if (nodeList.Count > 0)
                    {
                        PluginInfoParamDescEx paramDescEx = new PluginInfoParamDescEx();
                        // The new object is stored before its Load runs. If that Load throws,
                        // m_paramDescEx keeps the partly filled instance while the wrapped
                        // exception propagates.
                        m_paramDescEx = paramDescEx;

                        if (paramDescEx.Load((XmlElement) nodeList[0]) == false)
                        {
                            throw new System.Exception("PluginInfoParamDesc::Load - failed to load plugin info parameter desc ex.");
                        }
                    }
                }

                result = true;
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Debug.WriteLine("PluginInfoParamDesc::Load - " + e.Message);
                // Wraps the cause as InnerException; the fields assigned before the failure keep
                // their new values.
                throw new System.Exception("Exception - PluginInfoParamDesc::Load", e);
            }

            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Save(XmlDocument xml, XmlElement parentElement)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("PluginInfoParamDesc::Save - xml is null");
            }
            if (parentElement == null)
            {
                throw new ArgumentNullException("PluginInfoParamDesc::Save - parentElement is null");
            }
            
            XmlElement element;
            bool result = false;           

            try
            {
                // Builds the element from the given document; parentElement must belong to that
                // document for the final AppendChild to succeed.
                element = xml.CreateElement("PluginInfoParam");

                element.SetAttribute("version", "1");
                
                element.SetAttribute("name", m_name);

                element.SetAttribute("label", m_label);

                // The extra details are written as a child of this new element before it is
                // attached. That is where Load's descendant search finds them.
                PluginInfoParamDescEx paramDescEx = m_paramDescEx;
                if (paramDescEx != null)
                {
                    // This Save returns true or throws, so any failure reaches the catch below as
                    // an exception.
                    paramDescEx.Save(xml, element);
                }

                parentElement.AppendChild(element);

                result = true;                
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Debug.WriteLine("PluginInfoParamDesc::Save - " + e.Message);
                throw new System.Exception("Exception - PluginInfoParamDesc::Save", e);
            }

            return result;
        }

        // IDispsosable
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Empty in both branches, as in the other classes here.
            if (disposing)
            {
                // called via myClass.Dispose(). 
                // OK to use any private object references
            }
            else
            {
                // called via finalizer.
                // only use class's own private unmanged resources here.
                // Do not reference to other objects, as they may not exist anymore.
            }
        }
        public void Dispose()
        {
            // Runs the disposing path, then suppresses finalization for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // member vars
        private string m_name;
        private string m_label;
        private PluginInfoParamDescEx m_paramDescEx;
    }


    /// <summary>
    /// Full description of one plugin: type, id, file path, names, counts, UI flag, vendor version,
    /// shell sub-plugin id, and the two lists. Save and Load use a version 2 PluginInfo element
    /// with PluginInfoParam and PluginInfoShellInfo children; the Id is never written, and Load
    /// leaves it as it was.
    /// </summary>
    public class PluginInfo : IDisposable
    {
        /// <summary>
        /// These numeric values are explicit, so code that stores them as integers keeps the same
        /// meaning. Only Effect, Instrument and Shell have an XML form.
        /// </summary>
        public enum PluginType
        {
            Unknown = 0,
            Effect = 1,
            Instrument = 2,
            Shell = 3
        }


        public PluginInfo(PluginInfo rhs)
        {
            // rhs must not be null because it is dereferenced at once. Its string fields must also
            // be non-null, since string.Copy throws ArgumentNullException on null.
            m_type = rhs.m_type;
            m_id = rhs.m_id;
            m_path = string.Copy(rhs.m_path);
            m_effectName = string.Copy(rhs.m_effectName);
            m_vendor = string.Copy(rhs.m_vendor);
            m_product = string.Copy(rhs.m_product);
            m_hasUI = rhs.m_hasUI;
            m_numPrograms = rhs.m_numPrograms;
            m_numInputs = rhs.m_numInputs;
            m_numOutputs = rhs.m_numOutputs;
            m_vendorVersion = rhs.m_vendorVersion;
            m_shellSubPluginId = rhs.m_shellSubPluginId;
            m_numParams = rhs.m_numParams;

            // Sub-plugin entries are deep copied into new PluginInfoShellInfo objects, so changing
            // an entry in one PluginInfo does not affect the other.
            m_shellSubPlugins = new System.Collections.Generic.List<PluginInfoShellInfo>();
            for (uint i = 0; i < rhs.m_shellSubPlugins.Count; ++i)
            {
                PluginInfoShellInfo shellInfo = new PluginInfoShellInfo();
                shellInfo.Name = rhs.m_shellSubPlugins[(int) i].Name;
                shellInfo.Id = rhs.m_shellSubPlugins[(int) i].Id;
                // Adds through the property, which at this point returns the list just created
                // above.
                this.ShellPluginSubPlugins.Add(shellInfo);
            }

            // Parameter descriptions get new PluginInfoParamDesc objects, but that class's copy
            // constructor shares each ParamDescEx reference with rhs.
            m_paramDescs = new System.Collections.Generic.List<PluginInfoParamDesc>();
            for (uint i = 0; i < rhs.m_paramDescs.Count; ++i)
            {
                PluginInfoParamDesc paramDesc = new PluginInfoParamDesc(rhs.m_paramDescs[(int) i]);
                m_paramDescs.Add(paramDesc);
            }
        }

        public PluginInfo()
        {
            m_type = PluginType.Unknown;
            // Starts as Guid.Empty; none of this class's XML code changes it.
            m_id = Guid.Empty;
            m_path = "";
            m_effectName = "";
            m_vendor = "";
            m_product = "";
            m_hasUI = false;
            m_numPrograms = 0;
            m_numInputs = 0;
            m_numOutputs = 0;
            // m_shellSubPluginId is not assigned in this constructor, so it keeps the default 0,
            // which Load's consistency rule pairs with an empty sub-plugin list.
            m_shellSubPlugins = new System.Collections.Generic.List<PluginInfoShellInfo>();
            m_vendorVersion = 0;
            m_numParams = 0;
            m_paramDescs = new System.Collections.Generic.List<PluginInfoParamDesc>();
        }


        // properties
        public PluginType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public Guid Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string Path
        {
            get { return m_path; }
            set { m_path = value; }
        }

        public string EffectName
        {
            get { return m_effectName; }
            set { m_effectName = value; }
        }

        public string Vendor
        {
            get { return m_vendor; }
            set { m_vendor = value; }
        }

        public string Product
        {
            get { return m_product; }
            set { m_product = value; }
        }

        public bool HasUI
        {
            // Marshals the getter's result and the setter's value as one-byte booleans when they
            // cross to unmanaged code.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_hasUI; }

            [param: MarshalAs(UnmanagedType.U1)]
            set { m_hasUI = value; }
        }

        public uint NumPrograms
        {
            get { return m_numPrograms; }
            set { m_numPrograms = value; }
        }

        public uint NumInputs
        {
            get { return m_numInputs; }
            set { m_numInputs = value; }
        }

        public uint NumOutputs
        {
            get { return m_numOutputs; }
            set { m_numOutputs = value; }
        }

        public int VendorVersion
        {
            get { return m_vendorVersion; }
            set { m_vendorVersion = value; }
        }

        public int ShellSubPluginId
        {
            get { return m_shellSubPluginId; }
            set { m_shellSubPluginId = value; }
        }

        public System.Collections.Generic.List<PluginInfoShellInfo> ShellPluginSubPlugins
        {
            get { return m_shellSubPlugins; }
            // The setter replaces the list reference. A null list makes the copy constructor, Load
            // and Save throw when they use it.
            set { m_shellSubPlugins = value; }
        }

        /// <summary>
        /// NumParams is stored separately from ParamDescs. Save writes it as given, and a version 2
        /// Load rejects the element unless it equals the number of PluginInfoParam elements found.
        /// </summary>
        public uint NumParams
        {
            get { return m_numParams; }
            set { m_numParams = value; }
        }

        public System.Collections.Generic.List<PluginInfoParamDesc> ParamDescs
        {
            get { return m_paramDescs; }
            set { m_paramDescs = value; }
        }

        // serialization
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Load( XmlElement element )
        {
            if (element == null)
            {
                // Thrown before the reset and the try block, so this exception is not wrapped and
                // no field changes.
                throw new ArgumentNullException("PluginInfo::Save - element is null");
            }

			string stringValue;
            bool result = false;
            
            // init
            m_numParams = 0;
            // Clears the existing lists in place, so any caller holding the same list objects sees
            // them emptied. This happens before the try block, so it also applies to a load that
            // later fails.
            m_paramDescs.Clear();
            m_shellSubPlugins.Clear();

            try
            {
                if (element.Name != "PluginInfo") 
                {
                    throw new System.Exception("PluginInfo::Load - element was not named PluginInfo");
                }

                // check version
                stringValue = element.GetAttribute("version");
                if (stringValue == "")
                {
                    throw new System.Exception("PluginInfo::Load - no version attribute found");
                }
                // Versions 0 to 2 are accepted. Below version 2, numParams, parameter entries and
                // shell entries are skipped, leaving NumParams 0 and both lists empty.
                uint version = Convert.ToUInt32(stringValue);
                if (version > 2u)
                {
                    throw new System.Exception("PluginInfo::Load - xml version is too great");
                }

                // type
                stringValue = element.GetAttribute("type");
                if (stringValue == "")
                {
                    throw new System.Exception("PluginInfo::Load - no type attribute found");
                }
                // Only "Effect", "Instrument" and "Shell" are recognised. Any other non-empty value leaves
                // m_type as it was before this call, because it is not reset at the start of Load.
                if (stringValue == "Effect")
                {
                    m_type = PluginInfo.PluginType.Effect;
                }
                else if (stringValue == "Instrument")
                {
                    m_type = PluginInfo.PluginType.Instrument;
                }
                else if (stringValue == "Shell")
                {
                    m_type = PluginInfo.PluginType.Shell;
                }

                // path
                stringValue = element.GetAttribute("path");
                // Path, effectName, vendor and product must each be present and non-empty.
                if (stringValue == "")
                {
                    throw new System.Exception("PluginInfo::Load - no path attribute found");
                }
                m_path = stringValue;

                // effectName
                stringValue = element.GetAttribute("effectName");
                if (stringValue == "")
                {
                    throw new System.Exception("PluginInfo::Load - no effectName attribute found");
                }
                m_effectName = stringValue;

                // vendor
                stringValue = element.GetAttribute("vendor");
                if (stringValue == "")
                {
                    throw new System.Exception("PluginInfo::Load - no vendor attribute found");
                }
                m_vendor = stringValue;

                // product
                stringValue = element.GetAttribute("product");
                if (stringValue == "")
                {
                    throw new System.Exception("PluginInfo::Load - no product attribute found");
                }
                m_product = stringValue;

                // vendorVersion
                stringValue = element.GetAttribute("vendorVersion");                
                if (stringValue == "")
                {
                    throw new System.Exception("PluginInfo::Load - no vendorVersion attribute found");
                }
                // vendorVersion is read unsigned and cast to int, so text above int.MaxValue wraps
                // to a negative value, and a minus sign throws OverflowException.
                m_vendorVersion = (int) Convert.ToUInt32(stringValue);


                // hasUI
                stringValue = element.GetAttribute("hasUI");
                if (stringValue == "")
                {
                    throw new System.Exception("PluginInfo::Load - no hasUI attribute found");
                }
                // Convert.ToBoolean accepts "True" or "False" in any letter case, which matches
                // what bool.ToString writes in Save. Any other text throws FormatException.
                m_hasUI = Convert.ToBoolean(stringValue);

                // numPrograms
                stringValue = element.GetAttribute("numPrograms");
                if (stringValue == "")
                {
                    throw new System.Exception("PluginInfo::Load - no numPrograms attribute found");
                }
                m_numPrograms = Convert.ToUInt32(stringValue);

                // numInputs
                stringValue = element.GetAttribute("numInputs");
                if (stringValue == "")
                {
                    throw new System.Exception("PluginInfo::Load - no numInputs attribute found");
                }
                m_numInputs = Convert.ToUInt32(stringValue);

                // numOutputs
                stringValue = element.GetAttribute("numOutputs");
                if (stringValue == "")
                {
                    throw new System.Exception("PluginInfo::Load - no numOutputs attribute found");
                }
                m_numOutputs = Convert.ToUInt32(stringValue);

                if( version >= 2)
                {
                    // numParams
                    stringValue = element.GetAttribute("numParams");
                    if (stringValue == "")
                    {
                        throw new System.Exception("PluginInfo::Load - no numParams attribute found");
                    }
                    m_numParams = Convert.ToUInt32(stringValue);

                    // param descs - could be zero.
                    XmlNodeList nodeList = element.GetElementsByTagName("PluginInfoParam");
                    // Count rule, for example: numParams 0 with no PluginInfoParam elements
                    // passes, and numParams 3 with 3 elements passes. numParams 3 with 2 elements
                    // throws, and so does numParams 0 with 1 element.
                    if (((m_numParams == 0) && ((nodeList != null) && (nodeList.Count != 0))) ||
                         (((m_numParams > 0) && ((nodeList == null) || (nodeList.Count != m_numParams)))))
                    {
                        throw new System.Exception("PluginInfo::Load - number of PluginInfoParam elements does not match NumParams");                        
                    }
                
                    if (nodeList != null)
                    {
                        // Each element is loaded into a new PluginInfoParamDesc and added in
                        // document order, so ParamDescs keeps the order in which Save wrote them.
                        for (uint i = 0; i < nodeList.Count; ++i)
                        {
                            PluginInfoParamDesc paramDesc = new PluginInfoParamDesc();
                            if (paramDesc.Load((XmlElement) nodeList[(int) i]) == false)
                            {
                                throw new System.Exception("PluginInfo::Load - failed to load a plugin info parameter desc.");
                            }
                            m_paramDescs.Add(paramDesc);
                        }
                    }
                }
                
                // shellSubPluginId
                stringValue = element.GetAttribute("shellSubPluginId");
                if (stringValue == "")
                {
                    throw new System.Exception("PluginInfo::Load - no ShellSubPluginId attribute found");
                }
                // Assigned through the property, which stores the value in m_shellSubPluginId. The
                // attribute is required in every version.
                ShellSubPluginId = Convert.ToInt32(stringValue);

                if (version >= 2)
                {
                    // shell plugin subplugins - optional
                    XmlNodeList nodeList = element.GetElementsByTagName("PluginInfoShellInfo");
                    // Consistency rule: an id of 0 requires no PluginInfoShellInfo elements, and
                    // any other id requires at least one. For example, id 5 with two entries
                    // passes and id 5 with none throws; beyond that, the entry count is not tied
                    // to the id.
                    if (((ShellSubPluginId == 0) && (nodeList != null) && (nodeList.Count != 0)) ||
                        ((ShellSubPluginId != 0) && ((nodeList == null) || (nodeList.Count == 0))))                
                    {
                        throw new System.Exception("PluginInfo::Load - number of PluginInfoShellInfo elements is not consistent with ShellSubPluginId");
                    }
                
                    if (nodeList != null)
                    {
                        for (uint i = 0; i < nodeList.Count; ++i)
                        {
                            PluginInfoShellInfo shellInfo = new PluginInfoShellInfo();
                            if (shellInfo.Load((XmlElement) nodeList[(int) i]) == false)
                            {
                                throw new System.Exception("PluginInfo::Load - failed to load a plugin info shell info.");
                            }
                            // Entries are added in document order after the list was cleared at
                            // the start of Load.
                            ShellPluginSubPlugins.Add(shellInfo);
                        }
                    }
                }

                result = true;
            }
            catch (System.Exception e)
            {
                // Fields assigned before the failing step keep their new values, and the lists
                // hold the entries added so far; nothing restores the previous state.
                System.Diagnostics.Debug.WriteLine("PluginInfo::Load - " + e.Message);
                throw new System.Exception("Exception - PluginInfo::Load", e);
            }

            return result;
        }


        [return: MarshalAs(UnmanagedType.U1)]
        public bool Save(XmlDocument xml, XmlElement parentElement)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("PluginInfo::Save - xml is null");
            }
            if (parentElement == null)
            {
                throw new ArgumentNullException("PluginInfo::Save - parentElement is null");
            }
            
            XmlElement element;
            bool result = false;           

            try
            {
                // build new element
                element = xml.CreateElement("PluginInfo");

                // Always writes version 2, so numParams and both kinds of child entries are
                // included even when the lists are empty.
                element.SetAttribute("version", "2");

                // Only Effect, Instrument and Shell write a type attribute. For Unknown the
                // attribute is omitted, and Load requires a non-empty type attribute.
                switch (m_type)
                {
                    case PluginInfo.PluginType.Effect:
                    {
                        element.SetAttribute("type", "Effect");
                        break;
                    }
                    case PluginInfo.PluginType.Instrument:
                    {
                        element.SetAttribute("type", "Instrument");
                        break;
                    }
                    case PluginInfo.PluginType.Shell:
                    {
                        element.SetAttribute("type", "Shell");
                        break;
                    }
                    default:
                        break;
                }

                element.SetAttribute("path", m_path);

                element.SetAttribute("effectName", m_effectName);

                element.SetAttribute("vendor", m_vendor);

                // Attributes are written in a different order from the one Load reads them in;
                // this does not matter because attributes are looked up by name.
                element.SetAttribute("vendorVersion", m_vendorVersion.ToString());

                element.SetAttribute("product", m_product);

                element.SetAttribute("hasUI", m_hasUI.ToString());

                element.SetAttribute("numPrograms", m_numPrograms.ToString());
                
                element.SetAttribute("numInputs", m_numInputs.ToString());

                element.SetAttribute("numOutputs", m_numOutputs.ToString());

                // numParams comes from the field, not from ParamDescs.Count, and the two must
                // match for Load to accept the output.
                element.SetAttribute("numParams", m_numParams.ToString());

                for (uint i = 0; i < m_paramDescs.Count; ++i)
                {
                    // Each parameter description appends its own PluginInfoParam child to this new
                    // element.
                    m_paramDescs[(int) i].Save(xml, element);
                }
                
                // shellSubPluginId must be 0 exactly when ShellPluginSubPlugins is empty for Load
                // to accept the output.
                element.SetAttribute("shellSubPluginId", m_shellSubPluginId.ToString());

                for (uint i = 0; i < m_shellSubPlugins.Count; ++i)
                {
                    // Shell entries follow the parameter entries as children of the same element.
                    m_shellSubPlugins[(int) i].Save(xml, element);
                }


                // append element into owning document
                parentElement.AppendChild(element);

                result = true;                
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Debug.WriteLine("PluginInfo::Save - " + e.Message);
                throw new System.Exception("Exception - PluginInfo::Save", e);
            }

            return result;
        }


        // convenience
        public override string ToString()
        {
            // Returns only the effect name, so anything that formats a PluginInfo as text shows
            // that name, which is empty for a new instance.
            return m_effectName;
        }

        // IDispsosable
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches are empty; a derived class can override this method to add cleanup.
            if (disposing)
            {
                // called via myClass.Dispose(). 
                // OK to use any private object references
            }
            else
            {
                // called via finalizer.
                // only use class's own private unmanged resources here.
                // Do not reference to other objects, as they may not exist anymore.
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        // member vars
        private PluginType m_type;
        /// <summary>
        /// Held in memory only: the copy constructor copies it, but neither Save nor Load touches
        /// it.
        /// </summary>
        private Guid m_id;
        private string m_path;
        private string m_effectName;
        private string m_vendor;
        private string m_product;
        private bool m_hasUI;
        private uint m_numPrograms;
        private uint m_numInputs;
        private uint m_numOutputs;
        private int m_vendorVersion;
        /// <summary>
        /// A value of 0 means no shell sub-plugin entries under the Load consistency rule; any
        /// other value needs at least one entry.
        /// </summary>
        private int m_shellSubPluginId;
        private System.Collections.Generic.List<PluginInfoShellInfo> m_shellSubPlugins;
        private uint m_numParams;
        private System.Collections.Generic.List<PluginInfoParamDesc> m_paramDescs;
    }
}
