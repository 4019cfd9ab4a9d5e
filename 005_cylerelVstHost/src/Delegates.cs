namespace cylerel.VstHost {
    /// <summary>Asks the user for a file to open; returns "" when the dialog was cancelled.</summary>
    public delegate string DisplayFileOpen(string filter);

    /// <summary>Asks the user for a file to save to; returns "" when the dialog was cancelled.</summary>
    public delegate string DisplayFileSave(string filter);

    /// <summary>Receives the host's log messages.</summary>
    public delegate void TextFeedbackHandler(string message);
}
