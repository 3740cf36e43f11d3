namespace MultiConnectConsumerWebPart
{
    using System;

    /// <summary>
    /// Connect Consumer Interface Attribute class. Used to decorate methods which intend
    /// to be called when a specific interface type object is presented.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class ConnectConsumerInterfaceAttribute : Attribute
    {
        #region Member Variables

        /// <summary>
        /// Holds the interface type on which is to be invoked.
        /// </summary>
        private Type _interfaceType;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the ConnectConsumerInterfaceAttribute class.
        /// </summary>
        /// <param name="interfaceType">The interface type on which the decorated 
        /// method is to be invoked.</param>
        public ConnectConsumerInterfaceAttribute(Type interfaceType)
        {
            // No null check is made here, so a null type yields an attribute that never matches
            // any invocation, since the comparison in ProviderWebPart uses the exact generic type.
            _interfaceType = interfaceType;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the interface on which the decorated method is to be invoked.
        /// </summary>
        public Type InterfaceType
        {
            // Matching is by exact type equality, so a method marked with a base or derived
            // interface is not invoked for a different type argument.
            get { return _interfaceType; }
        }

        #endregion
    }

}
