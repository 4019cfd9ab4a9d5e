using System;
namespace cylerel.Components.PreferencesManager
{
    //***********************************************************************************
    /// <summary>
    /// The Preference attribute flags otherwise ordinary properties so that the PreferencesManager
    /// will manage them accordingly.
    /// </summary>
    /// <remarks>
    /// This attribute qualifies properties to be of specific preferences that will be managed by the
    /// PreferencesManager. These preferences are shown to the user in the Options dialog box in the section determined
    /// by the type of preference. Preferences are also sometimes used as hard settings in the object itself, in which
    /// case they must be independent of the UI aspects of the program.
    /// 
    /// Some preferences help define user-variable attributes for objects in the program so that they can be changed to
    /// the user's liking. These could be immutable properties in input and transform plug-ins, properties that are set
    /// by the GUI at runtime, and other such settings. This is one way that the preferences can get used in the objects
    /// themselves.
    /// 
    /// There are other preferences that are linked to the user interface alone. These are shown in the Options dialog
    /// box. These preferences can be UI-based colors and other data, but also behavior of parts of the program.
    /// Settings in
    /// this category are not linked to components of the program, but rather the user interface itself. This could be
    /// input and output device choice, for example. These are not independent of the UI, but they can exist independently
    /// of the object themselves. There are preferences for the UI as well, which in most instances will be determined
    /// by the type of the preference category. The UI will create default settings as well. UI preferences are not
    /// officially supported in the class usage, although many of the attributes are there to accomodate it.
    /// 
    /// To use, publish the Preference attribute to defined properties of a class you want managed by the PreferencesManager,
    /// then add that instance to the PreferencesManager. You will need to assign default values for those object properties
    /// that you will use through the PreferencesManager.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class Preference : Attribute
    {
        /// <summary>
        /// Only one Preference can sit on a property, as AttributeUsage forbids multiples. Both
        /// fields are readonly, so reflection always reads back the values given in the attribute
        /// declaration.
        /// </summary>
        public readonly string m_description;                       //Description of preference
        public readonly PreferenceType m_type;                      //Type of preference

        //*******************************************************************************
        /// <summary>
        /// Construct the attribute with a description and type.
        /// </summary>
        /// <param name="description">Preference description</param>
        /// <param name="type">Preference type</param>
        public Preference(string description, PreferenceType type)
        {
            //Set these now
            m_description = description;
            // The type value is stored as given. Nothing here checks that it is a defined
            // PreferenceType member.
            m_type = type;
        }
    }
}
