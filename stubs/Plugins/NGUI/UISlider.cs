// Stand-in for the NGUI plug-in: UISlider is a progress bar that a thumb could drag; nothing is drawn.
/// <summary>
/// A progress bar the player may drag.
/// </summary>
public class UISlider : UIProgressBar
{
}
