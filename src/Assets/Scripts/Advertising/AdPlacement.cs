/*
 * Where a video ad is shown from; ShowVideo logs the value's name.
 */
namespace Assets.Scripts.Advertising
{
    public enum AdPlacement
    {
        Video_Gift
    }
}
