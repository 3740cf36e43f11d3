namespace MultiConnectConsumerWebPart
{
    using System.Web.UI.WebControls.WebParts;

    /// <summary>
    /// Interface according to MSDN connection definition. Used to provide a common type connection
    /// point to(ITextData). This is to define the public API of the TextData WebPart class so as to
    /// allow other consumer webparts to utilized some common interface to its public functionality.
    /// </summary>
    public interface ITextData
    {
        #region Public Properties

        /// <summary>
        /// Get or Set the text data.
        /// </summary>
        string Text { get; set; }

        #endregion
    }
}
