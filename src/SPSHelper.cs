namespace MultiConnectConsumerWebPart
{
    using System.Collections.Generic;
    using System.Web.UI.WebControls.WebParts;

    /// <summary>
    /// SPS Helper class.
    /// </summary>
    public class SPSHelper
    {
        #region Public Helper Methods

        /// <summary>
        /// Gets an array of web part consumers connected to a provider.
        /// </summary>
        /// <remarks>Removes the associated limitation on how many times a web part
        /// can be connected to a provider.
        /// </remarks>
        /// <param name="manager">Web part manager.</param>
        /// <param name="providerWebPart">Provider web part.</param>
        /// <param name="interfaceType">The interface type to return.</param>
        /// <returns>An array of web part consumers</returns>
        public static WebPart[] GetConnectedConsumerWebParts(WebPartManager manager, WebPart providerWebPart, System.Type interfaceType)
        {
            List<WebPart> result = new List<WebPart>();

            foreach (WebPartConnection con in manager.Connections)
            {
                // Both the provider instance and the connection point interface type must match;
                // connections exposing another interface from the same provider are skipped.
                if (providerWebPart.Equals(con.Provider) && interfaceType.Equals(con.ProviderConnectionPoint.InterfaceType))
                    result.Add(con.Consumer);
            }

            // Returns an empty array when there are no connections, so callers loop zero times
            // rather than handling null. A consumer connected twice appears twice.
            return result.ToArray();
        }

        #endregion
    }
}
