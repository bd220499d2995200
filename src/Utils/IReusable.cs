using System;

namespace peldador.Utils
{
    /// <summary>
    /// Repsesents a contract for any object that is able to react to a destruct
    /// command but with the aim to allow a reuse of its resources.
    /// </summary>
	public interface IReusable : IDisposable
    {
        /// <summary>
        /// Action triggered when destruct method is called and this object is
        /// scheduled to be set available.
        /// </summary>
        event EventHandler<EventArgs> Destroyed;

        /// <summary>
        /// Property that indicates if this instance of a class that implements this interface is available to be recycled.
        /// </summary>
        /// <value><c>true</c> if available; otherwise, <c>false</c>.</value>
        bool Available { get; }

        /// <summary>
        /// After this command, the repeatibility of this concept depends on
        /// its behaviour defined inside the scope of the class that implements it.
        /// Generically speaking, from an API consumer viewpoint a after call to 
        /// this method this class is no longer available to be used.
        /// </summary>
        void Destroy();
    }
}
