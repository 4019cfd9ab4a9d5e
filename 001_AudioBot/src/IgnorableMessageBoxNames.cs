/*
 * Holds the string keys that name message boxes a user can choose to ignore. ExitQuestion's key is
 * "ExitMsgQuestion", not its own name.
 */
namespace AudioBot
{
    public class IgnorableMessageBoxNames
    {
        #region public constants
        public const string NewProjectQuestion = "NewProjectQuestion";
        public const string NoInputFilesMessage = "NoInputFilesMessage";
        public const string PauseBatchOperationQuestion = "PauseBatchOperationQuestion";
        public const string ExitQuestion = "ExitMsgQuestion";
        #endregion
    }
}
