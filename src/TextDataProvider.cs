namespace MultiConnectConsumerWebPart
{
    using System;
    using System.Web.UI.WebControls.WebParts;

    /// <summary>
    /// A Text Data implementation.
    /// </summary>
    public class TextDataProvider : ITextData
    {
        #region Member Variables

        /// <summary>
        /// Holds the internal state of string text
        /// </summary>
        private string _textData = String.Empty;

        #endregion

        #region Public Properties

        /// <summary>
        /// Get a reference to the text data
        /// </summary>
        public string Text
        {
            get { return _textData; }
            // Null may be stored here; the default empty string only applies until something is
            // assigned.
            set { _textData = value; }
        }

        #endregion
    }
}
