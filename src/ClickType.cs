/*
 * Enum separating full-screen clicks from button clicks, without the Serializable attribute.
 */
#pragma warning disable CS0414

public enum ClickType
{
    FullScreen,
    Button,
}
