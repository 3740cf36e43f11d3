namespace MultiConnectConsumerWebPart
{
    using System;
    using System.Runtime.InteropServices;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    /// <summary>
    /// This WebPart provides a Text Box into which the user can input some bit of text. Additionally a button is
    /// embedded via which this text parameter can be provided to other web parts via their connection points.
    /// 
    /// This class by way of inheriting ProviderWebPart, provides additional means of communicating to other connected
    /// WebParts whom all implement ConnectConsumerInterface.
    /// </summary>
    [Guid("00246DB5-FF38-4520-9e57-0536785E9193")]
    public class InputWebPart : ProviderWebPart
    {
        #region Member Variables

        /// <summary>
        /// Holds a reference to the Text box component
        /// </summary>
        private TextBox _txtInputText;

        /// <summary>
        /// An internal reference which hold the text data taken
        /// from the text box.
        /// </summary>
        private ITextData _textData;
        #endregion

        public InputWebPart()
        {

        }

        #region WebPart Methods

        /// <summary>
        /// Initialize the child components.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            _txtInputText = new TextBox();
            // The text box must be added to Controls during child creation so its posted value is
            // restored before the click handler reads it.
            Controls.Add(_txtInputText);

            Button btnSend = new Button();
            btnSend.Text = "Send";
            // Wiring the click during CreateChildControls lets the postback event reach
            // btnSend_Click; handlers attached later in the lifecycle would miss it.
            btnSend.Click += new EventHandler(btnSend_Click);
            Controls.Add(btnSend);
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Provides a connection method for this web part to all its connected Consumer WebParts
        /// over an ConnectionProvider which feeds a TextData object.
        /// 
        /// To access public API of this webpart, all functionality is encapsulated within the TextData
        /// class object.
        /// </summary>
        protected ITextData TextData
        {
            get
            {
                if (_textData == null)
                {
                    // Created lazily on first access, so the send handler always has an instance
                    // to write into even when no connection has yet been established.
                    _textData = new TextDataProvider();
                }
                return _textData;
            }
            set { _textData = value; }
        }

        #endregion

        #region Embedded Control Events

        /// <summary>
        /// Event handler for Button btnSend.Click.
        /// </summary>
        void btnSend_Click(object sender, EventArgs e)
        {
            // The text is written into the shared object before consumers are invoked, so each
            // consumer reads the new value in its receiving method.
            TextData.Text = _txtInputText.Text;

            // Invoke all methods that have the ConnectConsumerInterface attribute
            InvokeConnectedConsumer<ITextData>(TextData);
        }
        #endregion


        #region Connection Provider

        /// <summary>
        /// A Connection Provider which using a ITextData generic object to exchange information 
        /// with other connected WebParts.
        /// </summary>
        /// <returns></returns>
        [ConnectionProvider("Text Data")]
        public ITextData SetTextData()
        {
            // Returns the field, not the property, so it can be null if no send has happened yet
            // in this request; consumers must tolerate a null value.
            return _textData;
        }
        #endregion
    }
}
