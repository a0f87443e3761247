using System;

public class InputManager : Singleton<InputManager>
{
    public bool isSideRecognition;
    public Action OnCircleClicked;

    /// <summary>
    /// Called when the player taps the circle.
    /// </summary>
    public void CircleClicked()
    {
        if (OnCircleClicked != null)
        {
            OnCircleClicked();
        }
    }
}
