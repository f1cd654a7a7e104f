namespace Jalbevel
{
	/// <summary>
	/// Source side of the contract. Implementers keep their own listener list and call
	/// OnNotification on each registered listener when notifying.
	/// </summary>
	public interface IEventPublisher
	{
		/// <summary>
		/// Adds the listener of type IEEventListener to the list 
		/// </summary>
		/// <param name="listener">IEventListener object</param>
		void RegisterListener(IEventListener listener);

		/// <summary>
		/// Removes the listener of type IEventListener from the lsit
		/// </summary>
		/// <param name="listener">IEventListener object</param>
		void UnRegisterListener(IEventListener listener);

		/// <summary>
		/// Sends a notification i.ea. calls "OnNotification" method implemented by all listeners.
		/// </summary>
		/// <param name="args">PublisherListenerEventArgs type</param>
		void NotifyListeners(PublisherListenerEventArgs args);
	}
}
