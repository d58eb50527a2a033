// Stand-in for the sprite and GUI kit (sprites, texts, buttons, progress bar, scroll list and fades):
// outside code that can't be had here. Nothing is drawn: each part keeps what it would show.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The base of sprites, with a colour.</summary>
public class SpriteRoot : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
}

/// <summary>A sprite with its animations by index.</summary>
public class PackedSprite : SpriteRoot
{
	public string[] animations = new string[0];
	public int CurAnimIndex;
	public float framerate;

	public void PlayAnim(int index) => CurAnimIndex = index;
	public void SetFramerate(float fps) => framerate = fps;
}

/// <summary>A set of named animations, each belonging to one of its PackedSprites at an index.</summary>
public class SuperSprite : MonoBehaviour
{
	readonly List<(string name, PackedSprite sprite, int index)> anims = new List<(string, PackedSprite, int)>();
	public string playing;

	public void AddAnim(string name, PackedSprite sprite, int index) => anims.Add((name, sprite, index));

	/// <summary>Makes the owning sprite's object active and the other sprites' objects inactive.</summary>
	public void PlayAnim(string name)
	{
		(string name, PackedSprite sprite, int index) anim = anims.FirstOrDefault(a => a.name == name);
		if (anim.sprite == null)
		{
			Debug.Log("SuperSprite " + gameObject.name + " has no animation " + name);
			return;
		}
		foreach (PackedSprite s in anims.Select(a => a.sprite).Distinct())
			s.gameObject.active = s == anim.sprite;
		anim.sprite.PlayAnim(anim.index);
		playing = name;
	}

	/// <summary>Plays the animation unless it is already playing.</summary>
	public void DoAnim(string name)
	{
		if (playing != name)
			PlayAnim(name);
	}

	public bool IsAnimating() => playing != null;
	public void StopAnim() => playing = null;
}

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public string Text { get { return text; } set { text = value; } }
}

public class UIButton : MonoBehaviour
{
	public string text = "";
	public string Text { get { return text; } set { text = value; } }
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
	public float Value { get { return value; } set { this.value = value; } }
}

public class UIListItemContainer : MonoBehaviour { }

/// <summary>A list of items, each an instance of a prefab placed inside the list's object.</summary>
public class UIScrollList : MonoBehaviour
{
	readonly List<UIListItemContainer> items = new List<UIListItemContainer>();
	public bool repositionOnEnable = true, clipContents = true;
	public float scrollPosition;

	public void ClearList(bool destroy)
	{
		foreach (UIListItemContainer item in items)
			if (destroy)
				Destroy(item.gameObject);
			else
				item.transform.parent = null;
		items.Clear();
	}

	public UIListItemContainer CreateItem(GameObject prefab)
	{
		GameObject item = (GameObject)Instantiate(prefab, transform.position, Quaternion.identity);
		item.transform.parent = transform;
		items.Add(item.GetComponent<UIListItemContainer>());
		return items[items.Count - 1];
	}

	public void ScrollListTo(float position) => scrollPosition = position;
}

public class EZAnimation
{
	public enum ANIM_MODE { FromTo, Pong }
	public delegate void CompletionDelegate(EZAnimation anim);
	public delegate float Interpolator(float time, float start, float delta, float duration);

	public static float linear(float time, float start, float delta, float duration) => start + delta * time / duration;
}

/// <summary>Fades a sprite's alpha over game time, whether or not its object stays active.</summary>
public class FadeSpriteAlpha : EZAnimation
{
	/// <summary>A Pong goes to the target and back, each way taking the duration; endDelegate is called when done.</summary>
	public static FadeSpriteAlpha Do(SpriteRoot sprite, ANIM_MODE mode, Color start, Color dest, Interpolator interp,
		float duration, float delay, CompletionDelegate startDelegate, CompletionDelegate endDelegate)
	{
		FadeSpriteAlpha fade = new FadeSpriteAlpha();
		float total = mode == ANIM_MODE.Pong ? 2 * duration : duration;
		float t = -delay;
		bool started = false;
		Engine.Every(() =>
		{
			t += Time.deltaTime;
			if (t < 0)
				return true;
			if (!started)
			{
				started = true;
				startDelegate?.Invoke(fade);
			}
			float along = t < duration ? t : mode == ANIM_MODE.Pong ? System.Math.Max(0, total - t) : duration;
			sprite.color.a = interp(along, start.a, dest.a - start.a, duration);
			if (t < total)
				return true;
			endDelegate?.Invoke(fade);
			return false;
		});
		return fade;
	}
}
