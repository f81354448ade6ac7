using System;

#pragma warning disable CS0414

/// <summary>
/// The sprite atlases, each a folder of sprites under Resources.
/// </summary>
[Serializable]
public enum AtlasType
{
    UIAtlas,
    IO,
    DinosaurAtlas,
}
