/*
 * Holds displayable content tagged with a type and orientation; subclasses add text, a sprite, or
 * both.
 */
using UnityEngine;

public class Content
{
    public ContentType type;
    public ContentOrientation orientation;
}

public class TextContent : Content
{
    public string text;
}

public class ImageContent : Content
{
    public Sprite image;
}

public class MixedContent : Content
{
    public string text;
    public Sprite image;
}
