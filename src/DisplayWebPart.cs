namespace MultiConnectConsumerWebPart
{
    #region Namespaces

    using System;
    using System.Runtime.InteropServices;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    #endregion

    [Guid("7110BD86-9187-4ae2-BFCE-15D43DED610A")]
    public class DisplayWebPart : WebPart
    {
        #region Member Variables

        /// <summary>
        /// Member variable which holds the ITextData instance.
        /// </summary>
        private ITextData _textData;
        #endregion

        public DisplayWebPart()
        {

        }

        #region Public Properties

        /// <summary>
        /// Gets the TextData which is received over the ConnectionConsumer communication.
        /// </summary>
        protected ITextData TextData
        {
            get { return _textData; }
            set { _textData = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Initialize this WebPart.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // With no connection or a null provider value, no label is rendered and the part stays
            // empty.
            if (TextData != null)
            {
                Label l = new Label();
                // Encoded because the text comes straight from user input in another part.
                l.Text = HttpUtility.HtmlEncode(TextData.Text);
                Controls.Add(l);
            }
        }
        #endregion

        #region Connection Consumer/Methods

        /// <summary>
        /// Gets a TextData instance over the ConnectionConsumer communication.
        /// </summary>
        [ConnectConsumerInterface(typeof(ITextData))]
        [ConnectionConsumer("Text Data Consumer", AllowsMultipleConnections = true)]
        public void GetTextData(ITextData textData)
        {
            // May be called both by the connection framework and by the provider's send handler;
            // the latest call wins.
            TextData = textData;
            // If child controls were already created earlier in the request, this does nothing, so
            // the label reflects whatever TextData held at that first creation.
            EnsureChildControls();
        }
        #endregion
    }
}
