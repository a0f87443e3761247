/*
 * The label shows when the kick context reports a perfect collect and hides on a non-perfect one.
 * On that event it fetches text from BackgroundPlayerCanvas and moves the label over the ball
 * once, not every frame. It also hides when the game leaves the finishing or reviving state. Start
 * resolves the canvas rect and cameras that UpdateTextPosition needs.
 */
using Assets.Scripts.CoreUI.Databinding;

using Foundation.Databinding;

using ZenleRix;


using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a visible UI text placed over the ball's position on the screen.
/// </summary>
public class PerfectText : ObservableBehaviour
{
    private KickAnimContext context;
    private RectTransform rectTransform;
    private Camera cam;

    public string _text;
    private bool _visible;
    public string Text
    {
        get
        {
            return this._text;
        }
        set
        {
            this._text = value;
            this.NotifyProperty("Text", value);
        }
    }
    public bool Visible
    {
        get
        {
            return this._visible;
        }
        set
        {
            this._visible = value;
            this.NotifyProperty("Visible", value);
        }
    }

    public PerfectText(string text)
    {
        this._text = text;
    }


    /// <summary>
    /// PlayingGameplayUI.Awake calls this. It sets target to the ball transform, replacing any
    /// inspector value.
    /// </summary>
    public void Init(KickAnimContext context)
    {
        cam = base.GetComponentInParent<Canvas>().worldCamera;
        this.context = context;
        context.CollectPoint += OnCollectPoint;
        this.rectTransform = this.transform as RectTransform;
        this.target = context.Ball.transform;
        GameStateManager.instance.onStateChange += InstanceOnOnStateChanged;
    }

    private void InstanceOnOnStateChanged(GameStateType before, GameStateType after)
    {
        if (before == GameStateType.FinishingGameplay || before == GameStateType.RevivingGameplay)
        {
            Visible = false;
        }
    }

    void OnCollectPoint(bool perfect)
    {
         if (perfect)
         {
             this.Visible = true;
             this.Text = BackgroundPlayerCanvas.GetPerfectString();
             this.UpdateTextPosition();
         }
         else
         {
             this.Visible = false;
         }
    }

    public Transform target;
    public Camera uiObjectCamera;
    public Camera worldCamera;
    private RectTransform _targetRect;
    private RectTransform _thisRect;

    /// <summary>
    /// When left empty, the canvas camera and Camera.main fill in the two cameras.
    /// </summary>
    private void Start()
    {
        _thisRect = transform as RectTransform;
        Canvas parentCanvas = gameObject.GetComponentInParent<Canvas>();
        if (parentCanvas != null)
        {
            _targetRect = parentCanvas.transform as RectTransform;
            if (uiObjectCamera == null)
            {
                uiObjectCamera = parentCanvas.worldCamera;
            }
        }
            
        if (worldCamera == null)
        {
            worldCamera = Camera.main;
        }   
    }
    
    private void UpdateTextPosition()
    {
        // Returns silently while anything is missing, for example if a collect arrives before
        // Start has run.
        if (target == null)
        {
            return;
        }
        if (worldCamera == null)
        {
            return;
        }
        if (_targetRect == null)
        {
            return;
        }
        if (_thisRect == null)
        {
            return;
        }
        // position on the screen
        Vector2 viewportPos = RectTransformUtility.WorldToScreenPoint(worldCamera, target.position);
        // custom math to convert screen points into rect transform points
        Vector3 localPos;
        // The ball is projected to screen pixels with the world camera, then onto the canvas plane
        // with the canvas camera; position is written only if that succeeds.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(_targetRect, viewportPos, uiObjectCamera, out localPos))
        {
            this._thisRect.position = localPos;
        }
    }
}
