using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out UI sprites by atlas and name; each sprite is loaded from Resources/atlas/name once and
/// kept.
/// </summary>
public class AtlasManager : MonoSingletonBase<AtlasManager>
{
    private Dictionary<string, Sprite> spriteDict = new Dictionary<string, Sprite>();

    public Sprite GetSprite(AtlasType atlasType, string spriteName)
    {
        string path = atlasType + "/" + spriteName;
        Sprite sprite;
        if (!spriteDict.TryGetValue(path, out sprite))
        {
            sprite = Resources.Load<Sprite>(path);
            spriteDict.Add(path, sprite);
        }
        return sprite;
    }
}
