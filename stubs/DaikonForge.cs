// Stand-in for the Daikon Forge GUI: controls keep their visibility, opacity and text, and nothing
// is drawn.
using UnityEngine;

public class dfControl : MonoBehaviour
{
	public bool IsVisible = true;
	public float Opacity = 1;
}

public class dfSprite : dfControl
{
}

public class dfLabel : dfControl
{
	public string Text = string.Empty;
}
