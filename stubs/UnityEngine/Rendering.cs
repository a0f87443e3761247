// Stand-in for the Unity engine (UnityEngine): camera, canvas, particles, cloth and animator. Nothing is drawn; the
// screen projection is the plain one (screen point = world x, y).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get; set; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return new Vector2(worldPoint.x, worldPoint.y); }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        public int emitted { get; private set; }
        public void Emit(int count) { emitted += count; }
    }

    public class Cloth : Component
    {
        public bool enabled { get; set; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    /// <summary>The animator runs one state of its controller: the stand-in's EnterState, UpdateState and ExitState play
    /// the state's behaviours as the engine does on entry, on each frame and on exit.</summary>
    public class Animator : Behaviour
    {
        /// <summary>The triggers set, in order.</summary>
        public readonly List<string> Triggers = new List<string>();
        public readonly List<StateMachineBehaviour> Behaviours = new List<StateMachineBehaviour>();

        public void SetTrigger(string name) { Triggers.Add(name); }
        public bool IsInTransition(int layerIndex) { return false; }

        public void EnterState() { foreach (var b in Behaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0); }
        public void UpdateState(float normalizedTime) { foreach (var b in Behaviours) b.OnStateUpdate(this, new AnimatorStateInfo { normalizedTime = normalizedTime }, 0); }
        public void ExitState() { foreach (var b in Behaviours) b.OnStateExit(this, new AnimatorStateInfo { normalizedTime = 1f }, 0); }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class LayoutElement : Behaviour
    {
        public float preferredHeight { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
        Texture2D image { get; }
    }
}

namespace TMPro
{
    // Stand-in for the TextMesh Pro plug-in: the text component, which arabicTest writes its shaped text to.
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text { get; set; }
    }
}
