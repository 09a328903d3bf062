// Stand-in for Svelto (Svelto.Communication.SignalChain): the listener interface EventManager notifies.
namespace Svelto.Communication.SignalChain
{
	/// <summary>Implemented by a MonoBehaviour that receives EventManager's Send/Broadcast notifications.</summary>
	public interface IEventListener
	{
		void Listen<T>(T notification);
	}
}
