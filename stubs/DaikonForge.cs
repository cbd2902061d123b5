// Stand-in for the Daikon Forge GUI kit: only the controls and members the game's scripts call.
// The controls hold their values; Show and Hide set IsVisible. Nothing is drawn.
using UnityEngine;

public delegate void PropertyChangedEventHandler<T>(dfControl control, T value);

public class dfControl : MonoBehaviour
{
	public bool IsVisible = true;
	public bool IsInteractive = true;
	public float Opacity = 1f;
	public Vector3 Position;
	public Vector2 Size;

	public void Show() { IsVisible = true; }
	public void Hide() { IsVisible = false; }
	public void Focus() { Debug.Log("[gui] focus " + name); }
	public Rect GetScreenRect() { return new Rect(Position.x, -Position.y, Size.x, Size.y); }
}

public class dfPanel : dfControl { }
public class dfSprite : dfControl { }

public class dfButton : dfControl
{
	public enum ButtonState { Default, Focus, Hover, Pressed, Disabled }
	public ButtonState State;
	public string Text = string.Empty;
}

public class dfLabel : dfControl
{
	public string Text = string.Empty;
}

public class dfRichTextLabel : dfControl
{
	public string Text = string.Empty;
}

public class dfTextbox : dfControl
{
	string mText = string.Empty;
	public event PropertyChangedEventHandler<string> TextChanged;

	public string Text
	{
		get { return mText; }
		set
		{
			if (mText == value) return;
			mText = value;
			if (TextChanged != null) TextChanged(this, value);
		}
	}
}

/// <summary>A tween's play count stands for its animation.</summary>
public class dfTweenGroup : MonoBehaviour
{
	public int PlayCount;
	public bool IsPlaying;
	public void Reset() { IsPlaying = false; }
	public void Play() { IsPlaying = true; PlayCount++; }
}

public class dfTweenFloat : dfTweenGroup { }
