/*
 * Plays a click sound of the chosen type through the SoundManager singleton when this object is
 * clicked, but only while its Button is interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.Scripts.Managers;

namespace Assets.Scripts.Sounds
{
	public class ButtonClickSound : MonoBehaviour, IPointerClickHandler
	{
		public enum ButtonSoundType
		{
			Normal,CameraRecord,CammeraShutter,Confirm,Cancel,SlideScroll
		}
		public ButtonSoundType type;
		private Button button;

		public void OnPointerClick(PointerEventData eventData)
		{
			if (button == null)
			{
				// Looked up lazily on the first click and cached.
				button = gameObject.GetComponent<Button>();
			}
			if (button.interactable)
			{
				Singleton<SoundManager>.instance.OnButtonClick(type);
			}
		}
	}
}
