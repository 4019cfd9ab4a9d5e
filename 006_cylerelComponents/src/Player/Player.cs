using System;
using System.Runtime.InteropServices;
namespace cylerel.Components.Player
{
    //*******************************************************************************
    /// <summary>
    /// The Player object plays sound files.
    /// </summary>
    /// <remarks>
    /// This is a very basic audio player that plays one file at a time, optionally looped.
    /// </remarks>
    public class Player
    {
        #region Enums
        //*******************************************************************************
        /// <summary>
        /// Flags for the PlaySound methond
        /// </summary>
        [Flags()]
        private enum SoundFlags
        {
            /// <summary>
            /// SND_SYNC is zero, so OR-ing it in changes nothing. Play always adds SND_ASYNC, so
            /// its calls return at once. A looped sound keeps playing until Stop or the next
            /// PlaySound call replaces it. Stop passes a null sound name, which makes winmm stop
            /// the current sound.
            /// </summary>
            SND_SYNC = 0x0000,          //Play synchronously
            SND_ASYNC = 0x0001,         //Play asynchronously
            SND_NODEFAULT = 0x0002,     //No default sound
            SND_MEMORY = 0x0004,        //Play from memory
            SND_LOOP = 0x0008,          //Loop sound
            SND_NOSTOP = 0x0010,        //Don't stop sound
            SND_NOWAIT = 0x00002000,    //No Waiting
            SND_ALIAS = 0x00010000,     //Alias
            /// <summary>
            /// SND_ALIAS_ID includes the SND_ALIAS bit (0x00010000), so a HasFlag test for
            /// SND_ALIAS is also true for SND_ALIAS_ID.
            /// </summary>
            SND_ALIAS_ID = 0x00110000,  //Alias ID
            SND_FILENAME = 0x00020000,  //File name
            /// <summary>
            /// SND_RESOURCE includes the SND_MEMORY bit (0x0004), so the same overlap applies to
            /// SND_MEMORY tests.
            /// </summary>
            SND_RESOURCE = 0x00040004,  //Resource
        }
        #endregion

        #region P/Invoke
        //*******************************************************************************
        /// <summary>
        /// Wrapper for PlaySound function
        /// </summary>
        /// <param name="pszSound">Path to filename</param>
        /// <param name="hMod">Module handle</param>
        /// <param name="sf">Sound flags</param>
        /// <returns>True if completed, False otherwise</returns>
        [DllImport("winmm.dll", SetLastError = true)]
        private static extern bool PlaySound(string pszSound, IntPtr hMod, SoundFlags sf);
        #endregion

        #region Public
        //*******************************************************************************
        /// <summary>
        /// Play the specified file. Most primitive of operations. 
        /// </summary>
        /// <param name="filename">The path of the file to play.</param>
        /// <param name="loop">Whether to loop the played file.</param>
        public void Play(string filename, bool loop)
        {
            //Are we looping
            if(loop == false)
                PlaySound(filename, IntPtr.Zero, SoundFlags.SND_FILENAME | SoundFlags.SND_ASYNC);
            else
                PlaySound(filename, IntPtr.Zero, SoundFlags.SND_FILENAME | SoundFlags.SND_ASYNC | SoundFlags.SND_LOOP);
        }

        //*******************************************************************************
        /// <summary>
        /// Stop whatever the player is doing.
        /// </summary>
        public void Stop() {PlaySound(null, IntPtr.Zero, SoundFlags.SND_FILENAME | SoundFlags.SND_ASYNC);}
        #endregion
    }
}
