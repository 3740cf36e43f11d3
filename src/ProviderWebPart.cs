namespace MultiConnectConsumerWebPart
{
    using System.Web.UI.WebControls.WebParts;
    using System.Reflection;

    /// <summary>
    /// A provider WebPart class. Used as a base class to any WebPart which needs
    /// to initiate providing information to another WebPart
    /// </summary>
    public class ProviderWebPart : WebPart
    {
        public ProviderWebPart()
        {

        }

        /// <summary>
        /// Invoke all connected consumer objects.
        /// </summary>
        /// <typeparam name="TInterfaceType">The interface type to invoke.</typeparam>
        /// <param name="graph">A reference of the object to be invoked.</param>
        protected virtual void InvokeConnectedConsumer<TInterfaceType>(TInterfaceType graph)
        {
            // Get connected web parts
            WebPart[] connectedParts = SPSHelper.GetConnectedConsumerWebParts(this.WebPartManager, this, typeof(TInterfaceType));

            // Loop through all connected consumers
            foreach (WebPart part in connectedParts)
            {
                // Find all methods decorated with the ConnectConsumerInterface attribute.
                foreach (MethodInfo method in part.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Inherit is false, so a marked method only matches when the attribute is
                    // declared on the method itself, not on a method it overrides.
                    object[] attributes = method.GetCustomAttributes(typeof(ConnectConsumerInterfaceAttribute), false);

                    // Check if decorated attribute ... and if graph interface type matches the supplied type to invoke.
                    foreach (ConnectConsumerInterfaceAttribute attribute in attributes)
                        if (typeof(TInterfaceType) == attribute.InterfaceType)
                        {
                            // Each matching method receives the same graph object, so every
                            // consumer shares one instance and sees later changes made to it.
                            method.Invoke(part, new object[] { graph });
                            // Stops after the first matching attribute on this method;
                            // AllowMultiple is false, so at most one is found anyway, and other
                            // marked methods on the part are still invoked.
                            break;
                        }
                }
            }
        }
    }
}
