// Stand-in for 2D Toolkit sprites and text mesh: keep their sprite name, colour, size and text for the screen dump.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;

    /// <summary>Sprites carry no art here: every sprite is one world unit square.</summary>
    public Bounds GetBounds()
    {
        return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
    }
}

public class tk2dBaseSprite : MonoBehaviour, StandIn.IVisible
{
    [SerializeField] private string _spriteName;
    [SerializeField] private Color _color = Color.white;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public tk2dSpriteDefinition CurrentSprite
    {
        get { return new tk2dSpriteDefinition { name = _spriteName }; }
    }

    public bool SetSprite(string spriteName)
    {
        _spriteName = spriteName;
        // Any name is accepted and true is returned in this stub; 2D Toolkit returns false and
        // logs an error for a name missing from the sprite collection.
        return true;
    }

    public string Describe()
    {
        return _color.a <= 0f ? null : _spriteName;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField] private Vector2 _dimensions = new Vector2(50f, 50f);

    public Vector2 dimensions
    {
        get { return _dimensions; }
        set { _dimensions = value; }
    }
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    [SerializeField] private Vector2 _dimensions = new Vector2(50f, 50f);

    public Vector2 dimensions
    {
        get { return _dimensions; }
        set { _dimensions = value; }
    }
}

public class tk2dTextMesh : MonoBehaviour, StandIn.IVisible
{
    [SerializeField] private string _text = string.Empty;

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }

    public string Describe()
    {
        return string.IsNullOrEmpty(_text) ? null : _text;
    }
}
