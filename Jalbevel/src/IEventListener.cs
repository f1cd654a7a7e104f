/*
 * Listeners implement OnNotification, receiving the publishing object and its event arguments.
 */
namespace Jalbevel
{
	public interface IEventListener 
    {
        void OnNotification(IEventPublisher publisher, PublisherListenerEventArgs args);
	}
}
