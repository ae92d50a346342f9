// Stand-in for 2D Toolkit (tk2d, from the Unity asset store), not the real product: text meshes, sprites,
// sprite animators and the UI layouts, as far as the game's scripts use them. Nothing is drawn; the
// components only keep the state the host prints.
using System.Collections.Generic;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	string textValue = "";

	public string text
	{
		get { return textValue; }
		set { textValue = value; }
	}
}

public class tk2dSprite : MonoBehaviour
{
	int id;
	Color tint = new Color(1f, 1f, 1f, 1f);

	public int spriteId { get { return id; } }

	public Color color
	{
		get { return tint; }
		set { tint = value; }
	}

	public void SetSprite(int spriteId)
	{
		id = spriteId;
	}
}

public class tk2dSpriteAnimationClip
{
	public string name;
	public float fps = 30f;
}

public class tk2dSpriteAnimation
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	tk2dSpriteAnimation library;
	tk2dSpriteAnimationClip current;
	float fps;
	bool playing;

	public tk2dSpriteAnimation Library
	{
		get { return library; }
		set { library = value; }
	}

	public tk2dSpriteAnimationClip CurrentClip { get { return current; } }
	public bool Playing { get { return playing; } }

	public float ClipFps
	{
		get { return fps; }
		set { fps = value; }
	}

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		if (library == null || library.clips == null) return null;
		foreach (tk2dSpriteAnimationClip clip in library.clips)
		{
			if (clip != null && clip.name == name) return clip;
		}
		return null;
	}

	// The current clip, else the library's first.
	public void Play()
	{
		if (current != null) Play(current);
		else if (library != null && library.clips != null && library.clips.Length > 0) Play(library.clips[0]);
	}

	public void Play(tk2dSpriteAnimationClip clip)
	{
		if (clip == null) return;
		current = clip;
		fps = clip.fps;
		playing = true;
	}

	public void Stop()
	{
		playing = false;
	}
}

public class tk2dUILayout : MonoBehaviour
{
}

public class tk2dUILayoutItem
{
	public static tk2dUILayoutItem FixedSizeLayoutItem()
	{
		return new tk2dUILayoutItem();
	}
}

// Rows one below another: the row at index i sits at local (0, -i, 0) under the container.
public class tk2dUILayoutContainer : tk2dUILayout
{
	List<tk2dUILayout> layouts = new List<tk2dUILayout>();

	public int ItemCount { get { return layouts.Count; } }

	public void AddLayoutAtIndex(tk2dUILayout layout, tk2dUILayoutItem item, int index)
	{
		layouts.Remove(layout);
		index = index < 0 ? 0 : index > layouts.Count ? layouts.Count : index;
		layouts.Insert(index, layout);
		layout.transform.parent = transform;
		Place();
	}

	public void RemoveLayout(tk2dUILayout layout)
	{
		if (!layouts.Remove(layout)) return;
		if (layout.transform.parent == transform) layout.transform.parent = null;
		Place();
	}

	void Place()
	{
		for (int i = 0; i < layouts.Count; i++)
		{
			layouts[i].transform.localPosition = new Vector3(0f, -i, 0f);
		}
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public tk2dUILayoutContainer ContentLayoutContainer;
}
