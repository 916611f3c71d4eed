using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// Scene-building helpers shared by the game tests: the objects a scene file would hold.
/// </summary>
static class Build
{
    public static GameObject Obj(string name, float x = 0, float y = 0, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>An object with a 1x1 box collider (clickable, touchable).</summary>
    public static GameObject Box(string name, float x = 0, float y = 0, Transform parent = null)
    {
        GameObject go = Obj(name, x, y, parent);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    public static T Add<T>(string name, float x = 0, float y = 0) where T : Component
    {
        return Obj(name, x, y).AddComponent<T>();
    }

    public static AudioClip Clip(string name, float seconds = 0.5f)
    {
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }

    public static Sprite Sprite(string name = "blank")
    {
        return new Sprite { name = name };
    }

    /// <summary>An ObjectSequence whose children carry the given names, the first one shown.</summary>
    public static ObjectSequence Seq(string name, float x, float y, params string[] children)
    {
        GameObject go = Obj(name, x, y);
        for (int i = 0; i < children.Length; i++)
        {
            Obj(children[i], x, y, go.transform).SetActive(i == 0);
        }
        return go.AddComponent<ObjectSequence>();
    }

    /// <summary>
    /// An effect prefab: a ParticleSystemCleaner whose particles last seconds. It sits under an
    /// inactive holder, like an asset out of the scene, so it never runs but its clones do.
    /// </summary>
    public static ParticleSystemCleaner Effect(string name = "effect", float seconds = 0.5f)
    {
        GameObject assets = Obj("prefabs");
        assets.SetActive(false);
        GameObject go = Obj(name, 0, 0, assets.transform);
        ParticleSystem ps = go.AddComponent<ParticleSystem>();
        ParticleSystem.MainModule main = ps.main;
        main.duration = seconds;
        return go.AddComponent<ParticleSystemCleaner>();
    }

    /// <summary>A LifeHUD with that many life icons.</summary>
    public static LifeHUD Lifes(int lives)
    {
        GameObject go = Obj("lifeHUD");
        for (int i = 0; i < lives; i++)
        {
            Obj("life" + i, i, 0, go.transform);
        }
        LifeHUD hud = go.AddComponent<LifeHUD>();
        hud._currentLifes = lives;
        return hud;
    }
}
