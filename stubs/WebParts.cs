// Stand-in for the ASP.NET Web Parts framework. Mono's System.Web has no WebPartManager,
// WebPartConnection, WebPartZone or connection attributes, and its WebPart cannot render or take
// part in postbacks. These types, compiled into the library on non-Windows builds only, take the
// place of System.Web's types of the same names, with just the members the library and the
// example page use: the manager connects the page's static connections and activates them.
namespace System.Web.UI.WebControls.WebParts
{
    #region Namespaces

    using System.Collections.Generic;
    using System.Reflection;

    #endregion

    /// <summary>
    /// A web part: a panel whose children join the page's control tree under its own naming scope.
    /// </summary>
    public class WebPart : Panel, INamingContainer
    {
        #region Protected Properties

        /// <summary>
        /// Gets the WebPartManager of the part's page.
        /// </summary>
        protected WebPartManager WebPartManager
        {
            get { return (WebPartManager)Page.Items[typeof(WebPartManager)]; }
        }

        #endregion
    }

    /// <summary>
    /// Holds the web parts of a page in its ZoneTemplate.
    /// </summary>
    [ParseChildren(true)]
    public class WebPartZone : Control
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the template holding the zone's web parts.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate ZoneTemplate { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the zone's web parts.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (ZoneTemplate != null)
                ZoneTemplate.InstantiateIn(this);
        }

        #endregion
    }

    /// <summary>
    /// A connection between a provider and a consumer web part.
    /// </summary>
    public class WebPartConnection
    {
        #region Member Variables

        /// <summary>
        /// The provider's and the consumer's connection methods.
        /// </summary>
        internal MethodInfo _providerMethod, _consumerMethod;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the connection's ID.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the ID of the provider web part.
        /// </summary>
        public string ProviderID { get; set; }

        /// <summary>
        /// Gets or sets the ID of the consumer web part.
        /// </summary>
        public string ConsumerID { get; set; }

        /// <summary>
        /// Gets the provider web part, once connected.
        /// </summary>
        public WebPart Provider { get; internal set; }

        /// <summary>
        /// Gets the consumer web part, once connected.
        /// </summary>
        public WebPart Consumer { get; internal set; }

        /// <summary>
        /// Gets the provider's connection point, once connected.
        /// </summary>
        public ProviderConnectionPoint ProviderConnectionPoint { get; internal set; }

        #endregion
    }

    /// <summary>
    /// Connects the web parts of its page and activates their connections.
    /// </summary>
    [ParseChildren(true)]
    public class WebPartManager : Control
    {
        #region Member Variables

        /// <summary>
        /// The connections declared in the page's markup.
        /// </summary>
        private List<WebPartConnection> _staticConnections = new List<WebPartConnection>();

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the connections declared in the page's markup.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<WebPartConnection> StaticConnections
        {
            get { return _staticConnections; }
        }

        /// <summary>
        /// Gets the page's connections.
        /// </summary>
        public List<WebPartConnection> Connections
        {
            get { return _staticConnections; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Makes this the manager of its page.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.Items[typeof(WebPartManager)] = this;
            Page.LoadComplete += new EventHandler(ActivateConnections);
        }

        /// <summary>
        /// Connects the static connections' parts before postback events run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (WebPartConnection con in _staticConnections)
            {
                con.Provider = (WebPart)Page.FindControl(con.ProviderID);
                con.Consumer = (WebPart)Page.FindControl(con.ConsumerID);
                con._providerMethod = FindMarkedMethod(con.Provider, typeof(ConnectionProviderAttribute));
                con._consumerMethod = FindMarkedMethod(con.Consumer, typeof(ConnectionConsumerAttribute));
                con.ProviderConnectionPoint = new ProviderConnectionPoint(con._providerMethod,
                    con._providerMethod.ReturnType, con.Provider.GetType(), con.ID, con.ID, true);
            }
        }

        /// <summary>
        /// Hands what each provider returns to its consumer.
        /// </summary>
        private void ActivateConnections(object sender, EventArgs e)
        {
            foreach (WebPartConnection con in _staticConnections)
                con._consumerMethod.Invoke(con.Consumer, new object[] { con._providerMethod.Invoke(con.Provider, null) });
        }

        /// <summary>
        /// Finds the public method of a part marked with the given attribute.
        /// </summary>
        private static MethodInfo FindMarkedMethod(WebPart part, Type attributeType)
        {
            foreach (MethodInfo method in part.GetType().GetMethods())
                if (method.IsDefined(attributeType, true))
                    return method;
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Marks a web part's method that provides a connection's object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ConnectionProviderAttribute : Attribute
    {
        /// <summary>
        /// Constructor for the ConnectionProviderAttribute class.
        /// </summary>
        public ConnectionProviderAttribute(string displayName)
        {
        }
    }

    /// <summary>
    /// Marks a web part's method that consumes a connection's object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ConnectionConsumerAttribute : Attribute
    {
        /// <summary>
        /// Constructor for the ConnectionConsumerAttribute class.
        /// </summary>
        public ConnectionConsumerAttribute(string displayName)
        {
        }

        /// <summary>
        /// Gets or sets whether the consumer takes more than one connection.
        /// </summary>
        public bool AllowsMultipleConnections { get; set; }
    }
}
