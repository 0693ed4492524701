// Stand-in for Unity's event system (UnityEngine.EventSystems): the click handler interface and its event data.
// A host clicks an object by calling OnPointerClick on its IPointerClickHandler components.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public class EventSystem : MonoBehaviour
	{
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem)
		{
		}
	}
}
